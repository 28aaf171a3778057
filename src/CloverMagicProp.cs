/*
 * Forwards appear and vanish completion calls to CloverController.Instance.
 */
using UnityEngine;

public class CloverMagicProp : MonoBehaviour {

	public void OnAppearComplete(){
		CloverController.Instance.DoneAppear();
	}

	public void OnVanishComplete(){
		CloverController.Instance.DoneVanish();
	}
}
