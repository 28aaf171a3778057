/*
 * Frost restarts a coroutine that ramps the Frost component's coverage up, holds it, then fades it
 * out. Snowball plays an impact particle system.
 */
using UnityEngine;
using System.Collections;

public class CameraScreenFXControl : MonoBehaviour {

	public ParticleSystem snowballImpact;

	public void Frost(){
		StopCoroutine("FrostTreatment");
		StartCoroutine("FrostTreatment");
	}

	IEnumerator FrostTreatment(){
		Frost frost = GetComponent<Frost>();
		frost.enabled = true;
		float frostTimer = 0;
		
		// The rise is 2 per second, so coverage reaches 1 in about half a second. The fade below
		// it takes about two seconds.
		while(frostTimer < 1.0f){
			frostTimer += Time.deltaTime*2.0f;
			frost.coverage = frostTimer;
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		
		while(frostTimer > 0.0f){
			frostTimer -= Time.deltaTime/2.0f;
			frost.coverage = frostTimer;
			yield return null;
		}
		
		frost.enabled = false;
	}

	//Snowball 

	public void Snowball(){
		snowballImpact.Play();
		
	}

}
