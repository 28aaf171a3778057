/*
 * Click handler that passes its set selection to the SecondaryPanelManager singleton.
 */
using UnityEngine;

public class SelectSecondaryPanel : MonoBehaviour
{
	public SecondaryPanelManager.SecondarySelection selection;

	void OnClick()
	{
		SecondaryPanelManager.Instance.SetSecondarySelection( selection );
	}

}
