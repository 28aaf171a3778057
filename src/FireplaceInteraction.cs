/*
 * Toggles a fire each time this object is tapped. Each tap flips the on flag, plays a random on or
 * off dialogue clip, starts or stops the looping source built in Awake, and switches the light to
 * match.
 */
using UnityEngine;

public class FireplaceInteraction : PlayDialogueOnTap {

	public AudioClip[] fireOnClips;

	public AudioClip[] fireOffClips;
	
	public AudioClip fireLoop;
	
	public Light light;
	
	AudioSource loopSource;
	
	bool isOn = false;
	
	void Awake()
	{
		loopSource = gameObject.AddComponent<AudioSource>();
		loopSource.volume = NGUITools.soundVolume;
		loopSource.loop = true;
		loopSource.clip = fireLoop;
		loopSource.Stop();
	}
	
	protected override void OnTap(Gesture gesture)
	{
		
		// Taps that pick no object, or pick a different object, leave the fire unchanged.
		if(!gesture.pickObject)
		{
			
			return;	
		}
		if(gesture.pickObject != gameObject)
		{
			return;
		}
		
		isOn = !isOn;
		if(isOn) {
			NGUITools.PlayDialogRandom(fireOnClips);
			loopSource.Play();
			light.enabled = true;
		} else {
			NGUITools.PlayDialogRandom(fireOffClips);
			loopSource.Stop();
			light.enabled = false;
		}
	}
}
