/*
 * On a tap that picked this very object, plays the weather manager's dialogue.
 */
using UnityEngine;

public class TalkAboutTheWeatherOnTap  : PlayDialogueOnTap
{
	protected override void OnTap (Gesture gesture)
	{
		if (!gesture.pickObject)
			return;
	
		if (gesture.pickObject != gameObject)
			return;
        WeatherManager.instance.PlayDialog ();
	}
}
