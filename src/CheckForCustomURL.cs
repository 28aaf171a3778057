/*
 * Holds a url string that the Inspector can set.
 */
using UnityEngine;

public class CheckForCustomURL : MonoBehaviour {

	public string url;

	void Update () {
	
	}
}
