/*
 * On Android a click opens a localized confirm dialog, and choosing Yes opens androidAppString as
 * a URL. On other platforms the click does nothing.
 */
using UnityEngine;

public class StoreKitSheetOnClick : MonoBehaviour {

	public string appId;
	public string androidAppString;

	void OnClick()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidDialog dialog = AndroidDialog.Create(Localization.Get("CONFIRM"), Localization.Get("ID_REDIRECT"), Localization.Get("YES"), Localization.Get("NO"));
			dialog.ActionComplete += alertViewClickedButton;
		}
	}

	public void alertViewClickedButton(AndroidDialogResult result)
	{
		if (result == AndroidDialogResult.YES)
		{
			Application.OpenURL(androidAppString);
		}
	}
}
