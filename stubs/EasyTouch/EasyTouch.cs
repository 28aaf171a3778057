// Stand-in for EasyTouch 3 (an outside library, not served by any registry): each frame it turns the
// engine's touches into touch, tap, drag, swipe and two-finger pinch events, raised as static events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);
	public delegate void SimpleTapHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);
	public delegate void TouchStart2FingersHandler(Gesture gesture);
	public delegate void TouchDown2FingersHandler(Gesture gesture);
	public delegate void PinchInHandler(Gesture gesture);
	public delegate void PinchOutHandler(Gesture gesture);

	public enum SwipeType
	{
		Left,
		Right,
		Up,
		Down
	}

	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;
	public static event SimpleTapHandler On_SimpleTap;
	public static event DragHandler On_Drag;
	public static event SwipeEndHandler On_SwipeEnd;
	public static event TouchStart2FingersHandler On_TouchStart2Fingers;
	public static event TouchDown2FingersHandler On_TouchDown2Fingers;
	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;

	public static EasyTouch instance;

	// EasyTouch's defaults: a tap is lifted within the long-tap time, before the finger has moved
	// past the stationary tolerance (pixels).
	const float longTapTime = 1f;
	const float stationaryTolerance = 15f;

	static Camera touchCamera;

	class Finger
	{
		public Vector2 start;
		public float startTime;
		public GameObject picked;
		public bool moving;
		public bool drag;
	}

	readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
	float twoFingerDistance = -1f;

	// The flags are EasyTouch's options for the camera; objects are picked through the camera alone.
	public static void SetCamera(Camera cam, bool guiCamera, bool enable)
	{
		touchCamera = cam;
	}

	void Awake()
	{
		instance = this;
	}

	// A finger that moves from an object drags it; one that moves from nothing swipes.
	void Update()
	{
		var touches = Input.touches;
		var held = new List<Touch>();
		foreach (var touch in touches)
		{
			Finger finger;
			if (!fingers.TryGetValue(touch.fingerId, out finger))
			{
				if (touch.phase == TouchPhase.Began)
				{
					finger = new Finger { start = touch.position, startTime = Time.time, picked = Pick(touch.position) };
					fingers[touch.fingerId] = finger;
					held.Add(touch);
					On_TouchStart?.Invoke(Make(touch.position, touch.fingerId, touches.Length, finger.picked));
				}
				continue;
			}
			var gesture = Make(touch.position, touch.fingerId, touches.Length, Pick(touch.position));
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				fingers.Remove(touch.fingerId);
				On_TouchUp?.Invoke(gesture);
				if (!finger.moving && Time.time - finger.startTime < longTapTime)
				{
					On_SimpleTap?.Invoke(gesture);
				}
				else if (finger.moving && !finger.drag)
				{
					var move = touch.position - finger.start;
					gesture.swipe = Mathf.Abs(move.x) >= Mathf.Abs(move.y) ? (move.x < 0f ? SwipeType.Left : SwipeType.Right) : (move.y < 0f ? SwipeType.Down : SwipeType.Up);
					On_SwipeEnd?.Invoke(gesture);
				}
				continue;
			}
			held.Add(touch);
			if (!finger.moving && Vector2.Distance(touch.position, finger.start) > stationaryTolerance)
			{
				finger.moving = true;
				finger.drag = finger.picked != null;
			}
			On_TouchDown?.Invoke(gesture);
			if (finger.drag)
			{
				On_Drag?.Invoke(Make(touch.position, touch.fingerId, touches.Length, finger.picked));
			}
		}
		foreach (var id in fingers.Keys.Where(id => !touches.Any(t => t.fingerId == id)).ToArray())
		{
			fingers.Remove(id);
		}
		UpdateTwoFingers(held, touches.Length);
	}

	// deltaPinch is how much the distance between the two fingers changed since the last frame.
	void UpdateTwoFingers(List<Touch> held, int touchCount)
	{
		if (held.Count != 2)
		{
			twoFingerDistance = -1f;
			return;
		}
		var middle = (held[0].position + held[1].position) * 0.5f;
		float distance = Vector2.Distance(held[0].position, held[1].position);
		var gesture = Make(middle, -1, touchCount, Pick(middle));
		gesture.deltaPinch = Mathf.Abs(distance - twoFingerDistance);
		if (twoFingerDistance < 0f)
		{
			On_TouchStart2Fingers?.Invoke(gesture);
		}
		else
		{
			On_TouchDown2Fingers?.Invoke(gesture);
			if (distance < twoFingerDistance)
			{
				On_PinchIn?.Invoke(gesture);
			}
			else if (distance > twoFingerDistance)
			{
				On_PinchOut?.Invoke(gesture);
			}
		}
		twoFingerDistance = distance;
	}

	static Gesture Make(Vector2 position, int fingerIndex, int touchCount, GameObject picked)
	{
		return new Gesture { position = position, fingerIndex = fingerIndex, touchCount = touchCount, pickObject = picked };
	}

	// The object whose collider is under the point, seen through the camera given to SetCamera or
	// else the main camera.
	static GameObject Pick(Vector2 position)
	{
		var cam = touchCamera != null ? touchCamera : Camera.main;
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(position), out hit, Mathf.Infinity))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
}
