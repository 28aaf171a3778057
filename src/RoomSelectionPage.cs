/*
 * A scroll-grid page for one scene that tints itself gray while locked, unlocking once any of
 * validIAPs is purchased; when centered, it hands the play button its scene, lock state, first IAP
 * and seasonal IAPs, then plays its dialog clip. Status is rechecked on enable, whenever the store
 * closes while enabled, and on each centering.
 */
using UnityEngine;

public class RoomSelectionPage : MonoBehaviour {
	public SceneManager.SceneId scene;

	public GameObject playButton;
	public GameObject buyButton;

	public AudioClip dialogClip;

	public StoreIAPManager.IAP[] validIAPs;

	public StoreIAPManager.IAP[] halloweenIAPs;
	public StoreIAPManager.IAP[] winterIAPs;

	public bool isLocked = true;

	bool isNewEnable = true;

	void OnEnable()
	{
		isNewEnable = true;
		// Since OnEnable is called before Start, we can't assume that this is centered
		// correctly, so we force the grid to recenter.
		GetComponentInParent<UICenterOnChild> ().Recenter ();

		CheckStatus();

		StoreIAPManager.Instance.isPlaysetPurchase = true;
		
		StoreIAPManager.StoreClosed += HandleStoreClosed; 
	}

	void OnDisable()
	{
		StoreIAPManager.StoreClosed -= HandleStoreClosed; 
	}

	private void HandleStoreClosed()
	{
		CheckStatus();
	}

	private void CheckStatus()
	{
		foreach (var iap in validIAPs)
		{
			if (StoreIAPManager.Instance.isPurchased(iap))
			{
				isLocked = false;
			}
		}
		
		if (isLocked) {
			GetComponent<UITexture> ().color = Color.gray;
		} else {
			GetComponent<UITexture> ().color = Color.white;
		}
	}

	/// <summary>
	/// Only the first centering after each enable goes through here, because OnCenter clears
	/// isNewEnable.
	/// </summary>
	void OnCenterAgain()
	{
		if (isNewEnable) 
		{
			OnCenter();
		}
	}

	void OnCenter()
	{
		isNewEnable = false;
		Debug.Log(gameObject.name + " is centered");

		CheckStatus();
	
		// The first valid IAP is passed along; with none, the overload without an IAP is used.
		if (validIAPs.Length > 0) {
			playButton.GetComponent<SelectSceneButton>().SetActiveScene(scene, isLocked, validIAPs[0]);
		} else {
			playButton.GetComponent<SelectSceneButton> ().SetActiveScene (scene, isLocked);
		}

		playButton.GetComponent<SelectSceneButton>().SetSeasonIAPs(halloweenIAPs, winterIAPs);

		NGUITools.PlayDialog (dialogClip);
	}
	
	
}
