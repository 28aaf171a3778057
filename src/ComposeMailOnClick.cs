using UnityEngine;
using System;

public class ComposeMailOnClick : MonoBehaviour 
{
	float lastClickTime;
	
	void OnClick()
	{
		float t = Time.time;
		// Mail opens only on a second click within 0.25 seconds of the first.
		if(t - lastClickTime < 0.25f)
		{
			ComposeMail();
		}
		lastClickTime = t;
	}
	
	void ComposeMail()
	{
		// Cross-platform way to open mail client with compose in progress:
		try
		{
			Application.OpenURL("mailto:support@colouring-studio.example?subject=Paint%20My%20Cat%20App%20feedback");
		}
		catch (Exception)
		{
		}
	}
}
