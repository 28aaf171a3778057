/*
 * On click, records nextScene as the selected scene, calls DeactivateAll, then activates nextScene
 * with its camera.
 */
using UnityEngine;

public class MMCHSwitchSceneToGarden : MonoBehaviour {
	
	public SceneManager.SceneId nextScene;

	void OnClick()
	{
		TypedSingleton<SceneManager>.Instance.currentlySelectedScene = nextScene;
		TypedSingleton<SceneManager>.Instance.DeactivateAll();
		TypedSingleton<SceneManager>.Instance.ActivateSceneAndCamera(nextScene);
	}
}
