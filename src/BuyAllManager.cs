/*
 * Treats the per-collection page purchases as owned when any buy-8 bundle is owned, and picks
 * which bundle product to offer from how many collections were already bought one by one.
 */
using UnityEngine;

public class BuyAllManager : MonoBehaviour 
{
	public StoreIAPManager.IAP[] single8 =
	{
		StoreIAPManager.IAP.SofiaPages,
		StoreIAPManager.IAP.BigHeroPages,
		StoreIAPManager.IAP.DocPages,
		StoreIAPManager.IAP.FrozenPages,
		StoreIAPManager.IAP.InsideOutPages,
		StoreIAPManager.IAP.MickeyPages,
		StoreIAPManager.IAP.PalacePetsPages,
		StoreIAPManager.IAP.PrincessPages
	};
	
	public StoreIAPManager.IAP[] buy8 =
	{
		StoreIAPManager.IAP.Buy8_8,
		StoreIAPManager.IAP.Buy8_7,
		StoreIAPManager.IAP.Buy8_6,
		StoreIAPManager.IAP.Buy8_5,
		StoreIAPManager.IAP.Buy8_4,
		StoreIAPManager.IAP.Buy8_3,
		StoreIAPManager.IAP.Buy8_2,
		StoreIAPManager.IAP.Buy8_1
	};
	
	public bool IsPurchased(StoreIAPManager.IAP iap)
	{
		// Any listed collection returns the bundle check, whether or not that collection was
		// itself bought; other products return false.
		foreach(StoreIAPManager.IAP i in single8)
		{
			if(iap == i)
				return Buy8Check();
		}
		
		Debug.Log("the check should not have got this far down");
		return false;
	}
	
	
	public bool Buy8Check()
	{
		foreach(StoreIAPManager.IAP iap in buy8)
		{
			if(StoreIAPManager.Instance.isPurchased(iap))
				return true;
		}
		
		return false;
	}
	
	public StoreIAPManager.IAP validBuy8Iap()
	{
		int idx = 0;
		foreach(StoreIAPManager.IAP iap in single8)
		{
			if(StoreIAPManager.Instance.isPurchased(iap))
				idx++;
		}
		
		// With 0 collections owned this gives Buy8_8, with 3 Buy8_5; with all 8 the index is past
		// the end and BigHeroPages is returned.
		return idx < buy8.Length ? buy8[idx] : StoreIAPManager.IAP.BigHeroPages;
	}
}
