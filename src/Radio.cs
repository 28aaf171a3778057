/*
 * Plays a chosen station clip on looping audio, stops it when disabled, and mutes or unmutes it
 * through the OnActivate message.
 */
using UnityEngine;



public class Radio : MonoBehaviour
{
	public void SelectStation (AudioClip clip)
	{
		GetComponent<AudioSource> ().clip = clip;
		GetComponent<AudioSource> ().Play ();
	}

	void Start ()
	{
		GetComponent<AudioSource> ().loop = true;
	}

	void OnDisable ()
	{
		GetComponent<AudioSource> ().Stop ();
	}

	void OnActivate (bool isActive)
	{
		if (isActive)
			GetComponent<AudioSource> ().volume = 1;
		else
			GetComponent<AudioSource> ().volume = 0;
	}
}
