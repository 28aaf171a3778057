// Stand-in for FingerGestures 3's FingerGestures singleton (an outside library, not served by any
// registry): decides which of the engine's touches its gesture recognisers see.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down
	}

	public class Finger
	{
		public int Index { get; internal set; }
	}

	public static FingerGestures Instance { get; private set; }

	// Asked when a finger touches down; a finger it refuses is ignored until it lifts. A new world
	// (a restart of the app) starts without one.
	public static GlobalTouchFilterDelegate GlobalTouchFilter;

	static FingerGestures()
	{
		Engine.Resetting += () => GlobalTouchFilter = null;
	}

	static readonly List<Touch> none = new List<Touch>();
	readonly Dictionary<int, bool> admitted = new Dictionary<int, bool>();
	readonly List<Touch> current = new List<Touch>();
	int frame = -1;
	float suspendedUntil = -1f;

	void Awake()
	{
		Instance = this;
	}

	// Fingers that touch down within the next seconds are ignored until they lift, and fingers
	// already down are dropped.
	public static void SuspendFingerInput(float seconds)
	{
		if (Instance != null)
		{
			Instance.suspendedUntil = Time.time + seconds;
		}
	}

	// This frame's touches that the recognisers see: none while FingerGestures is off.
	internal static List<Touch> Touches()
	{
		if (Instance == null || !Instance.isActiveAndEnabled)
		{
			return none;
		}
		if (Instance.frame != Time.frameCount)
		{
			Instance.frame = Time.frameCount;
			Instance.Admit();
		}
		return Instance.current;
	}

	void Admit()
	{
		current.Clear();
		bool suspended = Time.time < suspendedUntil;
		var touches = Input.touches;
		foreach (var touch in touches)
		{
			bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			bool ok;
			if (!admitted.TryGetValue(touch.fingerId, out ok))
			{
				if (ended)
				{
					continue;
				}
				ok = touch.phase == TouchPhase.Began && !suspended && (GlobalTouchFilter == null || GlobalTouchFilter(touch.fingerId, touch.position));
			}
			ok = ok && !suspended;
			admitted[touch.fingerId] = ok;
			if (ok)
			{
				current.Add(touch);
			}
			if (ended)
			{
				admitted.Remove(touch.fingerId);
			}
		}
		foreach (var id in admitted.Keys.Where(id => !touches.Any(t => t.fingerId == id)).ToArray())
		{
			admitted.Remove(id);
		}
	}
}
