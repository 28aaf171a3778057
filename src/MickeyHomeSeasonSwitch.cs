/*
 * Lets the player cycle the home screen through three seasons, and passes the chosen season to
 * every active SelectSceneButton. On enable it starts from the update that MMCHUpdateManager
 * reports as active.
 */
using UnityEngine;
public class MickeyHomeSeasonSwitch : MonoBehaviour {
	public int direction = 0;
	public UITexture background;
	
	/// <summary>
	/// Static, so every switch button shares one season index.
	/// </summary>
	public static int currentUpdateIndex = 0;
	
	
	MMCHUpdateManager.UpdateName[] updates = new MMCHUpdateManager.UpdateName[3]{
		MMCHUpdateManager.UpdateName.None,
		MMCHUpdateManager.UpdateName.Halloween,
		MMCHUpdateManager.UpdateName.Winter
	};
	
	string[] backgroundPaths = new string[3]{
		"MMCH Paint and Play Home",
		"MMCH Paint and Play Home_Halloween",
		"MMCH Paint and Play Home_Winter"
	};
	
	void OnClick()
	{
		// Wraps within 0 to 2. For example, with direction -1, 0 becomes -1 and then 2.
		currentUpdateIndex += direction;
		if(currentUpdateIndex > 2)
		{
			currentUpdateIndex = 0;
		}
		if(currentUpdateIndex < 0)
		{
			currentUpdateIndex = 2;
		}
		ChangeSeason();
	}
	
	void OnEnable()
	{
		// The enum's numeric value is used directly as the index into BackgroundTextures and
		// updates.
		currentUpdateIndex = (int)NGUITools.FindActive<MMCHUpdateManager>()[0].currentActiveUpdate;
		ChangeSeason();
	}
	void ChangeSeason()
	{
		background.mainTexture = background.GetComponent<MMCHHomeBackgrounds>().BackgroundTextures[currentUpdateIndex];
		foreach(SelectSceneButton b in NGUITools.FindActive<SelectSceneButton>())
		{
			b.season = updates[currentUpdateIndex];
		}
	}
}
