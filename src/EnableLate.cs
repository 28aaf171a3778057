/*
 * Enables the Camera on this object ten seconds after Start runs.
 */
using UnityEngine;
using System.Collections;

public class EnableLate : MonoBehaviour {

	IEnumerator Start () {
		yield return new WaitForSeconds( 10 );
		GetComponent<Camera>().enabled = true;
	}

	void Update () {
	
	}
}
