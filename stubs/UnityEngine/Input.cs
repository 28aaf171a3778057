// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity's engine, not served by any
// registry): the touches and keys that the host sets through Engine; as on a phone, the first
// touch also stands for the mouse.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		Q = 113,
		S = 115,
		W = 119,
		Z = 122,
		Menu = 319
	}

	public static class Input
	{
		static Touch[] next = new Touch[0];
		static Touch[] current = new Touch[0];
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static bool mouseHeld;
		static bool mouseWasHeld;
		static Vector3 mouse;
		static Vector3 mouseDelta;

		public static Touch[] touches
		{
			get { return (Touch[])current.Clone(); }
		}

		public static int touchCount
		{
			get { return current.Length; }
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseHeld && !mouseWasHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !mouseHeld && mouseWasHeld;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		// "Mouse X" and "Mouse Y" follow the first touch's moves, at Unity's default sensitivity.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X")
			{
				return mouseDelta.x * 0.1f;
			}
			if (axisName == "Mouse Y")
			{
				return mouseDelta.y * 0.1f;
			}
			return 0f;
		}

		internal static void SetTouches(Touch[] touches)
		{
			next = touches;
		}

		internal static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		internal static void NextFrame()
		{
			var previous = current;
			current = next.Select(t =>
			{
				var before = previous.FirstOrDefault(p => p.fingerId == t.fingerId);
				if (t.phase == TouchPhase.Moved && t.deltaPosition.Equals(Vector2.zero) && previous.Any(p => p.fingerId == t.fingerId))
				{
					t.deltaPosition = t.position - before.position;
				}
				t.deltaTime = Time.deltaTime;
				return t;
			}).ToArray();
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			mouseWasHeld = mouseHeld;
			var first = current.Where(t => t.fingerId == 0).ToArray();
			mouseHeld = first.Length > 0 && first[0].phase != TouchPhase.Ended && first[0].phase != TouchPhase.Canceled;
			// A finger that touches down moves the mouse there with no delta, as the axes follow its moves.
			mouseDelta = first.Length > 0 ? (Vector3)first[0].deltaPosition : Vector3.zero;
			mouse = first.Length > 0 ? (Vector3)first[0].position : mouse;
		}

		internal static void Reset()
		{
			next = current = new Touch[0];
			pressed.Clear();
			down.Clear();
			up.Clear();
			mouseHeld = mouseWasHeld = false;
			mouse = mouseDelta = Vector3.zero;
		}
	}
}
