/*
 * Logs an analytics page view when the object is enabled and, when it is disabled, a timed event
 * with the seconds since enabling, both under the same location name.
 */
using UnityEngine;

public class AnalyticsLogActiveTime : MonoBehaviour
{
	public string location;
	public bool prependSeason;

	private float activatedTime;
	
	void OnEnable()
	{
		activatedTime = Time.time;

		string loggedLocation = GetLoggedLocation();
		Analytics.DMOAnalyticsPageView(loggedLocation);
	}

	public string GetLoggedLocation()
	{
		string loc = string.IsNullOrEmpty(location) ? gameObject.name : location;

		// The placeholder "clubhouse" becomes the last active clubhouse scene id, lowercased with
		// "mmch" removed.
		if (loc == "clubhouse" && TypedSingleton<SceneManager>.Instance)
		{
			loc = TypedSingleton<SceneManager>.Instance.lastActiveClubhouseScene.ToString().ToLower().Replace("mmch", string.Empty);
		}

		if (prependSeason && MMCHUpdateManager.instance)
		{
			MMCHUpdateManager.UpdateName season = MMCHUpdateManager.instance.currentActiveUpdate;
			loc = MMCHUpdateManager.GetAnalyticsNameFromUpdateName(season) + loc;
		}

		return loc;
	}

	void OnDisable()
	{
		// Uses scaled game time, e.g. enabled at 12.0 and disabled at 45.5 logs 33.5.
		float deltaTime = Time.time - activatedTime;

		// log component event
		string loggedLocation = GetLoggedLocation();
		Analytics.DMOAnalyticsTimedEvent(loggedLocation, deltaTime);
	}
}
