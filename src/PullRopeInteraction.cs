/*
 * A tap on this object plays a random rope sound and then, once that clip has run plus 0.3
 * seconds, a random line from delayedDialogClips.
 */
using System.Collections;
using System.Collections.Generic;



using UnityEngine;

public class PullRopeInteraction : PlayDialogueOnTap
{
	public AudioClip[] sfxClips;
	public AudioClip[] delayedDialogClips;
	/// <summary>
	/// Kept in a field so DelayedResponse waits for the length of the same clip that OnTap picked.
	/// </summary>
	int currentSFXindex;
	float delayResponseTime = 2.5f;

	protected override void OnTap (Gesture gesture)
	{
		if (!gesture.pickObject)
			return;
		
		if (gesture.pickObject != gameObject)
			return;

		currentSFXindex = Random.Range (0, sfxClips.Length);
		NGUITools.PlaySound (sfxClips[currentSFXindex]);
		StartCoroutine ("DelayedResponse");
	}

	IEnumerator DelayedResponse ()
	{
		yield return new WaitForSeconds ( sfxClips[currentSFXindex].length + 0.3f );
		NGUITools.PlayDialogRandom (delayedDialogClips);
	}
}
