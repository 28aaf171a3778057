/*
 * Logs a page view on each enable. If logTime is set, it also logs a timed event on disable with
 * the real seconds since that enable.
 */
using UnityEngine;

public class LogPageViewOnEnable : MonoBehaviour 
{
	public string location;
	public bool logTime;
	private float startTime;
	
	void OnEnable()
	{
		Analytics.DMOAnalyticsPageView(location);
		startTime = Time.realtimeSinceStartup;
	}
	
	void OnDisable()
	{
		float totalTime = Time.realtimeSinceStartup - startTime;
		if (logTime)
			Analytics.DMOAnalyticsTimedEvent(location, totalTime);
	}
}
