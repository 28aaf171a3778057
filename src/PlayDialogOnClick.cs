/*
 * On an NGUI click, plays one random clip from clips as dialogue.
 */
using UnityEngine;

public class PlayDialogOnClick : MonoBehaviour {
	
	public AudioClip[] clips;
	
	void OnClick()
	{
		NGUITools.PlayDialogRandom(clips);
	}
}
