/*
 * Shows the IAP's price on enable and reports a locked-item click when tapped.
 */
using UnityEngine;

public class UpsellButton : MonoBehaviour {
	
	public StoreIAPManager.IAP iap;
	
	void OnEnable() {
		string price = StoreIAPManager.Instance.GetItemPrice(iap);
		GetComponentInChildren<UILabel>().text = price;
	}
	
	void OnClick() {
		StoreIAPManager.Instance.LockedItemClicked(iap, false);
	}

}
