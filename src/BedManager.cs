using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the bed-bouncing activity: switching to the bed camera, getting on, bouncing and getting
/// off.
/// </summary>
public class BedManager : MonoBehaviour {
	
	public static BedManager Instance;

	public Collider bedCollider;
	public Transform sofiaLocator;
	public Camera bedCamera;
	
	public bool bedJumpingActive = false;
	/// <summary>
	/// Set while a sequence plays so taps in that time are ignored.
	/// </summary>
	bool transitionActive = false;

	float bounceTimer;

	public DollManager.DialogPairs[] dialogPairs;

	public AudioClip[] jumpingClips;
	public AudioClip getOnSFX;
	public AudioClip bounceSFX;
	public AudioClip getOffSFX;

	public Animation bedAnim;

	void Awake(){
		
		Instance = this;
		
	}

	public void TappedObject (PaintableObjectSofia tapped) {

		if (CloverController.Instance.isCloverHiding) {
			CloverController.Instance.PlayHidingPrompt();
			return;
		}
		
		if (DollManager.Instance.dollActivityActive) {
			
			return;
			
		}

		// Tapping the bed starts the activity; its collider is off once on the bed, so this can't
		// restart it.
		if (!transitionActive && tapped.pictureId == ColouringManager.PictureId.SofiaBRBed) {
			StartCoroutine("TransitionToBedJumping");
		}

		//on bed
		else if(bedJumpingActive && !transitionActive){
			// Taps on Sofia or Clover bounce; any other tap ends play time.
			if(tapped.pictureId == ColouringManager.PictureId.Sofia || tapped.pictureId == ColouringManager.PictureId.SofiaBRClover)
				StartCoroutine("JumpOnBedSequence");
			else {
				Debug.Log("Play time is over...");
				SofiaSL_GameController.Instance.StopBed();
				CloverController.Instance.GetOffBed();
				bedAnim.Play("GetOffBed");
				NGUITools.PlaySound(getOffSFX);
				bedCollider.enabled = true;
				// Left true here, so every tap is ignored until EndBedActivity clears it.
				transitionActive = true;
			}
		}

	}

	// When Sofia is on the Bouncing Bed
	IEnumerator JumpOnBedSequence () {
		
		transitionActive = true;
		
		NGUITools.PlaySound(bounceSFX);
		SofiaSL_GameController.Instance.PlayBounce();
		CloverController.Instance.PlayBounce();
		
		bedAnim.Play("Bouncing");

		NGUITools.PlayDialogRandom (jumpingClips);
		
		// Keeps taps blocked for 3 seconds so bounces don't overlap.
		yield return new WaitForSeconds (3f);


		transitionActive = false;

	}

	//used to exit bed activity venue as a closer 
	public void EndBedActivity () {

		transitionActive = false;
		bedJumpingActive = false;

		//shift back to main camera where event system is located
		EasyTouch.SetCamera(Camera.main, false, true);
		bedCamera.enabled = false;
	}

	//transition over to bed activity and have him get on the bed
	IEnumerator TransitionToBedJumping () {

		bedJumpingActive = true;

		Debug.Log("Getting ready to jump on bed");

		transitionActive = true;
		
		yield return new WaitForSeconds (2f);

		//shift over to bed camera
		EasyTouch.SetCamera(bedCamera, false, true);
		bedCamera.enabled = true;


		SofiaSL_GameController.Instance.PlayBed(sofiaLocator);
		//clover getting on bed animation
		CloverController.Instance.GetOnBed();
		//Choppy get on bed animation
		bedAnim.Play("GetOnBed");

		NGUITools.PlaySound(getOnSFX);
		
		// dialogPairs must not be empty, and each pair needs at least two clips.
		int randomDialog = Random.Range(0, dialogPairs.Length);
		
		NGUITools.PlayDialog(dialogPairs[randomDialog].dialog[0]);
		
		// The second line waits for the first clip's length so they don't overlap.
		yield return new WaitForSeconds(dialogPairs[randomDialog].dialog[0].length);
		
		NGUITools.PlayDialog(dialogPairs[randomDialog].dialog[1]);
		
		transitionActive = false;

		
		// Turned back on when getting off the bed.
		bedCollider.enabled = false;
	
	}
}
