/*
 * Holds each product's shared, iOS and Google Play names, which StoreIAPManager reads by index. In
 * Awake, for the Gallenia SKU, every item's names are rewritten in place by case-sensitive
 * replacement, and the rewritten lists are logged. Because this runs in Awake, the rewritten names
 * are in place before any Start reads them.
 */
using UnityEngine;

public class StoreInventory : MonoBehaviour {

	[System.Serializable]
	public class IAPInventoryItem {
		public string name;
		public string iosName;
		public string googleplayName;
	}

	public IAPInventoryItem[] inventory;

	bool initialized;

	void Awake()
	{
		string bundleId = EtceteraBindingExtensions.GetAppBundleIdentifier();
		Debug.Log("Bundle ID is " + bundleId);

		if (GalleniaOrCnPState.isGalleniaSKU)
		{
			string iosNames = "ios Names\n\n";
			string googleNames = "Google Names\n\n";

			foreach (IAPInventoryItem item in inventory)
			{
				item.name = item.name.Replace("CyteraColorandPlay", "CyteraColorandPlayAR");
				item.iosName = item.iosName.Replace("CyteraColorandPlay", "CyteraColorandPlayAR");
				item.googleplayName = item.googleplayName.Replace("colorandplay", "colorandplayar");
				// Removing "_goo" and then appending it ensures one suffix at the end: "abc_goo"
				// becomes "abc" then "abc_goo", and "abc" becomes "abc_goo".
				item.googleplayName = item.googleplayName.Replace("_goo", string.Empty) + "_goo";

				iosNames = iosNames + item.iosName + "\n";
				googleNames = googleNames + item.googleplayName + "\n";
			}

			Debug.Log("IOS Names: " + iosNames);
			Debug.Log("Android names: " + googleNames);
		}
	}

	void Update()
	{
	}
}
