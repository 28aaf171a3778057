/*
 * Holds two Inspector-set arrays of objects, named for disabling and enabling.
 */
using UnityEngine;

public class IxterenUISetup : MonoBehaviour {

	public GameObject[] toDisable;
	public GameObject[] toEnable;

	void Awake () {

	}
}
