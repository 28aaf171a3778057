/*
 * Runs Marvin's game logic on top of the base controller. Start restores from PlayerPrefs whether
 * Marvin is fixed, treating a stored fix as lapsed after 24 whole hours, and otherwise whether he
 * was talked to. Taps on marvinCollider start the DiagnoseMarvin dialog while he is unfixed, or
 * fire the tap trigger once he is fixed. FixMarvin stores the flag and a timestamp, then runs
 * FixMarvinSequence, which moves Doc to the fix locator and forces both controllers into the
 * FixMarvin state.
 */
using System.Collections;
using UnityEngine;
using System;

[AddComponentMenu("Sage/Game/MarvinSL_GameController")]
public class MarvinSL_GameController : MarvinSL_BaseController 
{
	/// <summary>
	/// Set in Awake; OnDestroy clears it only when it still points here, so a newer instance's
	/// registration survives.
	/// </summary>
	public static MarvinSL_GameController instance;
	
	private bool isMarvinFixed = false;
	private bool talkedToMarvin = false;
	
	public Collider marvinCollider;
	public AudioClip[] hurtClips;
	public AudioClip[] fixedClips;
	
	public AudioClip celebrateClip;
	public AudioClip idleAClip;
	public AudioClip idleBClip;
	public AudioClip tapClip;

	public GameObject waterMesh;
	
