/*
 * Turns this GameObject and its children off when moving from colouring to AR, and back on for the
 * return.
 */
using UnityEngine;

public class ColouringAppStateManager : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Transition_Colouring_To_AR() {
		Debug.Log ("Disabling colouring");
		this.gameObject.SetActiveRecursively(false);
	}

	public void Transition_AR_To_Colouring() {
		Debug.Log ("Re-enabling colouring");
		this.gameObject.SetActiveRecursively(true);
	}
}
