// Stand-in for FingerGestures 3's gesture classes (an outside library, not served by any registry).
// Its base class is named Gesture there; here it is FingerGestures_Gesture, as EasyTouch owns Gesture.
using UnityEngine;

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended
}

public class FingerGestures_Gesture
{
	internal Vector2 StartPosition;
	internal float StartTime;

	public Vector2 Position { get; internal set; }
	// The object under the gesture now, and the one under its start, which gets the messages.
	public GameObject Selection { get; internal set; }
	public GameObject StartSelection { get; set; }
	public RaycastHit Hit { get; internal set; }
	public FingerGestures.Finger[] Fingers { get; internal set; }
	public GestureRecognizer Recognizer { get; internal set; }
}

public class TapGesture : FingerGestures_Gesture
{
}

public class DragGesture : FingerGestures_Gesture
{
	internal Vector2 LastPosition;

	public ContinuousGesturePhase Phase { get; internal set; }
}

public class SwipeGesture : FingerGestures_Gesture
{
	public FingerGestures.SwipeDirection Direction { get; internal set; }
}
