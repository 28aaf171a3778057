/*
 * Plays a random sound effect when an EasyTouch simple tap picks exactly this GameObject; taps on
 * children are ignored, and it listens only while enabled.
 */
using UnityEngine;

public class PlaySFXOnTap : MonoBehaviour {

	public AudioClip[] sfxClips;

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += OnTap;
	}
	
	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}

	
	protected virtual void OnTap(Gesture gesture)
	{
		if (!gesture.pickObject) {
			return;
		}
		if (gesture.pickObject != gameObject) {
			return;
		}
		
		NGUITools.PlaySoundRandom(sfxClips);
	}
}