	/// <summary>
	/// Blocks a second diagnosis while one runs; only the not-found branch of DiagnoseMarvin clears
	/// it.
	/// </summary>
	private bool dialogSequenceActive = false;
	/// <summary>
	/// Set when the diagnosis itself triggers the fix, so FixMarvinSequence skips the first fixed
	/// clip.
	/// </summary>
	private bool alreadyFoundSqueaker = false;

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
		base.OnDestroy();
	}

	void Awake ()
	{
		base.Awake();
		instance = this;
	}

	void Start () 
	{
		base.Start();
		
		// GetInt yields 0 for a missing key, so a first launch counts as unfixed.
		if(PlayerPrefs.GetInt("isMarvinFixed") == 0)
		{
			isMarvinFixed = false;
			if(PlayerPrefs.GetInt("TalkedToMarvin") == 1)
			{
				talkedToMarvin = true;
			}
		}
		else
		{
			string lastFixedTimeString = PlayerPrefs.GetString("MarvinFixedTime");
			// Whole hours, counted down, so the fix lasts a full 24 hours.
			int hoursSinceLastFixed = (int)(DateTime.Now.Subtract(DateTime.Parse(lastFixedTimeString)).TotalHours);
			Debug.Log(hoursSinceLastFixed + " Hours Since we fixed Marvin");
			// On expiry the stored key stays 1, so every later Start repeats this check against
			// the same timestamp; 23.9 hours truncates to 23 and still counts as fixed.
			if(hoursSinceLastFixed >= 24)
			{
				isMarvinFixed = false;
			}
			else
			{
				isMarvinFixed = true;
				Invoke("MarvinCelebrate", 1.0f);
			}
		}
	}

	#region easytouch

	/// <summary>
	/// Paired with OnDisable so taps reach OnTap only while this component is enabled.
	/// </summary>
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += OnTap;
	}

	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}

	#endregion

	void SetTalkedToMarvin()
	{
		PlayerPrefs.SetInt("TalkedToMarvin", 1);
		talkedToMarvin = true;
	}

	void MarvinCelebrate()
	{
		this.Trigger_CelebrateTrig();
	}

	public bool GetTalkedToMarvin()
	{
		return talkedToMarvin;
	}

	public bool GetIsMarvinFixed()
	{
		return isMarvinFixed;
	}
	/// <summary>
	/// Does not check isMarvinFixed first, so a second call rewrites the timestamp and runs the
	/// sequence again.
	/// </summary>
	public void FixMarvin()
	{
		PlayerPrefs.SetInt("isMarvinFixed", 1);
		// Stored in the round-trip form, read back the same under any culture in Start.
		string dateString = DateTime.Now.ToString("o");
		PlayerPrefs.SetString("MarvinFixedTime", dateString);
		isMarvinFixed = true;
		StartCoroutine("FixMarvinSequence");
	}

	protected virtual void OnTap( Gesture gesture )
	{
		// Returning on a null pick first means marvinCollider is compared only against a real
		// object.
		if (!gesture.pickObject) return;
		
		if (gesture.pickObject != marvinCollider.gameObject) return;
		
		if (!isMarvinFixed)
		{
			if(!dialogSequenceActive)
            {
				this.Trigger_TapHurtTrig();
				StartCoroutine (DiagnoseMarvin());
				dialogSequenceActive = true;
			}
			
		}
		else
		{
			this.Trigger_TapTrig();
		}
	}

	/// <summary>
	/// Reads hurtClips[0] through [2], so the array needs at least three clips; whether the
	/// squeaker was found is checked only after the first two clips end.
	/// </summary>
	IEnumerator DiagnoseMarvin()
	{
		NGUITools.PlaySound(hurtClips[0]);
		yield return new WaitForSeconds(3f);
		NGUITools.PlayDialog(hurtClips[1]);
		yield return new WaitForSeconds(hurtClips[1].length);
		if (!MarvinSqueaker.instance.GetIsFound())
		{
			NGUITools.PlayDialog(hurtClips[2]);
			yield return new WaitForSeconds(hurtClips[2].length);
			this.dialogSequenceActive = false;
		}
		// Found: Marvin is fixed here, unless the squeaker, tapped during this diagnosis, fixed him
		// already.
		else if (!isMarvinFixed)
		{
			this.alreadyFoundSqueaker = true;
			this.FixMarvin();
		}
		// Reached on every path through the branch above.
		this.SetTalkedToMarvin();
	}

	/// <summary>
	/// Uses fixedClips[0] through [3]; the zero transition time switches Marvin and Doc to
	/// FixMarvin at once.
	/// </summary>
	IEnumerator FixMarvinSequence()
	{
		Analytics.DMOAnalyticsGameAction("exam room", "tap_squeaker", string.Empty, string.Empty);
		
		if (!alreadyFoundSqueaker)
		{
			NGUITools.PlayDialog(fixedClips[0]);
			yield return new WaitForSeconds(fixedClips[0].length);
		}
		
		//Doc Walk To Marvin, Start Fixing Marvin
		DocSL_GameController.instance.movementTarget.transform.position = DocSL_GameController.instance.fixMarvinLocator.position;
        NGUITools.PlaySound(fixedClips[3]);
		this.Force_DefaultSM_FixMarvinState(0.0f);
		DocSL_GameController.instance.Force_DefaultSM_FixMarvinState(0.0f);

		MarvinSqueaker.instance.FoundSqueaker();
		
		NGUITools.PlayDialog(fixedClips[1]);
		yield return new WaitForSeconds(fixedClips[1].length);
		
		NGUITools.PlayDialog(fixedClips[2]);
		yield return new WaitForSeconds(fixedClips[2].length);
	}
	
	#region Celebrate State Delegates
	/// <summary>
	/// The sound plays only when the tapped object is the tool bench or the soap dispenser; the
	/// water animation plays regardless.
	/// </summary>
	protected override void On_DefaultSM_CelebrateState_Entered()
	{
		if(ExamRoomCamera.instance.CurrentTappedObject != null)
		{
			if(ExamRoomCamera.instance.CurrentTappedObject.pictureId == ColouringManager.PictureId.DocToolBench || ExamRoomCamera.instance.CurrentTappedObject.pictureId == ColouringManager.PictureId.DocSoapDispenser){
				NGUITools.PlaySound(celebrateClip);
			}
		}
		waterMesh.GetComponent<Animation>().Play("Celebrate_an");
	}
	#endregion
	#region Idle State Delegates
	protected override void On_DefaultSM_IdleState_Entered()
	{
		waterMesh.GetComponent<Animation>().Play("IdleA");
	}
	#endregion
	#region Tap State Delegates
	protected override void On_DefaultSM_TapState_Entered()
	{
		waterMesh.GetComponent<Animation>().Play("TapA_an");
		NGUITools.PlaySound(tapClip);
	}
	#endregion
	
	#region Custom Idle sounds
	
	/// <summary>
	/// Same picture check as the celebrate sound.
	/// </summary>
	public void PlayIdleASFX()
	{
		if(ExamRoomCamera.instance.CurrentTappedObject != null)
		{
			if(ExamRoomCamera.instance.CurrentTappedObject.pictureId == ColouringManager.PictureId.DocToolBench || ExamRoomCamera.instance.CurrentTappedObject.pictureId == ColouringManager.PictureId.DocSoapDispenser){
				NGUITools.PlaySound(idleAClip);
			}
		}
	}
	
	public void PlayIdleBSFX()
	{
		if(ExamRoomCamera.instance.CurrentTappedObject != null)
		{
			if(ExamRoomCamera.instance.CurrentTappedObject.pictureId == ColouringManager.PictureId.DocToolBench || ExamRoomCamera.instance.CurrentTappedObject.pictureId == ColouringManager.PictureId.DocSoapDispenser){
				NGUITools.PlaySound(idleBClip);
			}
		}
	}
	
	#endregion
	
}
