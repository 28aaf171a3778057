using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that implements cloud recognition.
    /// </summary>
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    {
    }
}
