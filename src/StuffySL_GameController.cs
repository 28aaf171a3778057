/*
 * Drives the Stuffy model's tap interaction. A tap on the collider while the DefaultSM is "Idle"
 * and no dialog pair is playing advances a three-step cycle: dialog pair, then Brave trigger, then
 * couch jump with prop animations. Dialog pairs are picked at random, and they block further taps
 * until both clips finish. The static voice-over method layers a face clip from the "Stuffy@"
 * asset over the body animation, in the same way as the Hallie controller.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

[AddComponentMenu("Sage/Game/StuffySL_GameController")]
public class StuffySL_GameController : StuffySL_BaseController {
	
	public GameObject tapCollider;
	public AudioClip[] dialogClips;
	public AudioClip couchRunClip;
	public Animation couchAnimation;
	public Animation ottomansAnimation;


	/// <summary>
	/// Cycle position, starting at 0; it is incremented before branching, so successive taps run
	/// steps 1, 2, 0, 1 and so on.
	/// </summary>
	private int interactionType;


	public HallieSL_GameController.DialogPair[] dialogPairs;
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

		// Starting from 0, the first tap gives 1 (dialog pair), the second gives 2 (Brave plus a
		// random dialogClips entry), and the third gives 0 (couch run sound, CouchJump trigger,
		// and the couch and ottoman animations).
		interactionType = (interactionType+1) % 3;

		if (interactionType == 2)
		{	
			Trigger_Brave();
			NGUITools.PlayDialogRandom(dialogClips);
		}

		if (interactionType == 0)
		{
			NGUITools.PlaySound(couchRunClip);
			Trigger_CouchJump();
			couchAnimation.Play("CouchRun");
			ottomansAnimation.Play("CouchRun");
			NGUITools.PlayDialogRandom(dialogClips);
		}

		if (interactionType == 1)
		{
			StartCoroutine("PlayDialogPair");
		}
	}

	IEnumerator PlayDialogPair()
	{
		playingDialogPair = true;
		// look at tap target
		DocSL_GameController.instance.GetDocAI().lookAtTarget = tapCollider.transform;

		// Random.Range with ints excludes the maximum, so with four pairs the index is 0 to 3,
		// chosen fresh on each run.
		int dialogPairInt = UnityEngine.Random.Range(0,dialogPairs.Length);
		NGUITools.PlayDialog( dialogPairs[dialogPairInt].dialog[0] );
		yield return new WaitForSeconds( dialogPairs[dialogPairInt].dialog[0].length );
		NGUITools.PlayDialog( dialogPairs[dialogPairInt].dialog[1] );
		yield return new WaitForSeconds( dialogPairs[dialogPairInt].dialog[1].length );

		DocSL_GameController.instance.GetDocAI().lookAtTarget = null;

		playingDialogPair = false;
	}

	#region VOICE_OVER_ANIMATIONS
	public static void PlayVoiceOverAnim(SageController controller, string name)
	{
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

		StuffySL_GameController stuffyController = controller as StuffySL_GameController;
		
		string animationAssetName = "Stuffy@" + name;
		Transform headRootTransform = stuffyController.faceRootBone;
		
		GameObject animationAsset = ColouringManager.GetAsset(animationAssetName) as GameObject;
		if (!animationAsset)
		{
			Debug.Log("Missing animation asset: " + animationAssetName + " could not be found.");
		}
		else
		{
			
			Transform[] bones = headRootTransform.GetComponentsInChildren<Transform>();
			// Drops the face root itself and any transform whose name contains "ear", so only the
			// remaining head bones take the voice-over clip.
			bones = bones.Where(s => s != headRootTransform && !s.name.Contains("ear")).ToArray();
			
			
			AnimationClip animClip = animationAsset.GetComponent<Animation>().clip;
			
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
			controller.animationTarget.Play(name,PlayMode.StopSameLayer);
		}
	}
	#endregion
}
