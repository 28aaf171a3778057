/*
 * Each Play method starts the first ParticleSystem found on or under one fixed slot of particles,
 * using indices 0 to 4.
 */
using UnityEngine;

public class FROZ08 : MonoBehaviour {

	public GameObject[] particles;

	public void PlayOne() {
		// GetComponentInChildren checks the slot object itself before searching its children.
		particles[0].GetComponentInChildren<ParticleSystem>().Play();
	}

	public void PlayTwo() {
		particles[1].GetComponentInChildren<ParticleSystem>().Play();
	}

	public void PlayThree() {
		particles[2].GetComponentInChildren<ParticleSystem>().Play();
	}

	public void PlayFour() {
		particles[3].GetComponentInChildren<ParticleSystem>().Play();
	}

	public void PlayFive() {
		// Index 4 requires the array to hold at least five entries.
		particles[4].GetComponentInChildren<ParticleSystem>().Play();
	}
}
