/*
 * A cuff that pumps in three stages on taps of exactly this object, and ignores taps while an
 * animation plays. Stage 3 plays the pump sound and then, after that clip's length, the second
 * clip.
 */
using UnityEngine;
using System.Collections;

public class PressureCuffInteraction : PlayDialogueOnTap {

	int pumpLevel = 0;
	public AudioClip[] pumpClips;

	/// <summary>
	/// Replaces the base tap handler, so dialogueClips are not played.
	/// </summary>
	protected override void OnTap(Gesture gesture)
	{
		if (!gesture.pickObject) {
			return;
		}
		if (gesture.pickObject != gameObject) {
			return;
		}

		if (!GetComponent<Animation> ().isPlaying) {
			pumpLevel++;
			// Example: taps give levels 1, 2, 3, 1, and only level 3 starts DeflateSequence.
			if (pumpLevel > 3) {
				pumpLevel = 1;
			}

			if (pumpLevel < 3) {
				GetComponent<Animation> ().Play ("Pump" + pumpLevel);
				NGUITools.PlaySound (pumpClips [0]);
			} else {
				GetComponent<Animation>().Play("Pump3");
				StartCoroutine("DeflateSequence");
			}
		}
	}

	IEnumerator DeflateSequence()
	{
		NGUITools.PlaySound (pumpClips[0]);
		yield return new WaitForSeconds (pumpClips [0].length);
		NGUITools.PlaySound (pumpClips [1]);
	}
}
