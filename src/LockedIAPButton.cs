/*
 * Passes the locked item to StoreIAPManager on click. Non-playset purchases are skipped when no
 * network is available.
 */
using UnityEngine;

public class LockedIAPButton : MonoBehaviour 
{
	public StoreIAPManager.IAP iap;
	public bool isPlaysetPurchase;

	void OnClick()
	{
		if(!isPlaysetPurchase && ShowWebsiteOnClick.isNetworkAvailable() == false)
			return;
			
		StoreIAPManager.Instance.LockedItemClicked(iap, isPlaysetPurchase);
	}
}
