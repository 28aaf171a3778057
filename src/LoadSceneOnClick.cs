/*
 * On an NGUI click, starts a coroutine that can first unload unused assets, then clears the menu
 * panel history and loads the named scene.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneOnClick : MonoBehaviour 
{
	public string sceneName;
	public bool cleanupassets;
	
	void OnClick()
	{
		StartCoroutine(DoLoadSceneOnClick());
	}
	
	private IEnumerator DoLoadSceneOnClick()
	{
		if(cleanupassets)
		{
			Debug.Log("Cleaning up assets");
			//take this out if loading times are too long.
			yield return Resources.UnloadUnusedAssets();
			Debug.Log("Cleaned up assets");
		}
		NGUISwitchMenu.panelHistory.Clear();
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}
}
