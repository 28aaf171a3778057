/*
 * Destroys this object, or its whole root hierarchy, deadTime seconds after waking.
 */
using UnityEngine;

public class DeadTime : MonoBehaviour {
	public float deadTime = 1.5f;
	public bool destroyRoot = false;

	void Awake () {
		Destroy(destroyRoot ? transform.root.gameObject : gameObject, deadTime);
	}
}
