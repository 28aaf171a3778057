/*
 * On click, destroys the parent GameObject, which also removes this button.
 */
using UnityEngine;

public class VolumePopupOKButton : MonoBehaviour {
		

	void OnClick () {
		Destroy(transform.parent.gameObject);
	}
}
