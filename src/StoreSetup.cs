/*
 * Opens the store on the playset tab or the books tab, chosen by StoreIAPManager's
 * isPlaysetPurchase flag. It picks the tab by sending OnClick to that tab's object, both on enable
 * and at Start. SetPlaysetsPurchase and SetPagesPurchase set the flag before the store is shown.
 * Disabling the store asks the manager to close it.
 */
using UnityEngine;

public class StoreSetup : MonoBehaviour {
    public GameObject playsetTab;
    public GameObject booksTab;
    void OnEnable() {
        if (StoreIAPManager.Instance.isPlaysetPurchase)
        {
            playsetTab.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            booksTab.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }  
        UIPanel[] activePanels = NGUITools.FindActive<UIPanel>();
        for (int i = 0; i < activePanels.Length; ++i)
        {
            // Only active panels that share this object's parent are hidden. Panels inside this
            // object, and panels that contain it, stay visible.
            if (!NGUITools.IsChild(this.transform, activePanels[i].transform) && activePanels[i] != this && ! NGUITools.IsChild(activePanels[i].transform, this.transform) && activePanels[i].transform.parent == this.transform.parent)
                activePanels[i].gameObject.SetActive(false);
        }
    }
    
    public void SetPlaysetsPurchase() {
        StoreIAPManager.Instance.isPlaysetPurchase = true;
    }
    public void SetPagesPurchase() {
        StoreIAPManager.Instance.isPlaysetPurchase = false;
    }
    
    // Use this for initialization
    void Start () {
		if (StoreIAPManager.Instance.isPlaysetPurchase)
        {
            playsetTab.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            booksTab.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
	}

    void OnDisable()
    {
        StoreIAPManager.Instance.CloseStore();
    }
}
