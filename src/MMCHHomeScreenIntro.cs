/*
 * Plays the first three greeting clips back to back, then the fourth once per session unless
 * hasButtonAlreadyBeenPressed is set, and afterwards nags with a random clip every nagTime
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class MMCHHomeScreenIntro : MonoBehaviour {
	
	public UISprite examRoomHighlight;

	public float nagTime = 30.0f;

	public AudioClip[] hiEverybodyClips;
	public AudioClip[] nagClips;
	static bool haveWePlayedRoomHighlight = false;

	public static bool hasButtonAlreadyBeenPressed = false;

	private static int dialogueIndex = 0;

	private IEnumerator Start ()
	{
		hasButtonAlreadyBeenPressed = false;

		AudioClip hiEveryBodyClip = hiEverybodyClips[0];
		NGUITools.PlayDialog (hiEveryBodyClip);
		// Requires hiEverybodyClips to hold at least four entries; only the first gap gets 0.2
		// seconds of padding.
		yield return new WaitForSeconds (hiEveryBodyClip.length + .2f);
		hiEveryBodyClip = hiEverybodyClips[1];
		NGUITools.PlayDialog (hiEveryBodyClip);
		yield return new WaitForSeconds (hiEveryBodyClip.length);
		hiEveryBodyClip = hiEverybodyClips[2];
		NGUITools.PlayDialog (hiEveryBodyClip);
		yield return new WaitForSeconds (hiEveryBodyClip.length);
		// only the first time through
		if (!hasButtonAlreadyBeenPressed && !haveWePlayedRoomHighlight)
		{
			haveWePlayedRoomHighlight = true;
			hiEveryBodyClip = hiEverybodyClips[3];
			NGUITools.PlayDialog (hiEveryBodyClip);
		}

		while (true)
		{
			yield return new WaitForSeconds(nagTime);
			NGUITools.PlayDialogRandom (nagClips);
		}
	}
}
