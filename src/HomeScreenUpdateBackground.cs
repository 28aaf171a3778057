/*
 * Each frame, shows targetTexture only while the update manager's current active update matches
 * activeUpdate.
 */
using UnityEngine;

public class HomeScreenUpdateBackground : MonoBehaviour
{
	private MMCHUpdateManager manager;
	public MMCHUpdateManager.UpdateName activeUpdate;
	public UITexture targetTexture;

	private void Start()
	{
		this.manager = MMCHUpdateManager.instance;
		this.CheckIfVisible();
	}

	private void Update()
	{
		this.CheckIfVisible();
	}

	private void CheckIfVisible()
	{
		bool wasEnabled = this.targetTexture.enabled;
		this.targetTexture.enabled = (this.manager.currentActiveUpdate == this.activeUpdate);
		if (wasEnabled != this.targetTexture.enabled)
		{
			// The panel is refreshed only when visibility actually changes, not every frame.
			UIPanel.Find(base.transform).Refresh();
		}
	}
}
