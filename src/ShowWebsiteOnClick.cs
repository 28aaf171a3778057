/*
 * Opens a web address after a native Android yes/no confirmation, choosing a language-specific
 * address when appendLanguage is set. The shared isNetworkAvailable shows an offline message and
 * returns false when there is no internet. On iPhone a click runs only that check.
 * alertViewClickedButton offers a title-based yes path to the same address.
 */
using UnityEngine;

public class ShowWebsiteOnClick : MonoBehaviour
{

	public string httpAddress;
    public string httpTranslatedAddress;
    public bool appendLanguage;
    private float currentVolume;

    public static bool isNetworkAvailable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AndroidMessage.Create("Internet not available", "Please connect to the internet to access this feature", "OK");
            return false;
        }
        return true;
    }

    void OnClick()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ShowWebsiteOnClick.isNetworkAvailable();
        }
        else
        {
            // If the dialog can't be created, the exception is swallowed and the click does
            // nothing.
            try
            {
                AndroidDialog dialog = AndroidDialog.Create(Localization.Get("CONFIRM"), Localization.Get("ID_REDIRECT"), Localization.Get("YES"), Localization.Get("NO"));
                
                dialog.ActionComplete += DialogResult;
                
            }
            catch (System.Exception)
            {
               
            }
		}
	}


	private void DialogResult( AndroidDialogResult result )
	{
		if(result == AndroidDialogResult.YES)
		{
			Application.OpenURL(GetAddress());
		}
	}

	public void alertViewClickedButton(string buttonTitle)
	{

		if (buttonTitle.Equals(Localization.Get("YES")))
		{
			Debug.Log("Yes button clicked, launch app store");

			Application.OpenURL(GetAddress());
		}
	}
	
	string GetAddress()
	{
		if(appendLanguage && Localization.language != "English"){
			// The lowercased language name is appended; French gives httpTranslatedAddress
			// followed by french.
			return httpTranslatedAddress+Localization.language.ToLower();
		}else{
			return httpAddress;
		}
	}
}
