/*
 * Plays a random sound effect from sfxClips each time the object is enabled.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour {

	public AudioClip[] sfxClips;

	void OnEnable()
	{
		NGUITools.PlaySoundRandom(sfxClips);	
	}
}
