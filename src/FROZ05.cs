/*
 * On enable, arms the projectile to wait and activates it; Throw later starts it moving.
 */
using UnityEngine;

public class FROZ05 : MonoBehaviour {

	public CameraProjectile projectile;

	public void Throw() {
		projectile.StartProjectile();
	}

	public void OnEnable() {
		projectile.waitForEvent = true;
		projectile.gameObject.SetActive(true);
	}
		
}
