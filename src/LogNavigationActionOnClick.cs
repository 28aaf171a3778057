/*
 * Sends a navigation analytics event built from the three configured strings on each click.
 */
using UnityEngine;

public class LogNavigationActionOnClick : MonoBehaviour 
{
	public string location;
	public string button;
	public string to_location;
	
	void OnClick()
	{
		Analytics.DMOAnalyticsNavigationAction(location, button, to_location);
	}
}
