/*
 * Copies the global sound volume onto this AudioSource each time the object is enabled.
 */
using UnityEngine;

public class SetAudioSourceToMatchSettings : MonoBehaviour
{

	void OnEnable()
	{
		GetComponent<AudioSource>().volume = NGUITools.soundVolume;
	}

}
