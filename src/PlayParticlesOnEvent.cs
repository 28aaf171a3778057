/*
 * PlayParticles stops, clears and restarts every listed particle system, so each one replays from
 * empty.
 */
using UnityEngine;

public class PlayParticlesOnEvent : MonoBehaviour {
	
	public ParticleSystem[] particles;
	
	public void PlayParticles()
	{
		foreach(ParticleSystem p in particles)
		{
			p.Stop ();
			p.Clear ();
			p.Play ();
		}
	}
}
