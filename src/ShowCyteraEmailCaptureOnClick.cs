/*
 * On click, opens a fixed web page; the first time, it also sends an analytics event and sets the
 * SoapEnabled preference.
 */
using UnityEngine;

public class ShowCyteraEmailCaptureOnClick : MonoBehaviour
{


void OnClick()
	{
		Debug.Log("Launching Cytera email capture");
		// The saved flag keeps the analytics event from repeating once set.
		if(PlayerPrefs.GetInt("SoapEnabled",0) == 0){
			Analytics.DMOAnalyticsGameAction("parents screen", "unlock_soap", string.Empty, string.Empty);
			PlayerPrefs.SetInt("SoapEnabled", 1);
		}

		Application.OpenURL(@"http://203.0.113.10/ect/index.html");
	}

	void Update()
	{
	}
}
