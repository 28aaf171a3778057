using UnityEngine;

public class UpdateBasedOnIAP : MonoBehaviour {
	public StoreIAPManager.IAP[] validIAPs;
	public GameObject[] lockedObjects;
	public GameObject[] unlockedObjects;
	public MonoBehaviour[] lockedScripts;
	public MonoBehaviour[] unlockedScripts;
	public bool isLocked = true;
	
	private void OnEnable()
	{	CheckStatus();
		// Status is re-checked whenever the store closes. Removing a new delegate of the same
		// method and target in OnDisable detaches this handler.
		StoreIAPManager.StoreClosed += new StoreIAPManager.StoreClosedHandler(HandleStoreClosed);
	}
	
	private void OnDisable()
	{
		StoreIAPManager.StoreClosed -= new StoreIAPManager.StoreClosedHandler(HandleStoreClosed);
	}
	
	private void HandleStoreClosed()
	{
		CheckStatus();
	}
	
	public void UpdateIAP(StoreIAPManager.IAP[] iaps)
	{
		validIAPs = iaps;
		CheckStatus();
	}
	
	public void Refresh()
	{	CheckStatus();
	}
	
	/// <summary>
	/// Unlocked if any listed IAP is purchased, or if the list is empty. Null entries in the object
	/// and script lists are skipped.
	/// </summary>
	public bool CheckStatus()
	{	// We make purchases locked by evaluating *all* mappings. This means if *one* of them
		// allows it in we don't lock the items. So essentially we are using a 'OR' test, where the other
		// is like a 'AND'
		
		isLocked = true;
		foreach(StoreIAPManager.IAP iap in validIAPs)
		{	if (StoreIAPManager.Instance.isPurchased(iap))
			{	isLocked = false;
				break;
			}
		}
		if (validIAPs.Length == 0)
		{	isLocked = false;
		}
		
		foreach(GameObject go in lockedObjects)
		{	if (go)
				go.SetActive(isLocked);
		}
		foreach(GameObject go in unlockedObjects)
		{	if (go)
				go.SetActive(!isLocked);
		}
		foreach(MonoBehaviour mb in lockedScripts)
		{	if (mb)
				mb.enabled = isLocked;
		}
		foreach(MonoBehaviour mb in unlockedScripts)
		{	if (mb)
				mb.enabled = !isLocked;
		}

		return isLocked;
	}
		
}
