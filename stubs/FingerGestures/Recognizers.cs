// Stand-in for FingerGestures 3's tap, drag and swipe recognisers (an outside library, not served by
// any registry): one gesture a finger, its message sent to the recogniser's object and the selection.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
	// How far a finger may move and still tap (and must move to drag), in pixels here.
	internal const float MoveTolerance = 20f;

	readonly Dictionary<int, FingerGestures_Gesture> gestures = new Dictionary<int, FingerGestures_Gesture>();

	public ScreenRaycaster Raycaster
	{
		get { return GetComponent<ScreenRaycaster>(); }
	}

	internal abstract FingerGestures_Gesture Create();

	internal virtual void Held(FingerGestures_Gesture gesture)
	{
	}

	// lost: the finger went away without lifting (FingerGestures turned off or suspended).
	internal abstract void Lifted(FingerGestures_Gesture gesture, bool lost);

	void Update()
	{
		var touches = FingerGestures.Touches();
		foreach (var touch in touches)
		{
			bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			FingerGestures_Gesture gesture;
			if (!gestures.TryGetValue(touch.fingerId, out gesture))
			{
				if (!ended)
				{
					gesture = Create();
					gesture.Recognizer = this;
					gesture.Fingers = new[] { new FingerGestures.Finger { Index = touch.fingerId } };
					gesture.StartPosition = gesture.Position = touch.position;
					gesture.StartTime = Time.time;
					gesture.StartSelection = Pick(gesture);
					gestures[touch.fingerId] = gesture;
				}
				continue;
			}
			gesture.Position = touch.position;
			if (ended)
			{
				gestures.Remove(touch.fingerId);
				Lifted(gesture, false);
			}
			else
			{
				Held(gesture);
			}
		}
		foreach (var id in gestures.Keys.Where(id => !touches.Any(t => t.fingerId == id)).ToArray())
		{
			var gesture = gestures[id];
			gestures.Remove(id);
			Lifted(gesture, true);
		}
	}

	void OnDisable()
	{
		gestures.Clear();
	}

	// Sets the gesture's Selection and Hit from what is under its position.
	internal GameObject Pick(FingerGestures_Gesture gesture)
	{
		var raycaster = Raycaster;
		var hit = new RaycastHit();
		bool found = raycaster != null && raycaster.isActiveAndEnabled && raycaster.Raycast(gesture.Position, out hit);
		gesture.Hit = hit;
		gesture.Selection = found ? hit.collider.gameObject : null;
		return gesture.Selection;
	}

	// The selection is the object under the gesture's start, which a handler may change.
	internal void Send(string message, FingerGestures_Gesture gesture)
	{
		gameObject.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
		var selection = gesture.StartSelection;
		if (selection != null && selection != gameObject)
		{
			selection.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// A finger lifted near where it touched down.
public class TapRecognizer : GestureRecognizer
{
	internal override FingerGestures_Gesture Create()
	{
		return new TapGesture();
	}

	internal override void Lifted(FingerGestures_Gesture gesture, bool lost)
	{
		if (!lost && Vector2.Distance(gesture.StartPosition, gesture.Position) <= MoveTolerance)
		{
			Send("OnTap", gesture);
		}
	}
}

// Started once the finger moves past the tolerance, Updated each frame it moves, Ended when it lifts.
public class DragRecognizer : GestureRecognizer
{
	internal override FingerGestures_Gesture Create()
	{
		return new DragGesture();
	}

	internal override void Held(FingerGestures_Gesture gesture)
	{
		var drag = (DragGesture)gesture;
		if (drag.Phase == ContinuousGesturePhase.None)
		{
			if (Vector2.Distance(drag.StartPosition, drag.Position) > MoveTolerance)
			{
				drag.Phase = ContinuousGesturePhase.Started;
				drag.LastPosition = drag.Position;
				Send("OnDrag", drag);
			}
		}
		else if (!drag.Position.Equals(drag.LastPosition))
		{
			drag.Phase = ContinuousGesturePhase.Updated;
			drag.LastPosition = drag.Position;
			Pick(drag);
			Send("OnDrag", drag);
		}
	}

	internal override void Lifted(FingerGestures_Gesture gesture, bool lost)
	{
		var drag = (DragGesture)gesture;
		if (drag.Phase != ContinuousGesturePhase.None)
		{
			drag.Phase = ContinuousGesturePhase.Ended;
			Send("OnDrag", drag);
		}
	}
}

// A finger that went far and fast enough before lifting; the direction is the main axis of the move.
public class SwipeRecognizer : GestureRecognizer
{
	const float MinDistance = 50f;
	const float MinVelocity = 150f;

	internal override FingerGestures_Gesture Create()
	{
		return new SwipeGesture();
	}

	internal override void Lifted(FingerGestures_Gesture gesture, bool lost)
	{
		var move = gesture.Position - gesture.StartPosition;
		if (lost || move.magnitude < MinDistance || move.magnitude < MinVelocity * (Time.time - gesture.StartTime))
		{
			return;
		}
		var swipe = (SwipeGesture)gesture;
		if (Mathf.Abs(move.x) >= Mathf.Abs(move.y))
		{
			swipe.Direction = move.x < 0f ? FingerGestures.SwipeDirection.Left : FingerGestures.SwipeDirection.Right;
		}
		else
		{
			swipe.Direction = move.y < 0f ? FingerGestures.SwipeDirection.Down : FingerGestures.SwipeDirection.Up;
		}
		Send("OnSwipe", swipe);
	}
}
