/*
 * At Awake, sets this AudioSource to the global sound volume, a quarter of it for ambient sounds,
 * and plays it when asked and audible.
 */
using UnityEngine;

public class SetAudioSFXVolume : MonoBehaviour
{
	public bool playOnAwake;
	public bool ambientSound;

	void Awake()
	{

		GetComponent<AudioSource>().volume = NGUITools.soundVolume;

		if( ambientSound == true ) {
			GetComponent<AudioSource>().volume = NGUITools.soundVolume*0.25f;
		}

		// With sound off the volume is 0, so nothing starts.
		if( GetComponent<AudioSource>().volume > 0 && playOnAwake == true )
		{
			GetComponent<AudioSource>().Play();
		}
	}

}
