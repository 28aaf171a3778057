/*
 * On screens wider than 5:3, shifts this object by delta, then removes this component.
 */
using UnityEngine;

public class RepositionMoon : MonoBehaviour {
	public Vector3 delta;
	
	void Start () {
		if((float)Screen.width/Screen.height > 5f/3) {
			transform.position += delta;
			Destroy(this);
		}
	}
}
