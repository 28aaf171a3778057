using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that represents cylinders.
    /// NOTE: implicitly creates a DataSetTrackableBehaviour
    /// NOTE: in Unity, the CylinderTargetBehaviour uses a transformation where the center of the
    /// target is placed at the origin. This way all transforms for trackables are consistent within
    /// Unity.
    /// </summary>
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
