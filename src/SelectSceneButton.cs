/*
 * Scene-picker button that records the chosen scene in SceneManager. It then either opens the next
 * menu at once or, when seasonal purchases are set, shows a season overlay with each season button
 * locked or unlocked by purchase state. SetActiveScene lets a caller point the button at another
 * scene, showing the buy button instead of the sprite while locked. It listens to
 * StoreIAPManager.StoreClosed only while enabled, so the optional grid recentre runs after the
 * store closes.
 */
using UnityEngine;

public class SelectSceneButton : MonoBehaviour {

	public bool useUnlockProgression = true;
	public SceneManager.SceneId sceneId;
	public MMCHUpdateManager.UpdateName season;

	private UITexture myLockIcon;
	public GameObject buyButton;

	public StoreIAPManager.IAP[] halloweenIAPs;
	public StoreIAPManager.IAP[] winterIAPs;
	public GameObject halloweenButton;
	public GameObject winterButton;
	public GameObject switchMenu;
	public GameObject seasonsOverlay;

	public bool refreshGrid;
	public UICenterOnChild grid;

	// Setup the events we need to observe when the store closes
	void OnEnable() {
		StoreIAPManager.StoreClosed += HandleStoreClosed;
	}

	/// <summary>
	/// Removing the handler mirrors OnEnable; the event is reached through the type, so a disabled
	/// button would otherwise keep being called.
	/// </summary>
	void OnDisable() {
		StoreIAPManager.StoreClosed -= HandleStoreClosed;
	}

	void HandleStoreClosed() {
		if (refreshGrid) {
			Debug.Log("Refresh grid after leaving the store");
			grid.Recenter();
		}
	}
	
	public void SetSeasonIAPs(StoreIAPManager.IAP[] halloween, StoreIAPManager.IAP[] winter){
		halloweenIAPs = halloween;
		winterIAPs = winter;
	}

	/// <summary>
	/// The buy button shows exactly when the scene is locked and the button's own sprite hides in
	/// that case; this overload also gives the IAP to the buy button's LockedIAPButton.
	/// </summary>
	public void SetActiveScene(SceneManager.SceneId newScene, bool isLocked, StoreIAPManager.IAP iap)
	{
		sceneId = newScene;
		buyButton.SetActive( isLocked );
		buyButton.GetComponent<LockedIAPButton>().iap = iap;
		GetComponent<UISprite>().enabled = ( isLocked == false );
	}

	public void SetActiveScene(SceneManager.SceneId newScene, bool isLocked)
	{
		sceneId = newScene;
		buyButton.SetActive( isLocked );
		GetComponent<UISprite>().enabled = ( isLocked == false );
	}

	void Start()
	{
		if( useUnlockProgression == true ){
			// The lock icon is looked up under a child named Lock, and only when unlock
			// progression is used.
			myLockIcon = transform.Find("Lock").GetComponentInChildren<UITexture>();
		}

	}

	void OnClick()
	{

		// The AR scene only records the selection and returns, skipping the season handling and
		// the menu switch.
		if( sceneId == SceneManager.SceneId.AR )
		{
			SceneManager.Instance.currentlySelectedScene = sceneId;
			return;
		}
		
		// The halloween list alone picks the path: when it is empty there is no season choice, so
		// the fixed season is made active and the next menu is opened by sending it OnClick.
		if(halloweenIAPs.Length == 0){
			MMCHUpdateManager.instance.SetActiveUpdate(season);
			SceneManager.Instance.currentlySelectedScene = sceneId;
			switchMenu.SendMessage("OnClick");
			
		}else{
			SceneManager.Instance.currentlySelectedScene = sceneId;
			seasonsOverlay.SetActive(true);
			// A season counts as unlocked if any one of its IAPs is purchased; with an empty list
			// it stays locked.
			bool hallowLocked = true;
			foreach(StoreIAPManager.IAP _halloweenIAPs in halloweenIAPs){
				if(StoreIAPManager.Instance.isPurchased(_halloweenIAPs)){
					hallowLocked = false;
				}
			}
			bool winterLocked = true;
			foreach(StoreIAPManager.IAP _winterIAPs in winterIAPs){
				if(StoreIAPManager.Instance.isPurchased(_winterIAPs)){
					winterLocked = false;
				}
			}

			// SelectSeasonButton.OnClick reads this flag; the white or grey tint is only the
			// visual cue for it.
			halloweenButton.GetComponent<SelectSeasonButton>().isLocked = hallowLocked;
			if(!hallowLocked){
				halloweenButton.GetComponent<UISprite>().color = Color.white;
			}else{
				halloweenButton.GetComponent<UISprite>().color = Color.gray;
			}


			winterButton.GetComponent<SelectSeasonButton>().isLocked = winterLocked;
			if(!winterLocked){
				winterButton.GetComponent<UISprite>().color = Color.white;
			}else{
				winterButton.GetComponent<UISprite>().color = Color.gray;
			}
		}
	}

}
