/*
 * Tracks whether the hurt character has been fixed and whether the player has already talked to
 * it, keeps both in PlayerPrefs, and turns taps on its two colliders into dialog and animation
 * triggers. Start restores the saved state. A fix lapses after 24 whole hours, and while it holds,
 * the fixed collider is enabled instead of the hurt one. The first tap on the unfixed character
 * moves the doctor's target and runs the DiagnoseLambie coroutine, and later taps play random
 * lines. Once fixed, taps in the Idle state alternate between a twirl and a cuddle.
 * dialogSequenceActive blocks overlapping sequences until the coroutine ends or the cuddle state
 * exits.
 */
using UnityEngine;
using System.Collections;
using System;

using Object = UnityEngine.Object;

[AddComponentMenu("Sage/Game/LambieSL_GameController")] 
public class LambieSL_GameController : LambieSL_BaseController
{

	/// <summary>
	/// Enabled while the character is unfixed. A tap on either collider counts as a tap on the
	/// character. OnEnable, Start and FixLambie decide which of the two is enabled.
	/// </summary>
	public UnityEngine.Collider lambieHurtCollider;
	public UnityEngine.Collider lambieFixedCollider;

	/// <summary>
	/// Mirrors the "TalkedToLambie" pref. Once it is true, a tap no longer replays the full hurt
	/// dialog.
	/// </summary>
	private bool talkedToLambie = false;
	private bool isLambieFixed = false;

	public AudioClip[] hurtClips;
	public AudioClip[] ballerinaClips;
	public AudioClip[] cuddleClips;
	public AudioClip[] fixedClips;
	public AudioClip[] hurtTapClips;

	public AudioClip twirlSFXClip;
	public AudioClip celebrateClip;
	
	public Transform docTargetPosition;
	public Transform docMovementTarget;

	public static LambieSL_GameController instance;
	public Transform faceRootBone;
	#region Standard Overrides

	new void OnDestroy()
	{
		// Clears the static reference only if it still points here, so destroying an older object
		// doesn't wipe out one that set itself in a later Awake.
		if(instance == this)
		{
			instance = null;
		}
		
		base.OnDestroy();
	}

	void Awake()
	{
		instance = this;
		base.Awake();
	}

	#endregion

	void Start()
	{
		base.Start();

		// The talked flag is only restored on this branch. When a fix is saved, it keeps its
		// default of false.
		if (PlayerPrefs.GetInt("isLambieFixed", 0) == 0)
		{
			isLambieFixed = false;
			if(PlayerPrefs.GetInt("TalkedToLambie",0) == 1)
			{
				talkedToLambie = true;
			}
		}
		else
		{
			// The fix time is stored in the round-trip form, which DateTime.Parse reads the same under
			// any culture; one stored by an older version in the device's culture reads as before.
			string dateString = PlayerPrefs.GetString("LambieFixedTime");
			// Whole hours, counted down, so the fix lasts a full 24 hours.
			int numHours = (int)(System.DateTime.Now.Subtract(System.DateTime.Parse(dateString)).TotalHours);
			Debug.Log(numHours + " Hours Since we fixed Lambie");
			// A fix saved 23.9 hours ago truncates to 23, so it still holds. At 24.0 hours it
			// lapses and the hurt state is used, although the saved pref keeps its value of 1.
			if(numHours >= 24)
			{
				isLambieFixed = false;
			}
			else
			{
				isLambieFixed = true;
				lambieHurtCollider.enabled = false;
                lambieFixedCollider.enabled = true;
				Trigger_LambieFixed();
			}
		}
	}

