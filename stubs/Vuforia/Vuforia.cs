// Stand-in for Vuforia's runtime (an outside library, not served by any registry): a plain device,
// seeing what a test gives it; the behaviour that starts it, the camera, the tracker's state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	public class VuforiaBehaviour : MonoBehaviour
	{
		Action startedCallbacks;
		bool hasStarted;

		// Called once Vuforia has started, at once when it already has.
		public void RegisterVuforiaStartedCallback(Action callback)
		{
			if (hasStarted)
			{
				callback();
			}
			else
			{
				startedCallbacks += callback;
			}
		}

		void Start()
		{
			hasStarted = true;
			var callbacks = startedCallbacks;
			startedCallbacks = null;
			callbacks?.Invoke();
		}
	}

	public class CameraDevice
	{
		public enum FocusMode
		{
			FOCUS_MODE_TRIGGERAUTO = 1,
			FOCUS_MODE_CONTINUOUSAUTO = 2
		}

		public static CameraDevice Instance { get; } = new CameraDevice();

		CameraDevice()
		{
			Engine.Resetting += () => Picture = null;
		}

		// Host-side: the picture that the device's camera sees, given by a test; the background
		// plane shows it.
		public Texture2D Picture { get; set; }

		public bool SetFocusMode(FocusMode mode)
		{
			return true;
		}
	}

	public class StateManager
	{
		// The targets that the tracker sees now.
		public IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(TrackableBehaviour)).Cast<TrackableBehaviour>()
				.Where(t => t.CurrentStatus == TrackableBehaviour.Status.DETECTED
					|| t.CurrentStatus == TrackableBehaviour.Status.TRACKED
					|| t.CurrentStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
				.ToArray();
		}
	}

	public class TrackerManager
	{
		readonly StateManager stateManager = new StateManager();
		ObjectTracker objectTracker = new ObjectTracker();

		TrackerManager()
		{
			Engine.Resetting += () => objectTracker = new ObjectTracker();
		}

		public static TrackerManager Instance { get; } = new TrackerManager();

		public StateManager GetStateManager()
		{
			return stateManager;
		}

		public T GetTracker<T>() where T : Tracker
		{
			return objectTracker as T;
		}
	}
}
