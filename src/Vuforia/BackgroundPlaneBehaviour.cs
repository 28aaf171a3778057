using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that implements the mesh rendering of the camera feed.
    /// </summary>
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
    }
}
