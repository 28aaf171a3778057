/*
 * Plays the soap bubble particles when this object is tapped, overriding PlayDialogueOnTap's tap
 * handler.
 */
using UnityEngine;

public class SoapDispenserBubbles : PlayDialogueOnTap
{
	public ParticleSystem soapBubbles;



	void Start()
	{

		soapBubbles.playOnAwake = true;
	}

	protected override void OnTap(Gesture gesture)
	{
		if( !gesture.pickObject )
			return;
		
		// Taps that pick no object or another object return early.
		if( gesture.pickObject != gameObject )
			return;
		else
		soapBubbles.Play();
	
	}
}
