/*
 * Starts or stops all particle systems in the particles array together, logging each call.
 */
using UnityEngine;

public class ArloFireflies : MonoBehaviour 
{
	public ParticleSystem[]		particles;
	
	public void StartFireFlies()
	{
		Debug.Log("StartFireFlies");
		foreach (var particle in particles)
		{
			particle.Play();
		}
	}
	
	public void StopFireFlies()
	{
		Debug.Log("StopFireFlies");
		foreach (var particle in particles)
		{
			particle.Stop();
		}
	}
}
