/*
 * Shows the price of the store's current best-value purchase and hides itself once that item is
 * bought, rechecking whenever the store closes.
 */
using UnityEngine;

public class BestValueButton : MonoBehaviour {

	public UILabel priceLabel;

	StoreIAPManager.IAP bestValue;

	void OnEnable () {

		// Paired with the removal in OnDisable; hiding the object in UpdateStatus also triggers
		// OnDisable and drops this handler.
		StoreIAPManager.StoreClosed += UpdateStatus;

        bestValue = StoreIAPManager.Instance.currentBestValue;

        UpdateStatus();
	}

	void OnDisable () {
		
		StoreIAPManager.StoreClosed -= UpdateStatus;
		
	}

    void UpdateStatus() {
        if (StoreIAPManager.Instance.isPurchased(bestValue)) {
            gameObject.SetActive(false);
        } else {
            priceLabel.text = StoreIAPManager.Instance.GetItemPrice(bestValue);
        }
    }

    void OnClick() {
        StoreIAPManager.Instance.InitiatatePurchase(bestValue);
    }
}
