/*
 * Opens the quit overlay on Escape (the Android back key), but only when no active UIKeyBinding
 * exists to take the key.
 */
using UnityEngine;

public class ShowQuitOverlay : MonoBehaviour
{
	public GameObject quitOverlay;


	#region UnityMessages
	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) &&
		    NGUITools.FindActive<UIKeyBinding>().Length == 0 )
		{
			quitOverlay.SetActive(true);
		}
	}
	#endregion

}
