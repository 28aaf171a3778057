/*
 * On enable, shows the background whose index equals the current active update value.
 */
using UnityEngine;

public class ChangeTextureForHalloween : MonoBehaviour {

	public Texture2D[] backgrounds;

	public UITexture target;

	void OnEnable () {
		int updateIndex = (int)MMCHUpdateManager.instance.currentActiveUpdate;		 
		target.mainTexture = backgrounds[updateIndex];

	}

	
}
