/*
 * Shows a snowflake object when asked, then later hides it and plays a particle burst in its
 * place.
 */
using UnityEngine;

public class FROZ03Control : MonoBehaviour {

	public GameObject snowflake;
	public ParticleSystem particles;

	public void CreateSnowflake() {
		snowflake.SetActive(true);
	}

	public void DestroySnowflake() {
		snowflake.SetActive(false);
		particles.Play();
	}
}