    /// <summary>
    /// Unity calls OnEnable before Start, so on the first enable isLambieFixed is still false and
    /// the hurt collider is switched on. Start then swaps the colliders if a saved fix is still
    /// current.
    /// </summary>
    void OnEnable()
	{
        if (isLambieFixed)
        {
            lambieFixedCollider.enabled = true;
            lambieHurtCollider.enabled = false;
        }
        else
        {
   			lambieFixedCollider.enabled = false;
            lambieHurtCollider.enabled = true;
        }
		
        // Subscribed here and removed in OnDisable, so a disabled controller receives no taps.
        EasyTouch.On_SimpleTap += OnTap;
    }
 
    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= OnTap;
   	}

	public void FixLambie(){
		Trigger_LambieFixed();
		PlayerPrefs.SetInt("isLambieFixed", 1);
		// The "o" round-trip format is what Start parses to measure the 24-hour expiry.
		string currentDate = System.DateTime.Now.ToString("o");
		PlayerPrefs.SetString("LambieFixedTime", currentDate);
		isLambieFixed = true;
        lambieHurtCollider.enabled = false;
        lambieFixedCollider.enabled = true;
	}

	public void PlayFixedDialog()
	{
		NGUITools.PlayDialogRandom(fixedClips);
	}

	public bool getIsLambieFixed()
	{
		return isLambieFixed;
	}

	public bool GetTalkedToLambie()
	{
		return talkedToLambie;
	}

	private void SetTalkedToLambie()
	{
		PlayerPrefs.SetInt("TalkedToLambie", 1);
		talkedToLambie = true;
	}

	private bool dialogSequenceActive = false;
	/// <summary>
	/// Continues the line that OnTap started with hurtClips[0], then plays hurtClips[1] and [2],
	/// waiting out each clip's length. The array needs at least three clips. The doctor is turned
	/// back to face the camera, and the sequence flag is cleared only at the very end.
	/// </summary>
	private IEnumerator DiagnoseLambie()
	{
		yield return new WaitForSeconds(hurtClips[0].length);
		DocSL_GameController.instance.Trigger_Trig_talk();
		NGUITools.PlayDialog(hurtClips[1]);
		yield return new WaitForSeconds(hurtClips[1].length);
		NGUITools.PlayDialog(hurtClips[2]);
		DocSL_GameController.instance.GetDocAI().alwaysFaceCameraWhenIdle = true;
		DocSL_GameController.instance.GetDocAI().alwaysFaceLambieWhenIdle = false;
		yield return new WaitForSeconds(hurtClips[2].length);
		dialogSequenceActive = false;
	}

	/// <summary>
	/// Fixed-state taps alternate between a twirl and a cuddle, starting with the twirl.
	/// </summary>
	private bool isBallerina = true;
	private Vector3 realStartPosition = default(Vector3);

	/// <summary>
	/// Does the same target move as the first step of the first-tap sequence in OnTap.
	/// </summary>
	public void MoveDocToLambie()
	{
	 	docMovementTarget.transform.position = docTargetPosition.transform.position;
	}

	protected virtual void OnTap( Gesture gesture )
	{
		// A tap that hits no object has a null pickObject and is ignored.
		if (!gesture.pickObject) return;
		
		if(gesture.pickObject == lambieHurtCollider.gameObject || gesture.pickObject == lambieFixedCollider.gameObject)
		{
			if(!isLambieFixed)
			{

				//LIVWIRE-925 - added check for !dialogSequenceActive so if a user does a fast double tap on Lambie, the script doesn't break and lets them go through all the dialog again.  These next checks should ensure they will always go through all Lambie and Doc's dialog the first time
				if(!dialogSequenceActive && !talkedToLambie)
				{
					// The first unfixed tap moves the doctor's target, plays the opening hurt
					// line, triggers the hurt animation and starts DiagnoseLambie. The flag is set
					// so that fast repeat taps do nothing until the coroutine clears it.
					docMovementTarget.transform.position = docTargetPosition.transform.position;
					NGUITools.PlayDialog(hurtClips[0]);
					Trigger_Trig_hurt();
					StartCoroutine(DiagnoseLambie());
					DocSL_GameController.instance.GetDocAI().alwaysFaceCameraWhenIdle = false;
					DocSL_GameController.instance.GetDocAI().alwaysFaceLambieWhenIdle = true;
					dialogSequenceActive = true;
					// Saved right away, so a restart in the middle of the sequence doesn't replay
					// the full dialog.
					SetTalkedToLambie();
				}
				else if(!dialogSequenceActive)
				{
					//if they've already been through all the dialog, just play a random tap dialog on Lambie
					NGUITools.PlayDialogRandom(hurtTapClips);
				}
			}
			else if ( GetStateMachineCurrentState( "Default" ) == "Idle" )
			{
				// A twirl can start even while a sequence is active, but a cuddle can't.
				// isBallerina resets to true whenever the cuddle lines play, even if the doctor is
				// on the stool and no cuddle interaction starts.
				if (isBallerina)
				{
					NGUITools.PlayDialogRandom(ballerinaClips);
					Trigger_Trig_twirl();
					isBallerina = false;
				}
				else if(!dialogSequenceActive)
				{
					NGUITools.PlayDialogRandom(cuddleClips);
					isBallerina = true;
					if(!DocSL_GameController.instance.GetIsOnStool())
					{
						DocSL_GameController.instance.StartCuddleInteraction();
						// Cleared by On_DefaultSM_CuddleState_Exited.
						dialogSequenceActive = true;
					}
				}
			}
		}
	}

	#region StateMachine Callbacks
	
	protected override void On_DefaultSM_CuddleState_Exited()
	{
		Debug.Log("finished cuddling");
		dialogSequenceActive = false;
	}

    protected override void On_DefaultSM_FixLambieState_Entered()
	{
	}

	protected override void On_DefaultSM_TwirlState_Entered()
	{
		// The twirl sound plays only when the exam camera has no tapped object.
		if (!ExamRoomCamera.instance.CurrentTappedObject)
		{
			NGUITools.PlaySound(twirlSFXClip);
		}
	}

	protected override void On_DefaultSM_CelebrateState_Entered()
	{
		if (!ExamRoomCamera.instance.CurrentTappedObject)
		{
			NGUITools.PlaySound(celebrateClip);
		}
	}

	protected override void On_DefaultSM_FixLambieState_Exited()
	{
		// Leaving the fix state forces Celebrate, and entering Celebrate plays celebrateClip.
		Force_DefaultSM_CelebrateState(0);
	}
    #endregion
}
