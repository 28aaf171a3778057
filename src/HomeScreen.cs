/*
 * On enable, starts the home music, logs a "home_screen" page view and destroys the
 * ColouringManager's property panels object if one exists.
 */
using System;
using UnityEngine;

public class HomeScreen : MonoBehaviour
{
	private void OnEnable()
	{
		Debug.Log("I am being enabled from here");
		TypedSingleton<SceneManager>.Instance.ActivateHomeMusic();
		Analytics.DMOAnalyticsPageView("home_screen");
		if (TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels)
		{
			UnityEngine.Object.Destroy(TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels.gameObject);
		}
	}
}
