using UnityEngine;
using System;


/// <summary>
/// Logs a navigation tap, taking its source from the nearest shown panel's AnalyticsLogActiveTime.
/// The source is empty when there is none.
/// </summary>
public class AnalyticsLogOnClick : MonoBehaviour
{
	public bool prependSeason;

	public enum EventType
	{
		Navigation_Action
	}

	public EventType eventType;
	public string eventName;
	public bool isCheckbox;
	
	void OnClick()
	{
		string actualEventName = eventName;

		if (prependSeason && MMCHUpdateManager.instance)
		{
			MMCHUpdateManager.UpdateName season = MMCHUpdateManager.instance.currentActiveUpdate;
			// For example, Halloween with "paint" gives "halloween_paint".
			actualEventName = MMCHUpdateManager.GetAnalyticsNameFromUpdateName(season) + actualEventName;
		}

		string componentName = string.Empty;

		// go up the hierarchy until we find the component name
		UIPanel panel = NGUISwitchMenu.FindPanelShownInPanelToolInParents(gameObject);
		if (panel != null)
		{
			var logger = panel.GetComponent<AnalyticsLogActiveTime>();
			if (logger != null)
			{
				componentName = logger.GetLoggedLocation();
			}
		}

		// mickey's home is a special thing, so it doesn't have a AnalyticsLogActiveTime, but we still want to
		// track where the user is navigating from
		if (eventName == "home")
		{
			// This overrides any panel location. Unlike the checks above, it assumes a
			// SceneManager instance exists.
			componentName = TypedSingleton<SceneManager>.Instance.currentlySelectedScene.ToString().ToLower().Replace("mmch", string.Empty);
		}

		// The unprefixed eventName is passed alongside the prefixed one.
		Analytics.DMOAnalyticsNavigationAction(componentName, actualEventName, eventName);
	}
}
