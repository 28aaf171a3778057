// Stand-in for NGUI's UICamera (an outside library, not served by any registry): the switches and
// the statics of NGUI's event system. Input is not processed here: the touch events NGUI would send
// (OnClick, OnPress, OnDrag, ...) are sent by the host with SendMessage, and the host sets these
// statics as NGUI would while it sends them.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	// The camera of the event being sent.
	public static Camera currentCamera;
	// The touch of the event: 0 and up for fingers, -1 to -3 for mouse buttons, -100 for none.
	public static int currentTouchID = -100;
	public static RaycastHit lastHit;
	public static Vector2 lastTouchPosition;

	// The event camera whose camera draws the layer.
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (UICamera cam in Object.FindObjectsOfType(typeof(UICamera)))
		{
			var c = cam.GetComponent<Camera>();
			if (c != null && (c.cullingMask & (1 << layer)) != 0)
			{
				return cam;
			}
		}
		return null;
	}
}
