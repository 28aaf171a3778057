/*
 * A radio channel toggle. Switching it on turns on every active power toggle, ends any microphone
 * recording and resets every mic button, then plays this channel's clip on the /Music source with
 * a random dialogue line. If the channel has no clip, a default line chosen by the active seasonal
 * update plays instead. Switching it off stops /Music and clears its clip.
 */
using UnityEngine;

public class RadioChannelButton : MonoBehaviour
{
	public AudioClip channelSound;

	public AudioClip defaultClip;
	public AudioClip defaultHalloweenClip;
	public AudioClip defaultWinterClip;

	public AudioClip[] dialogueClips;

	void OnClick ()
	{
		GameObject music = GameObject.Find ("/Music");

		if (GetComponent<UIToggle> ().value)
		{
			// Keeps the power toggles on whenever a channel plays.
			foreach (RadioPowerButton otherRpb in NGUITools.FindActive<RadioPowerButton> ())
				otherRpb.GetComponent<UIToggle> ().value = true;
			
			// A recording still running stops first and goes to its mic's channel, as a press on
			// another mic does; that channel's click turns it over, so this one is set on again.
			foreach (RadioRecordingButton1 micButton in NGUITools.FindActive<RadioRecordingButton1> ())
			{
				if (micButton.state == RadioRecordingButton1.MicbuttonState.Recording && Microphone.IsRecording (null))
				{
					micButton.SendMessage ("StopRecording");
					GetComponent<UIToggle> ().value = true;
				}
				micButton.state = RadioRecordingButton1.MicbuttonState.NotPressed;
			}

			if (channelSound != null)
			{	
				music.GetComponent<AudioSource> ().clip = channelSound;

				music.GetComponent<AudioSource> ().Play ();

				NGUITools.PlayDialogRandom(dialogueClips);
			}
			else
			{
				// With nothing recorded or assigned, only a spoken line plays and /Music is left
				// as it was.
				MMCHUpdateManager.UpdateName activeUpdate = MMCHUpdateManager.instance.currentActiveUpdate;

				if (activeUpdate == MMCHUpdateManager.UpdateName.Halloween)
				{
					NGUITools.PlayDialog(defaultHalloweenClip);
				}
				else if (activeUpdate == MMCHUpdateManager.UpdateName.Winter)
				{
					NGUITools.PlayDialog(defaultWinterClip);
				}
				else
				{
					NGUITools.PlayDialog(defaultClip);
				}
			}
		}
		else
		{
			// Clearing the clip stops a later Play on this source from restarting the old track.
			music.GetComponent<AudioSource> ().Stop ();

			music.GetComponent<AudioSource> ().clip = null;
		}
	}
}
