/*
 * Holds a list of target names on an object that survives scene loads, and logs its name when it
 * is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using static ColouringBook;



public class AR_TargetToLoad : MonoBehaviour {

	public List<string> targets; 

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(this);
	}
	
	void OnDestroy(){
		Debug.Log( "ACH I DIED " + name );
	}
}
