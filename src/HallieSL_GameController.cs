/*
 * Drives the Hallie model's interactions on top of its generated base controller. Taps on a
 * collider, and the public phone, computer and clipboard methods, fire state machine triggers with
 * matching prop animations and dialog, but only while the DefaultSM reports "Idle". A tap starts a
 * coroutine that plays a two-clip dialog and sets a flag, so further taps are ignored until it
 * ends. The static voice-over method stops other voice-over states and layers a face clip over the
 * body animation.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;

[AddComponentMenu("Sage/Game/HallieSL_GameController")]
public class HallieSL_GameController : HallieSL_BaseController {
	
	public GameObject tapCollider;
	public AudioClip[] phoneClips;
	public AudioClip[] computerClips;
	public AudioClip[] clipboardClips;
	
	public Animation phoneAnimation;
	public Animation stoolAnimation;

	[System.Serializable]
	public class DialogPair{
		public AudioClip[] dialog; // always has 2 entries
	}
	public  DialogPair[] dialogPairs;
	/// <summary>
	/// Index into dialogPairs for the pair a tap plays; it starts at 0.
	/// </summary>
	int currentDialogPairIndex;
	/// <summary>
	/// Set for the whole run of PlayDialogPair, and checked by OnTap, so a second tap cannot start
	/// an overlapping dialog.
	/// </summary>
	bool playingDialogPair;

	public Transform faceRootBone;
	
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += OnTap;
	}

	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}

	protected virtual void OnTap(Gesture gesture)
	{			
		if( gesture.pickObject )
		{
			if( gesture.pickObject == tapCollider && Get_DefaultSM_CurrentState() == "Idle" && !playingDialogPair)
			{
				TriggerInteraction();
			}
		}
	}


	void TriggerInteraction()
	{
		StartCoroutine("PlayDialogPair");
	}

	/// <summary>
	/// Plays both clips back to back, waiting each clip's length, and points the Doc character's
	/// look target at the tap collider until both are done.
	/// </summary>
	IEnumerator PlayDialogPair()
	{
		playingDialogPair = true;
		// look at tap target
		DocSL_GameController.instance.GetDocAI().lookAtTarget = tapCollider.transform;

		NGUITools.PlayDialog( dialogPairs[currentDialogPairIndex].dialog[0] );
		yield return new WaitForSeconds( dialogPairs[currentDialogPairIndex].dialog[0].length );
		NGUITools.PlayDialog( dialogPairs[currentDialogPairIndex].dialog[1] );
		yield return new WaitForSeconds( dialogPairs[currentDialogPairIndex].dialog[1].length );

		DocSL_GameController.instance.GetDocAI().lookAtTarget = null;

		playingDialogPair = false;
	}


	public void PhoneInteraction()
	{
		if( Get_DefaultSM_CurrentState() == "Idle" )
		{
			// The int overload of Random.Range excludes its upper bound, so selection is 0, 1 or
			// 2; that one value picks the trigger, both prop animations and the phoneClips entry.
			int selection = UnityEngine.Random.Range(0,3);
			if (selection == 0)
			{
				Trigger_PhoneA();
				phoneAnimation.Play("PhoneA");
				stoolAnimation.Play ("PhoneA");
			}
			if (selection == 1)
			{
				Trigger_PhoneB();
				phoneAnimation.Play("PhoneB");
				stoolAnimation.Play ("PhoneB");
			}
			if (selection == 2)
			{
				Trigger_PhoneC();
				phoneAnimation.Play("PhoneC");
				stoolAnimation.Play ("PhoneC");
			}
			NGUITools.PlayDialog(phoneClips[selection]);
		}

	}

	/// <summary>
	/// Same pattern as PhoneInteraction, but only the stool animates.
	/// </summary>
	public void ComputerInteraction()
	{

		if( Get_DefaultSM_CurrentState() == "Idle" )
		{
			int selection = UnityEngine.Random.Range(0,3);
			if (selection == 0)
			{
				Trigger_CompA();
				stoolAnimation.Play ("CompA");
			}
			if (selection == 1)
			{
				Trigger_CompB();
				stoolAnimation.Play ("CompB");
			}
			if (selection == 2)
			{
				Trigger_CompC();
				stoolAnimation.Play ("CompC");
			}
			NGUITools.PlayDialog(computerClips[selection]);
		}

	}

	public void ClipboardInteraction()
	{
		if( Get_DefaultSM_CurrentState() == "Idle" )
		{
			Trigger_Clipboard();
			NGUITools.PlayDialogRandom(clipboardClips);
		}
	}

	#region VOICE_OVER_ANIMATIONS
	public static void PlayVoiceOverAnim(SageController controller, string name)
	{
		// Stops every state whose name starts with "dx_docpp_" on all active Sage controllers,
		// except one already called name.
		foreach (SageController activeController in NGUITools.FindActive<SageController>())
		{
			Animation anim = activeController.animationTarget;
			foreach (AnimationState animState in anim)
			{
				if (animState.name.StartsWith("dx_docpp_") && animState.name != name)
				{
					Debug.Log("Stopping animation: " + animState.name);
					anim.Stop(animState.name);
				}
			}
		}

		Debug.Log("Playing voice over anim for sample: "+name);

		HallieSL_GameController hallieController = controller as HallieSL_GameController;
		
		string animationAssetName = "Hallie@" + name;
		Transform headRootTransform = hallieController.faceRootBone;
		
		GameObject animationAsset = ColouringManager.GetAsset(animationAssetName) as GameObject;
		if (!animationAsset)
		{
			Debug.Log("Missing animation asset: " + animationAssetName + " could not be found.");
		}
		else
		{
			
			Transform[] bones = headRootTransform.GetComponentsInChildren<Transform>();
			// Keeps the transforms under faceRootBone except the root itself and any whose name
			// contains "ear"; these become the only bones the clip moves.
			bones = bones.Where(s => s != headRootTransform && !s.name.Contains("ear")).ToArray();
			
			
			AnimationClip animClip = animationAsset.GetComponent<Animation>().clip;
			
			// The clip is registered under name, which is the key the later lookups and Play use.
			controller.animationTarget.AddClip(animClip, name);
			AnimationState xAnimState = controller.animationTarget[name];
			// Set this anim state to be on layer 1, weight 1 and mix to head /neck transforms.
			xAnimState.layer = 1;
			xAnimState.blendMode = AnimationBlendMode.Blend;
			xAnimState.weight = 1.0f;
			xAnimState.enabled = false;
			xAnimState.wrapMode = WrapMode.Once;
			
			foreach( Transform bone in bones )
			{
				xAnimState.AddMixingTransform(bone);
			}
			
			Debug.Log(controller.animationTarget[name].name + " loaded from resource file " + name + ". Length check: " + controller.animationTarget[name].length);
			controller.animationTarget[name].enabled = true;
			// StopSameLayer stops the other animations on the same layer, and layer 1 keeps the base
			// body animation on layer 0 from being affected.
			controller.animationTarget.Play(name,PlayMode.StopSameLayer);
		}
	}
	#endregion
}
