// Stand-in for Vuforia's trackables (an outside library, not served by any registry): a plain
// tracker whose findings a test reports with SetStatus, and the handlers that hear of them.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status
		{
			NOT_FOUND = -1,
			UNKNOWN,
			UNDEFINED,
			DETECTED,
			TRACKED,
			EXTENDED_TRACKED
		}

		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

		// Host-side setter: the name that the scene gives the target in the inspector.
		public string TrackableName { get; set; }

		public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}

		// Host-side: what the device's tracker now sees of this target. As Vuforia does, a change
		// of status is told to every registered handler; a disabled target is not tracked.
		public void SetStatus(Status status)
		{
			var previous = CurrentStatus;
			if (!isActiveAndEnabled || status == previous)
			{
				return;
			}
			CurrentStatus = status;
			foreach (var handler in handlers.ToArray())
			{
				handler.OnTrackableStateChanged(previous, status);
			}
		}
	}

	public class ImageTarget
	{
		internal ImageTarget(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class ImageTargetBehaviour : TrackableBehaviour
	{
		// The target of the data set that bears this behaviour's name; none before it is named.
		public ImageTarget ImageTarget
		{
			get { return string.IsNullOrEmpty(TrackableName) ? null : new ImageTarget(TrackableName); }
		}
	}

	// The bases of the behaviours that the project declares itself.
	public class CloudRecoAbstractBehaviour : MonoBehaviour
	{
	}

	public class CylinderTargetAbstractBehaviour : TrackableBehaviour
	{
	}
}
