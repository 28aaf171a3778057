using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Switches from the panel this button sits under to nextPanel. The history is static, so every
/// switch button shares it and any back button returns to the panel left by the last forward
/// switch.
/// </summary>
public class NGUISwitchMenu : MonoBehaviour {

	/// <summary>
	/// Static, so it outlives the scene and any single button, and panels are added and removed by
	/// all instances.
	/// </summary>
	static public List<UIPanel> panelHistory = new List<UIPanel>();

	public bool clearHistory = false;
	public bool goBack = false;
	public bool leaveThisMenuActive = false;
	public UIPanel currentPanel;
	public UIPanel nextPanel;
	public float delay;
	public bool addThisMenuToHistory = true;
	public bool stopDialogue = true;
	public SpecialButtonType specialButtonType = SpecialButtonType.None;
		
	public enum SpecialButtonType{
		None,
		Home,
	};
	
	public virtual void OnClick ()
	{
		if(stopDialogue)
		{
			NGUITools.StopDialog();
		}
		
		ExecuteSwitchMenu();
	}

	void Start ()
	{
		
		// A Home button ignores the nextPanel set in the inspector: non-premium goes to
		// "!PlaysetsScreenPanel", premium to "!HomePanel".
		if(!SofiaHome.isPremium)
		{
			UIRoot parentRoot = NGUITools.FindInParents<UIRoot>(transform);
			
			if(specialButtonType == SpecialButtonType.Home)
			{
				Transform[] children = parentRoot.GetComponentsInChildren<Transform>(true);
				// Inactive children are included, so the target may be hidden. First() throws if
				// no object with that name exists under the root.
				GameObject nextPanelGameObject = children.Where(x => x.gameObject.name == "!PlaysetsScreenPanel").Select(x => x.gameObject).First();
				nextPanel = nextPanelGameObject.GetComponent<UIPanel>();
			}
		}
		else
		{
			UIRoot parentRoot = NGUITools.FindInParents<UIRoot>(transform);
			
			if(specialButtonType == SpecialButtonType.Home)
			{
				Transform[] children = parentRoot.GetComponentsInChildren<Transform>(true);
				GameObject nextPanelGameObject = children.Where(x => x.gameObject.name == "!HomePanel").Select(x => x.gameObject).First();
				nextPanel = nextPanelGameObject.GetComponent<UIPanel>();
			}
		}
	}
	
	
	//This function is useful for if you need to subclass this
	//for basically adding or altering funcitonality without
	//completely replacing it, because you need the old functionality
	//going forward, and don't want to rewrite it entirely
	public virtual void ExecuteSwitchMenu()
	{
		// A click on a button that is no longer active does nothing, because a coroutine cannot
		// start on an inactive object.
		if(!gameObject.activeInHierarchy)
			return;
			
		if (goBack) GoBack();
		else
		{
			//turn off the ui camera here and re-enable after the panel is completed switched
			//if there are tweens on the ui panel, this should be delayed until after they are finished
			UICamera cameraToReEnable = UICamera.FindCameraForLayer(gameObject.layer);
			// With the UI camera off, no further clicks are taken during the switch. GoForward
			// turns it back on as its last step.
			cameraToReEnable.enabled = false;
			Debug.Log(gameObject.name);
			StartCoroutine(GoForward(cameraToReEnable, delay));	
		}	
	}
	
	static public UIPanel FindPanelShownInPanelToolInParents (GameObject go)
	{
		if (go == null) return null;

		UIPanel panel = go.GetComponent<UIPanel>();
		
		if (panel == null)
		{
			// Stops at the first ancestor panel with showInPanelTool set, and returns null if
			// there is none.
			for (Transform t = go.transform.parent; t != null && panel == null; t = t.parent)
			{
				panel = t.gameObject.GetComponent<UIPanel>();
				//continue traversal up the tree until we reach the first panel that IS shown in
				//the panel tool
				if(panel && !panel.showInPanelTool)
					panel = null;
			}
		}
		return panel;
	}
	
	IEnumerator GoForward(UICamera cameraToReEnable, float delay)
	{
		
		Debug.Log("Switch menu forward");
		
		if(delay > 0)
			yield return new WaitForSeconds(delay);
		
		//if the next panel has a gameplay panel, and is not active, preload the scene to
		//premptively avoid any slowdowns with the next scene
		GameplayPanel[] gameplayPanels = nextPanel.GetComponentsInChildren<GameplayPanel>(true);
		foreach(GameplayPanel gp in gameplayPanels)
		{
			if(!gp.gameObject.activeInHierarchy)
			{
				gp.PreLoadScene();
			}
		}
		
		//wait until next scene is fully initialized
		while(Application.isLoadingLevel)
			yield return null;
		
		// The panel set in the inspector wins; otherwise the nearest panel shown in the panel tool
		// is used.
		UIPanel currentPanel = this.currentPanel == null ? FindPanelShownInPanelToolInParents(gameObject) : this.currentPanel;
		
		
		
		
		// Stores the panel being left, which is what GoBack later reactivates.
		if(addThisMenuToHistory)
			panelHistory.Add(currentPanel);
			
		// Runs after the add, so the panel just left is deactivated too, unless it is nextPanel,
		// and the history ends empty.
		if(clearHistory)
		{
			foreach(UIPanel historyPanel in panelHistory)
			{
				if(historyPanel!=nextPanel)
				{
					historyPanel.gameObject.SetActive(false);
					historyPanel.Refresh();
				}
			}
			panelHistory.Clear();
		}
		
		nextPanel.gameObject.SetActive(true);
		if(!leaveThisMenuActive)
		{
		    currentPanel.gameObject.SetActive(false);
		}
		
		currentPanel.Refresh();
		nextPanel.Refresh();
		
		cameraToReEnable.enabled = true;
		NGUISwitchMenuOverride.SetUICameraEnable(cameraToReEnable, true);
	}
	
	void GoBack()
	{
		UIPanel currentPanel = this.currentPanel == null ? FindPanelShownInPanelToolInParents(gameObject) : this.currentPanel;
		
		// An empty history makes lastIndex -1, and the indexer throws.
		int lastIndex = panelHistory.Count-1; //last element is the one we just added
		UIPanel lastPanel = panelHistory[lastIndex];
		
		
		
		// Popped before activation, so each back press steps one panel further back.
		panelHistory.RemoveAt(lastIndex);
		lastPanel.gameObject.SetActive(true);
		currentPanel.gameObject.SetActive(false);
		
		lastPanel.Refresh();
		currentPanel.Refresh();
	}
}
