using UnityEngine;

/// <summary>
/// This component will setup a GlobalTouchFilter delegate for Finger Gestures
/// The delegate will use the input raycaster to check if a finger gestures can process the touch or not
/// Make sure that the camera with the NGUI Input Raycaster is above the background UI elements that may affect gestures
/// (as in the Tapper Gestures example, the background and the overlay camera)
/// </summary>
public class FingerGesturesGlobalUIFilter : MonoBehaviour
{
    /// <summary>
    /// Without a FingerGestures instance the filter is never installed and every touch passes
    /// through.
    /// </summary>
    void Start()
    {
        if (FingerGestures.Instance)
            FingerGestures.GlobalTouchFilter = ShouldFingerGesturesProcessTouch;
    }

    /// <summary>
    /// This GameObject needs a Camera, since the touch ray is cast from it.
    /// </summary>
    bool ShouldFingerGesturesProcessTouch(int fingerIndex, Vector2 position)
    {
        // never process multi-touch gestures when touching UI elements
        if (Input.touchCount > 1)
            return false;

        // we will check if we touched a UI element or not using a 3D raycast and
        // determining if the gesture should be processed based on if the hit object 
        // resides on the 'NGUI' layer (since all NGUI widgets are set to that layer by default)
        Ray ray = GetComponent<Camera>().ScreenPointToRay(position);
        RaycastHit hit = new RaycastHit();
        // NameToLayer gives -1 for an unknown layer, and 1 << -1 selects layer 31.
        int layerMask = 1 << LayerMask.NameToLayer("NGUI");
        bool touchedUI = Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask);

        return !touchedUI;
    }
}
