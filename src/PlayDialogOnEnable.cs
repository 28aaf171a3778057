/*
 * Each enable starts a coroutine that waits while other dialogue plays, then plays a random clip.
 * A left mouse press, or waitForOtherDialog being off, ends the wait at once.
 */
using UnityEngine;
using System.Collections;

public class PlayDialogOnEnable : MonoBehaviour {
	
	public AudioClip[] clips;
	
	bool hadInput;
	
	public bool waitForOtherDialog = true;
	
	void OnEnable()
	{
		hadInput = false;
		StartCoroutine("PlayDialog");	
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			hadInput = true;
		}
	}
	
	IEnumerator PlayDialog()
	{
		while(NGUITools.isDialogPlaying() && waitForOtherDialog && !hadInput)
		{
			yield return null;
		}
		NGUITools.PlayDialogRandom(clips);
		hadInput = false;
	}
}
