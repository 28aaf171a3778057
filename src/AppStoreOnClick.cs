/*
 * On click, if the network check passes, shows a localized yes/no Android dialog; choosing yes
 * logs a navigation event and opens the configured store link.
 */
using UnityEngine;

public class AppStoreOnClick : MonoBehaviour
{
	private const string giftString = "Would you like to visit the App Store?";
	private const string androidGiftString = "Would you like to visit the Store?";
	public string	appId;
	public string   androidAppString;
	public bool   isGift;
	public string    iPhoneSDGiftSprite;
	public string analyticsName;
	
	void OnEnable()
	{
		if(isGift)
		{
			// Gift entries replace any inspector-set id each time the component is enabled.
			appId = SKU.appId;
		}
	}
	
	void OnClick()
	{
		Debug.Log("Android: Clicked IAP for app: " + appId);
		
        if (ShowWebsiteOnClick.isNetworkAvailable())
        {
            // Android version. Fires off an event.
			AndroidDialog dialog = AndroidDialog.Create(Localization.Get("CONFIRM"), Localization.Get("ID_REDIRECT"),
                                                	    Localization.Get("YES"), Localization.Get("NO"));
    		// The store opens only later, from this handler, once the dialog reports a choice.
    		dialog.ActionComplete += alertViewClickedButton;
        }
	}
	
	public void alertViewClickedButton( AndroidDialogResult result )
	{
		if (result == AndroidDialogResult.YES)
		{
			if(analyticsName != string.Empty)
			{
				Analytics.DMOAnalyticsNavigationAction("parent_screen", analyticsName, "app_store");
			}
			
			Debug.Log ("Yes button clicked, launch app store");
			// The store is opened from androidAppString; appId is only logged.
			Application.OpenURL(androidAppString);
		}
	}
}
