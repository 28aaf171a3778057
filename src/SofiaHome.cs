using UnityEngine;														   
using System.Collections;

/// <summary>
/// Plays intro lines on the first visit, then a random idle line every 6 seconds for as long as the
/// object is alive.
/// </summary>
public class SofiaHome : MonoBehaviour {

	// store as a static so we can maintain this variable across the application, since it's only here we are tracking it now
	public static bool isPremium;

	public AudioClip[] introDialog;
	public AudioClip[] idleDialog;

	public static bool isInit = true;

	void OnEnable() {
		// for now, this doesn't exist anywhere, so we track it here
		isPremium = true;
	}

	void OnDisable() {
		// Cleared on the first disable, so later enables skip the intro.
		isInit = false;
	}
	
	// Use this for initialization
	IEnumerator Start () {
		
		// Waits one frame before the first dialog.
		yield return null;
					
		// say the hello dialog if this is the first time playing this book
		if(isInit){

			for(int i=0; i<introDialog.Length; i++){ 
				NGUITools.PlayDialog(introDialog[i]);
				yield return new WaitForSeconds(introDialog[i].length);
			} 
		}	
		
		while(true) {
			yield return new WaitForSeconds(6f);
			NGUITools.PlayDialogRandom(idleDialog);
		}
		
	}
}
