/*
 * Season button on the overlay: when unlocked it activates its season and opens the next menu,
 * otherwise it opens the locked menu, both by sending OnClick.
 */
using UnityEngine;

public class SelectSeasonButton : MonoBehaviour {
   
	public GameObject switchMenu;
	public GameObject switchMenuLocked;
	public bool isLocked = true;


	public MMCHUpdateManager.UpdateName season;

	void OnClick()
	{
		if(!isLocked){
			Debug.Log("Season selection = " + season);
			MMCHUpdateManager.instance.SetActiveUpdate(season);
			switchMenu.SendMessage("OnClick");
		}else{
			switchMenuLocked.SendMessage("OnClick");
		}


	}

}
