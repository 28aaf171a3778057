using UnityEngine;

/// <summary>
/// A sound of an AR character: once the character is spawned its sounds follow the effects volume.
/// </summary>
public class ARAudioHandler : MonoBehaviour
{
	public void Setup()
	{
		foreach (AudioSource source in GetComponents<AudioSource>())
			source.volume = NGUITools.soundVolume;
	}
}
