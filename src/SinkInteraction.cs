using UnityEngine;
using System.Collections;

/// <summary>
/// A sink that runs for a fixed cycle when tapped. The sinkRunningBool flag blocks new taps until
/// AutomatedSink has turned it off.
/// </summary>
public class SinkInteraction : PlayDialogueOnTap
{

	bool sinkRunningBool;
	public GameObject toolbenchObject;
	public ParticleSystem waterParticles;
	public AudioClip[] sinkOnClip;
	public AudioClip[] sinkOffClip;
	public AudioClip[] sinkSFXClip;
	public AudioClip waterStart;
	public AudioClip waterStop;
	public AudioClip waterLoop;
	private AudioSource audio;
	void Start()
	{
		// Each sink adds its own source for the water loop, at the SFX volume read once here.
		audio = gameObject.AddComponent<AudioSource>();
		audio.volume = NGUITools.soundVolume;
		audio.clip = waterLoop;
	}

	protected override void OnTap(Gesture gesture)
	{
		if( !gesture.pickObject )
			return;
		
		if( gesture.pickObject != gameObject )
			return;

		if(sinkRunningBool == false)
			{
			toolbenchObject.GetComponent<Animation>().Play("SinkOn");
			NGUITools.PlaySound(waterStart);
			sinkRunningBool = true;
			waterParticles.Play();
			NGUITools.PlayDialogRandom(sinkOnClip);
			// Index 0 is the on sound and index 1 the off sound, so sinkSFXClip needs at least two
			// clips.
			NGUITools.PlaySound(sinkSFXClip[0]);
			// A cycle still finishing ends here, so it does not stop the new cycle's water.
			StopCoroutine("AutomatedSink");
			StartCoroutine("AutomatedSink");
			}

	}

	/// <summary>
	/// Timeline: the loop starts at 0.2 s, the sink turns off at 2.2 s, the loop stops at 2.3 s and
	/// the particles stop at 2.8 s.
	/// </summary>
	IEnumerator AutomatedSink(){
		yield return new WaitForSeconds(0.2f);
		audio.Play();
		yield return new WaitForSeconds(2f);
		toolbenchObject.GetComponent<Animation>().Play("SinkOff");
		NGUITools.PlaySound(waterStop);
		// The flag is cleared before the particles stop, so a tap between 2.2 s and 2.8 s starts a
		// new cycle, which ends this one.
		sinkRunningBool = false;
		NGUITools.PlayDialogRandom(sinkOffClip);
		NGUITools.PlaySound(sinkSFXClip[1]);
		yield return new WaitForSeconds(0.1f);
		audio.Stop();
		yield return new WaitForSeconds(0.5f);
		waterParticles.Stop();
	}
}
