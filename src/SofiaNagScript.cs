/*
 * Plays a random Sofia intro clip on enable when the newly painted picture is Sofia. Afterwards it
 * plays a random idle clip every 30 seconds, but only if no dialog is playing and no hiding,
 * bed-jumping or doll activity is under way.
 */
using UnityEngine;

public class SofiaNagScript : MonoBehaviour {

	public AudioClip[] sofiaIntroClips;			
	public AudioClip[] idleClips;	
		
	public FingerPainting fingerpainting;
	float idleTimer;
	float idleTimerLimit = 30f;

	void OnEnable() {
		// GetNewlyPainted clears the new-painting flag, which SofiaCamera.Start reads after this.
		bool isNewPainting = fingerpainting.GetIsNewPainting();
		if( fingerpainting.GetNewlyPainted() == ColouringManager.PictureId.Sofia ) {
			NGUITools.PlayDialogRandom(sofiaIntroClips);
		}
		// SetIsNewlyPainted is called only if the flag was set before the GetNewlyPainted call.
		if( isNewPainting )
			fingerpainting.SetIsNewlyPainted();
	}

	void Update() {
		idleTimer += Time.deltaTime;
		if(idleTimer > idleTimerLimit)
		{					
			if(NGUITools.isDialogPlaying() == false && CloverController.Instance.isCloverHiding == false && BedManager.Instance && BedManager.Instance.bedJumpingActive == false && DollManager.Instance.dollActivityActive == false)
				NGUITools.PlayDialogRandom(idleClips);
			
			
			// The timer is reset even when the clip is skipped, so the next try comes a full 30
			// seconds later instead of every frame.
			idleTimer = 0f;
		}
	}
}
