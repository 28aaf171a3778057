/*
 * Enabling the panel shows SceneManager's currently selected scene in AR; disabling it calls
 * DeactivateAll.
 */
using UnityEngine;

public class ARPanel : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

	private void OnEnable()
	{
		Debug.Log ("ARPanel.Enable");
		SceneManager.Instance.ActivateSceneForAR(SceneManager.Instance.currentlySelectedScene);
	}

	private void OnDisable()
	{
		SceneManager.Instance.DeactivateAll();
	}
}
