using UnityEngine;

/// <summary>
/// Door to another scene; locked unless any one of validIAPs is purchased.
/// </summary>
public class SofiaRoomSwitcher : MonoBehaviour {
	
	public SceneManager.SceneId nextScene;
	bool transitionStarted;
	public StoreIAPManager.IAP[] validIAPs;

	/// <summary>
	/// Never re-locked; purchases are checked only on enable, so a buy made while enabled applies
	/// after the next enable.
	/// </summary>
	bool isLocked = true;
	
	void OnEnable() {
		EasyTouch.On_SimpleTap += On_SimpleTap;

		foreach(StoreIAPManager.IAP iap in validIAPs) {
			if(StoreIAPManager.Instance.isPurchased(iap)) {
				// if we have any IAPs then we unlock the switcher!
				isLocked = false;
			}
		}
	}
	
	void OnDisable() {
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		// The room is left; on return the door leads on again.
		transitionStarted = false;
	}
	
	void On_SimpleTap(Gesture g) {
		if(!g.pickObject)
			return;
		
		// Taps anywhere on this object or its children count.
		if(NGUITools.IsChild(this.transform, g.pickObject.transform)) {
			if(isLocked) {
				StoreIAPManager.Instance.ShowBuyPacksPrompt();
			} else {			
				if(TypedSingleton<SceneManager>.Instance && !transitionStarted) {
				// Set before switching so repeated taps can't start a second transition.
				transitionStarted = true;

				TypedSingleton<SceneManager>.Instance.currentlySelectedScene = nextScene;
					TypedSingleton<SceneManager>.Instance.DeactivateAll();
					TypedSingleton<SceneManager>.Instance.ActivateSceneAndCamera(nextScene);
				}
			}
		}
	}
}
