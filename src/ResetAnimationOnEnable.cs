/*
 * Restarts the Animator's Default state from its beginning each time the object is enabled.
 */
using UnityEngine;

public class ResetAnimationOnEnable : MonoBehaviour {

	void OnEnable()
	{
		gameObject.GetComponent<Animator>().Play("Default", -1, 0f);
	}
}
