/*
 * Registers itself as the static Instance and plays voice-over animations on animator layer 1.
 * When the model is hidden, a call first spawns particles, plays a poof and shows it.
 */
using UnityEngine;

public class CedricController : MonoBehaviour {

	private Animator anim;

	public static CedricController Instance;
	
	public GameObject ballParticlesLocator;

	public GameObject magicParticles;
	
	public AudioClip cedricPoofAppear;

	public GameObject cedricGeo;

	void Awake () {
		Instance = this;
		anim = GetComponent<Animator>();
	}

	public void PlayVoiceOverAnim(string name){
		if(!cedricGeo.activeSelf){
			
			NGUITools.AddChild(ballParticlesLocator, magicParticles);
			NGUITools.PlaySound(cedricPoofAppear);
			cedricGeo.SetActive(true);
		}
		anim.Play(name, 1);
	}

}
