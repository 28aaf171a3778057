/*
 * Drives one book tile: it reads lock state from its UpdateBasedOnIAP component, restyles itself
 * when unlocked, and on click either selects the book for colouring or opens purchase UI for
 * baseIAP.
 */
using UnityEngine;

public class BookSelection : MonoBehaviour {

	public ColouringBook colouringBook;
	public ColouringBook.Book book;
	
	public ColouringBookPreview purchasePreviewPopup;
    public NGUISwitchMenu switchMenu;

    public Texture2D unlockedTexture;
	
	public StoreIAPManager.IAP[] validIAPs;
	public StoreIAPManager.IAP baseIAP;
	
	bool isLocked = true;
	
	bool needsRefresh = true;

	public GameObject upsellPanel;

	public bool destroyIfUnlocked = true;
	
	void OnEnable () {

		needsRefresh = true;

	}

	void Update(){
		if(needsRefresh){
			// Lock state comes from UpdateBasedOnIAP, so a purchase made elsewhere shows up here
			// on a later frame.
			isLocked = GetComponent<UpdateBasedOnIAP>().isLocked;
			if(! isLocked){

				if(destroyIfUnlocked){
					// Destroy is deferred to the end of the frame, so the restyling below still
					// runs.
					Destroy(gameObject);
				}
				GetComponent<UITexture>().mainTexture = unlockedTexture;
				transform.FindChild("PrintIcon").gameObject.SetActive(true);
				transform.FindChild("BuyInfo").gameObject.SetActive(false);
				
				if(transform.FindChild("SaleBanner") != null){
					transform.FindChild("SaleBanner").gameObject.SetActive(false);
				}
			}
			else{
                GetComponentInChildren<UILabel>().text = StoreIAPManager.Instance.GetItemPrice(baseIAP);
			}
		}
	}

	void OnClick () {
		if(!isLocked){
            if (enabled) {
                colouringBook.SetBook(book, validIAPs);

                if (book != ColouringBook.Book.None) {
                    switchMenu.ExecuteSwitchMenu();
                }
			}
		} 
		else{
            // When unlocked tiles stay, the preview popup handles the purchase; otherwise the
            // upsell panel opens directly with baseIAP as the store's active item.
            if(!destroyIfUnlocked){
                purchasePreviewPopup.SetBook(book, baseIAP, upsellPanel);
            }
            else{
                purchasePreviewPopup.SetCurrentIAP(baseIAP);
                upsellPanel.SetActive(true);

                StoreIAPManager.Instance.SetActiveIAP(baseIAP);
            }
		}
	}
	
	void OnCenter () {
		if(enabled){
			colouringBook.SetBook(book, validIAPs);
		}
	}
}
