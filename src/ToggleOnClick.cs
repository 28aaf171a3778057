/*
 * On click, flips the active state of each object in toToggle.
 */
using UnityEngine;

public class ToggleOnClick : MonoBehaviour {
	public GameObject[] toToggle;

	public void OnClick()
	{
			foreach (GameObject go in toToggle)
				go.SetActive(!go.activeSelf);
	}
}
