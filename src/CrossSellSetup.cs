/*
 * On click, if ShowWebsiteOnClick reports a network, shows a localized yes/no Android dialog.
 * Choosing yes records a navigation analytics event and opens googlePlayStoreLink, or
 * defaultStoreLink when that link has no characters.
 */
using UnityEngine;
using System.Xml;

public class CrossSellSetup : MonoBehaviour 
{
	public Texture2D defaultIcon;
    public string defaultStoreLinkHD;
    public string defaultStoreLinkSD;
    public string googlePlayStoreLink;
    public string xmlLinkHD;
    public string xmlLinkSD;
    private string defaultStoreLink;
    public string analyticsName;
	private XmlDocument xmlDoc;

    void Start()
    {
        // defaultStoreLink is fixed to the HD link here and is only used as the fallback in
        // alertViewClickedButton.
        defaultStoreLink = defaultStoreLinkHD;
    }

    void OnClick()
    {
        
        if(ShowWebsiteOnClick.isNetworkAvailable())
        {
            AndroidDialog dialog = AndroidDialog.Create(Localization.Get("CONFIRM"), Localization.Get("ID_REDIRECT"), Localization.Get("YES"), Localization.Get("NO"));
            // Each click with a network builds a new dialog with its own handler; without a
            // network the click does nothing.
            dialog.ActionComplete += alertViewClickedButton;
        }
    }

    public void alertViewClickedButton(AndroidDialogResult result) 
    {
        if (result == AndroidDialogResult.YES)
        {
            if(analyticsName != string.Empty)
                Analytics.DMOAnalyticsNavigationAction("parent_screen", analyticsName, "app_store");

            Debug.Log("Yes button clicked, launch app store");
            // Any googlePlayStoreLink with at least one character takes priority over
            // defaultStoreLink.
            if (googlePlayStoreLink.Length > 0)
            {
                Application.OpenURL(googlePlayStoreLink);
            }
            else
            {
                Application.OpenURL(defaultStoreLink);
            }
            
        }
		
    }
}
