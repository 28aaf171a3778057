/*
 * On Start, assigns the configured material to this object's renderer.
 */
using UnityEngine;

public class InstanceMaterial : MonoBehaviour {
	public Material Material;

	void Start () {
		GetComponent<Renderer>().material = Material;
	}
	
	void Update () {
	
	}
}
