/*
 * Plays a random startup line when it starts; switching its toggle off unsets every active channel
 * toggle and stops and clears the /Music source.
 */
using UnityEngine;

public class RadioPowerButton : MonoBehaviour
{
	public AudioClip[] startupClips;

	void Start ()
	{
		NGUITools.PlayDialogRandom(startupClips);
	}

	void OnClick ()
	{
		if (GetComponent<UIToggle> ().value)
		{
		}
		else
		{
			foreach (RadioChannelButton otherRcb in NGUITools.FindActive<RadioChannelButton> ())
				otherRcb.GetComponent<UIToggle> ().value = false;
		
			GameObject music = GameObject.Find ("/Music");

			music.GetComponent<AudioSource> ().Stop ();

			music.GetComponent<AudioSource> ().clip = null;
		}
	}
}
