/*
 * On Awake, adds and starts a looping AudioSource playing loopClip at the NGUI sound volume.
 */
using UnityEngine;

public class RoomAmbientSound : MonoBehaviour {
	private AudioSource loopSource;
	public AudioClip loopClip;

	void Awake()
	{
		loopSource = gameObject.AddComponent<AudioSource>();
		loopSource.clip = loopClip;
		loopSource.volume = NGUITools.soundVolume;
		loopSource.loop = true;
		loopSource.Play();
	}
}
