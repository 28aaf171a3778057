using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a language selection menu using NGUI.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// When no languages are known, the popup keeps the items set in the inspector.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, new EventDelegate.Callback(OnChange));
	}

	void OnChange ()
	{
		// NGUI sets UIPopupList.current while it runs onChange, so it is only valid inside this
		// callback.
		Localization.language = UIPopupList.current.value;
	}
}
