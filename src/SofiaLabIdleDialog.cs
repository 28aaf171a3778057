using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a random intro pair on enable, then a random idle line whenever the idle timer runs out
/// while nothing is speaking.
/// </summary>
public class SofiaLabIdleDialog : MonoBehaviour {

	
	float nagTimer;
	public float nagTimerLimit = 10f;
	
	public AudioClip[] idleDialog;
	
	// cedric's versions
	public AudioClip[] idleDialogCedric;
	
	public DollManager.DialogPairs[] dialogPairs;
	
	public GameObject cedric;
	
	void OnEnable() {
		// Needs at least one pair, and each pair needs two clips.
		int randomPair = Random.Range(0, dialogPairs.Length);	
		this.StartCoroutine("IntroDialog", randomPair);
	}
	
	IEnumerator IntroDialog(int pairIndex) {
			// play dialog
			NGUITools.PlayDialog( dialogPairs[pairIndex].dialog[0]);
			yield return new WaitForSeconds(dialogPairs[pairIndex].dialog[0].length);

			NGUITools.PlayDialog( dialogPairs[pairIndex].dialog[1] );
	}
	
	// Update is called once per frame
	void Update () {
		
		// don't be so nagging!
		// keep track of how long has gone by
		nagTimer += Time.deltaTime;
		
		if(nagTimer > nagTimerLimit )
		{			
			if(NGUITools.isDialogPlaying() == false)
			{
				PlayIdleDialog();
			}
			
			// Reset even when dialog was playing, so a skipped nag waits a full interval.
			nagTimer = 0f;
		}
	}
	
	
	void PlayIdleDialog()
	{
		if(!cedric.activeSelf) {
			NGUITools.PlayDialogRandom(idleDialog);
		} else { // combine all of the dialog
			// While Cedric is active, his lines are added to the pool alongside the shared ones.
			var combinedDialog = new System.Collections.Generic.List<AudioClip>();
			
			foreach(AudioClip clip in idleDialog) {
				combinedDialog.Add(clip);
			}
			
			foreach(AudioClip clip in idleDialogCedric) {
				combinedDialog.Add(clip);
			}
			
			NGUITools.PlayDialogRandom(combinedDialog.ToArray());
		}
	}
}
