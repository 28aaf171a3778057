using UnityEngine;

/// <summary>
/// On press a switch is made from the current panel to the one specified.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Switch Menu AB")]
public class NGUISwitchMenuAB : MonoBehaviour
{
	public UIPanel currentPanel;
	public UIPanel nextPanel;
	public bool disableThisPanel = true;

	void OnClick ()
	{
      
		// Without a current panel set, uses the panel above this button. With disableThisPanel
		// false, both panels stay shown.
		UIPanel p = (currentPanel == null) ? UIPanel.Find(transform) : currentPanel;
		NGUITools.SetActive(nextPanel.gameObject, true);
		NGUITools.SetActive(p.gameObject, !disableThisPanel);
	}
}
