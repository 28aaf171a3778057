/*
 * Drives a store button from StoreIAPManager. When needsRefresh is set, Update rechecks ownership
 * and shows either a checkmark or the price. A click starts a purchase only if
 * ShowWebsiteOnClick.isNetworkAvailable passes and nothing related is owned.
 */
using UnityEngine;

public class BuyIAPButton : MonoBehaviour {
	
	public StoreIAPManager.IAP iap;
	public StoreIAPManager.IAP[] parentIAPs;

	//Sprite UI
	public UILabel priceLabel;
	public UISprite checkmark;

	bool isPurchased = false;

	/// <summary>
	/// Starts true so the first Update refreshes. Setting it to true from outside forces one more
	/// refresh on the next frame.
	/// </summary>
	public bool needsRefresh = true;

	void Update() {
		if(needsRefresh) {
			UpdateStatus();
			needsRefresh = false;
		}
	}

	public bool GetIsPurchased {
		get { return isPurchased; }
	}

	void UpdateStatus() {
		bool isRelatedPackPurchased = false;

		bool isCurrentIAPOwned = StoreIAPManager.Instance.isPurchased(this.iap);

		if(isCurrentIAPOwned) {
			isRelatedPackPurchased = true;
		}

		// Owning any single parent pack counts as owning this item, even when the item itself is
		// not owned.
		foreach(StoreIAPManager.IAP parentIAP in parentIAPs) {			
			if(StoreIAPManager.Instance.isPurchased(parentIAP)) {
				isRelatedPackPurchased = true;
			}
		}

		if(isRelatedPackPurchased) {
			isPurchased = true;
		} else {
			isPurchased = false;
		}
		
		priceLabel.text = StoreIAPManager.Instance.GetItemPrice(iap);

		if(isPurchased) {
			checkmark.alpha = 1.0f;
			priceLabel.alpha = 0.0f;
		} else {
			checkmark.alpha = 0.0f;
			priceLabel.alpha = 1.0f;
		}
	}

	void OnClick() {
		if(!ShowWebsiteOnClick.isNetworkAvailable()) {
			return;
		}

		if(!isPurchased) {
			StoreIAPManager.Instance.InitiatatePurchase(iap);
		}

	}

}
