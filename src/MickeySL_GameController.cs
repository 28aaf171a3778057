/*
 * Drives a clubhouse character from taps, triggers and state-machine callbacks. Taps on certain
 * named colliders toggle props or play sounds directly. Other taps look up an environment
 * interaction, which either plays its effects in place or sends the pathfinding agent to walk into
 * that interaction's trigger. Entering an enabled trigger fires a named state-machine trigger,
 * poses the character at the trigger and then disables it. The enter and exit callbacks switch
 * aiPath.canMove, so walking pauses during triggered animations and resumes on Idle or Walk.
 * Voice-over face clips are laid on layer 1 and masked to face bones so they play over the body
 * animation.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Sage/Game/MickeySL_GameController")]
public class MickeySL_GameController : MickeySL_BaseController
{
	/// <summary>
	/// The name checks are separate ifs rather than else-ifs, so a locked collider still falls
	/// through to the interaction lookup below. Prop toggles run even while a blocking animation
	/// state is current; only the interaction start is skipped then.
	/// </summary>
	private void OnTap(TapGesture gesture)
	{
		if (!gesture.Hit.collider)
		{
			return;
		}
		if (gesture.Hit.collider.name == "DoorFingerTapLocked")
		{
			StoreIAPManager.Instance.ShowBuyPacksPrompt();
		}
		if (gesture.Hit.collider.name == "AnywhereSwitchFingerTapLocked")
		{
			StoreIAPManager.Instance.ShowBuyPacksPrompt();
		}
		if (gesture.Hit.collider.name == "LightSwitchFingerTap")
		{
			this.lightsOn = !this.lightsOn;
			this.overrideAmbientLight.EnableAmbientLight(this.lightsOn);
			NGUITools.PlaySound(this.lightSwitchSFX);
		}
		if (gesture.Hit.collider.name == "Kwanzaa_Candelabra_mesh")
		{
			Debug.Log("Switching kwanzaa candles");
			Debug.Log(this.kwanzaaCandles.activeSelf);
			this.kwanzaaCandles.SetActive(!this.kwanzaaCandles.activeSelf);
			NGUITools.PlaySound((!this.kwanzaaCandles.activeSelf) ? this.candleOffSFX : this.candleOnSFX);
		}
		if (gesture.Hit.collider.name == "Menorah_mesh")
		{
			Debug.Log("Switching kwanzaa candles");
			Debug.Log(this.menorahCandles.activeSelf);
			this.menorahCandles.SetActive(!this.menorahCandles.activeSelf);
			NGUITools.PlaySound((!this.menorahCandles.activeSelf) ? this.candleOffSFX : this.candleOnSFX);
		}
		// Matches any collider whose name contains "Pumkin", spelled that way. A pumpkin counts as
		// carved when its first material has a _ColouringTex texture. With a texture, the dialogue
		// pool is chosen by lightsOn.
		if (gesture.Hit.collider.name.Contains("Pumkin"))
		{
			Texture texture = gesture.Hit.collider.GetComponent<MeshRenderer>().materials[0].GetTexture("_ColouringTex");
			if (texture == null)
			{
				NGUITools.PlayDialogRandom(this.uncarvedPumpkinDialogue);
			}
			else
			{
				NGUITools.PlayDialogRandom((!this.lightsOn) ? this.lightsOffPumpkinDialogue : this.lightsOnPumpkinDialogue);
			}
		}
		// While the Default layer is in StarLightAnim, BallAnim or TreeAnim, taps start no
		// interaction, so those animations aren't cut short by a walk.
		string stateMachineCurrentState = base.GetStateMachineCurrentState("Default");
		if (stateMachineCurrentState.Equals("StarLightAnim") || stateMachineCurrentState.Equals("BallAnim") || stateMachineCurrentState.Equals("TreeAnim"))
		{
			return;
		}
		// SingleOrDefault throws if two entries share this collider, so each fingerTapCollider
		// must appear in at most one interaction.
		MinnieSL_GameController.EnvironmentInteraction environmentInteraction = (from i in this.interactions
		where i.fingerTapCollider == gesture.Hit.collider
		select i).SingleOrDefault();
		if (environmentInteraction != null)
		{
			Debug.Log("Clicked on: " + gesture.Hit.collider.name);
			NGUITools.PlaySound(this.tapAudioClip);
			this.StartInteraction(environmentInteraction);
			// The door starts its interaction first, and the scene switch follows only once asset
			// bundle downloads have completed; the coroutine waits one second before switching.
			if (gesture.Hit.collider.name == "DoorFingerTap" && AssetBundleAmpsLoader.downloadsCompleted)
			{
				Analytics.DMOAnalyticsGameAction(TypedSingleton<SceneManager>.Instance.currentlySelectedScene.ToString(), "door", string.Empty, string.Empty);
				Debug.Log("Will switch to garden");
				base.StartCoroutine(this.SwitchSceneToGarden());
			}
		}
	}
	/// <summary>
	/// Moves every clip whose name starts with "dxs_" or contains "_pnp2" to layer 1, at full
	/// weight, playing once and disabled until played. Mixing transforms limit each such clip to
	/// the bones under faceRootBone, leaving out the root itself and any bone whose name contains
	/// "ear".
	/// </summary>
	public static void SetLayerForFaceAnimations(Animation animationTarget, Transform faceRootBone)
	{
		Transform[] faceBones = faceRootBone.GetComponentsInChildren<Transform>();
		faceBones = (from s in faceBones
		where s != faceRootBone && !s.name.Contains("ear")
		select s).ToArray();
		foreach (AnimationState animationState in animationTarget)
		{
			if (animationState.name.StartsWith("dxs_") || animationState.name.Contains("_pnp2"))
			{
				animationState.layer = 1;
				animationState.blendMode = AnimationBlendMode.Blend;
				animationState.weight = 1f;
				animationState.enabled = false;
				animationState.wrapMode = WrapMode.Once;
				foreach (Transform mixingTransform in faceBones)
				{
					animationState.AddMixingTransform(mixingTransform);
				}
			}
		}
	}

	/// <summary>
	/// Accepts either character controller and builds the asset name from its prefix, so name
	/// "wave" on this class loads "Mickey@wave". Any other controller type returns without playing.
	/// </summary>
	public static void PlayVoiceOverAnim(SageController controller, string name)
	{
		Transform headRootTransform;
		MinnieSL_GameController minnieSL_GameController = controller as MinnieSL_GameController;
		MickeySL_GameController mickeySL_GameController = controller as MickeySL_GameController;
		string assetName;
		if (minnieSL_GameController != null)
		{
			assetName = "Minnie@" + name;
			headRootTransform = minnieSL_GameController.faceRootBone;
		}
		else
		{
			if (mickeySL_GameController == null)
			{
				return;
			}
			assetName = "Mickey@" + name;
			headRootTransform = mickeySL_GameController.faceRootBone;
		}
		GameObject animationAsset = ColouringManager.GetAsset(assetName) as GameObject;
		// A missing asset is only logged, and the clip is neither added nor played.
		if (!animationAsset)
		{
			Debug.Log("Missing animation asset: " + assetName + " could not be found.");
			return;
		}
		Transform[] headBones = headRootTransform.GetComponentsInChildren<Transform>();
		headBones = (from s in headBones
		where s != headRootTransform && !s.name.Contains("ear")
		select s).ToArray();
		// Adds the asset's default clip under the given name, then gives it the same layer and
		// face-bone mask as SetLayerForFaceAnimations.
		AnimationClip animationClip = animationAsset.GetComponent<Animation>().clip;
		controller.animationTarget.AddClip(animationClip, name);
		AnimationState animationState = controller.animationTarget[name];
		animationState.layer = 1;
		animationState.blendMode = AnimationBlendMode.Blend;
		animationState.weight = 1f;
		animationState.enabled = false;
		animationState.wrapMode = WrapMode.Once;
		foreach (Transform mixingTransform in headBones)
		{
			animationState.AddMixingTransform(mixingTransform);
		}
		Debug.Log(controller.animationTarget[name].name + " loaded from resource file " + name + ". Length check: " + controller.animationTarget[name].length);
		controller.animationTarget[name].enabled = true;
		// StopSameLayer stops only other layer-1 clips, so body animation on lower layers keeps
		// running under the face.
		controller.animationTarget.Play(name, PlayMode.StopSameLayer);
	}

	/// <summary>
	/// aiPath is fetched before the intro state is forced, because the Intro enter callback writes
	/// aiPath.canMove.
	/// </summary>
	private void Start()
	{
		MickeySL_GameController.SetLayerForFaceAnimations(this.animationTarget, this.faceRootBone);
		this.aiPath = base.GetComponent<AIPathMickey>();
		base.Start();
		base.Force_DefaultSM_IntroState(0f);
		// Every trigger starts disabled, so walking through one does nothing until
		// StartInteraction enables it.
		foreach (MinnieSL_GameController.EnvironmentInteraction environmentInteraction in this.interactions)
		{
			if (environmentInteraction.trigger)
			{
				environmentInteraction.trigger.enabled = false;
			}
		}
		if (TypedSingleton<SceneManager>.Instance)
		{
			TypedSingleton<SceneManager>.Instance.lastActiveClubhouseScene = TypedSingleton<SceneManager>.Instance.currentlySelectedScene;
		}
		// The array returned here replaces interactions, and it is the array that OnTap, Update
		// and OnTriggerEnter search afterwards.
		this.interactions = MinnieSL_GameController.ExpandHierarchicalInteractionColliders(this.interactions);
	}

	private void MoveByZero()
	{
		base.transform.position += Vector3.zero;
	}

	/// <summary>
	/// An interaction with a trigger is walked to: the path target becomes the trigger's position,
	/// and enabling the trigger lets OnTriggerEnter react on arrival. An inactive trigger object
	/// makes the tap do nothing. Interactions without a trigger play their animation, sound and
	/// dialogue in place.
	/// </summary>
	public void StartInteraction(MinnieSL_GameController.EnvironmentInteraction interaction)
	{
		if (interaction.trigger != null)
		{
			if (!interaction.trigger.gameObject.active)
			{
				return;
			}
			this.aiPath.target.position = interaction.trigger.transform.position;
			interaction.trigger.enabled = true;
			this.MoveByZero();
		}
		else
		{
			if (interaction.environmentAnimation != null)
			{
				interaction.environmentAnimation.Play();
			}
			if (interaction.fingerTapCollider.name.Contains("Bat"))
			{
				Go.to(interaction.fingerTapCollider.transform, 1f, new TweenConfig().shake(new Vector3(0.1f, 0.1f, 0f), ShakeType.Position, 1, false).shake(new Vector3(20f, 20f, 20f), ShakeType.Eulers, 1, false));
			}
			AudioClip triggerAudio = interaction.triggerAudio;
			// The Halloween clip is used only when the update manager exists, Halloween is the
			// active update and that clip is assigned.
			if (MMCHUpdateManager.instance && MMCHUpdateManager.instance.currentActiveUpdate == MMCHUpdateManager.UpdateName.Halloween && interaction.triggerAudioHalloween != null)
			{
				triggerAudio = interaction.triggerAudioHalloween;
			}
			NGUITools.PlaySound(triggerAudio);
			AudioClip[] tapDialogs = interaction.fingerTapDialogs;
			// The kitchen dialogue pool replaces the normal one only in the kitchen scene and only
			// when it has at least one clip.
			if (TypedSingleton<SceneManager>.Instance && TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.MMCHKitchen && interaction.kitchenOverrideFingerTapDialogs.Length > 0)
			{
				tapDialogs = interaction.kitchenOverrideFingerTapDialogs;
			}
			NGUITools.PlaySoundRandom(tapDialogs);
		}
	}

	/// <summary>
	/// Rewinds every state of breadAnim to zero before playing, so each stove entry starts from the
	/// beginning even after an earlier play that didn't finish.
	/// </summary>
	protected override void On_DefaultSM_StoveState_Entered()
	{
		foreach (AnimationState animationState in this.breadAnim)
		{
			animationState.time = 0f;
		}
		this.breadAnim.Play();
	}

	/// <summary>
	/// After stoveSlideDelaySeconds, retargets the path and tweens the character over 0.25 seconds
	/// to the stove position. Both moves are needed, or the agent would steer back to its old
	/// target.
	/// </summary>
	private IEnumerator SlideBack()
	{
		yield return new WaitForSeconds(this.stoveSlideDelaySeconds);
		this.aiPath.target.position = this.stovePositionToStopMickeysEarsCrashing.position;
		base.transform.positionTo(0.25f, this.stovePositionToStopMickeysEarsCrashing.position, false);
		yield break;
	}

	public override void Update()
	{
		float magnitude = base.GetComponent<CharacterController>().velocity.magnitude;
		float speed = this.aiPath.speed;
		// Speed is the actual speed as a share of the configured speed; velocity 1.5 with
		// aiPath.speed 3 gives 0.5. It is forced to 0 while movement is locked.
		this.Speed = ((!this.aiPath.canMove) ? 0f : (magnitude / speed));
		// Number keys 0 to 9 start the interaction at that index, since Alpha0 + i gives the key
		// for digit i. Indices past the array's end are ignored.
		for (int i = 0; i < 10; i++)
		{
			if (i < this.interactions.Length && Input.GetKeyDown(KeyCode.Alpha0 + i))
			{
				this.StartInteraction(this.interactions[i]);
			}
		}
		base.Update();
	}

	/// <summary>
	/// Tweens the character onto the locator over 0.5 seconds and makes it the path target. When a
	/// state-machine animation is being triggered, it also turns the character to the locator's
	/// rotation and locks movement. The Idle and Walk enter callbacks unlock it again.
	/// </summary>
	private void SetStartStateForInteractiveObjectAnim(Transform locator, Animation objectAnim, bool isTriggeringAnimation)
	{
		base.transform.positionTo(0.5f, locator.position, false);
		if (isTriggeringAnimation)
		{
			base.transform.eularAnglesTo(0.5f, locator.rotation.eulerAngles, false);
		}
		this.aiPath.target.position = locator.position;
		if (isTriggeringAnimation)
		{
			this.aiPath.canMove = false;
		}
		if (objectAnim)
		{
			// The object named "Goldy" crossfades its Swim clip on layer 1. Other objects play
			// their default clip and rewind it to zero.
			if (objectAnim.name == "Goldy")
			{
				objectAnim["Swim"].layer = 1;
				objectAnim.CrossFade("Swim");
			}
			else
			{
				objectAnim.Play();
				objectAnim[objectAnim.clip.name].time = 0f;
			}
		}
	}

	protected override void On_DefaultSM_IdleState_Entered()
	{
		this.aiPath.canMove = true;
	}

	protected override void On_DefaultSM_WalkState_Entered()
	{
		this.aiPath.canMove = true;
	}

	/// <summary>
	/// Reacts only to triggers listed in interactions, taking the first match. Disabling the
	/// trigger at the end means a second entry does nothing until another tap enables it again.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		MinnieSL_GameController.EnvironmentInteraction environmentInteraction = (from i in this.interactions
		where i.trigger == other
		select i).FirstOrDefault();
		if (environmentInteraction != null)
		{
			Debug.Log("Entered trigger: " + environmentInteraction.trigger.name);
			// The state-machine trigger and the pose lock go together: an empty sageTriggerName
			// sends an empty trigger and leaves movement unlocked.
			base.gameObject.SendMessage("Trigger", environmentInteraction.sageTriggerName);
			this.SetStartStateForInteractiveObjectAnim(environmentInteraction.trigger.transform, environmentInteraction.environmentAnimation, !string.IsNullOrEmpty(environmentInteraction.sageTriggerName));
			NGUITools.PlaySound(environmentInteraction.triggerAudio);
			NGUITools.PlaySoundRandom(environmentInteraction.fingerTapDialogs);
			// The Trigger_Anywhere switch swaps living room and kitchen only when a SceneManager
			// exists and downloads have completed.
			if (other.name == "Trigger_Anywhere" && TypedSingleton<SceneManager>.Instance && AssetBundleAmpsLoader.downloadsCompleted)
			{
				Analytics.DMOAnalyticsGameAction(TypedSingleton<SceneManager>.Instance.currentlySelectedScene.ToString(), "silly_switch", string.Empty, string.Empty);
				TypedSingleton<SceneManager>.Instance.SwitchLivingRoomKitchen();
			}
			if (environmentInteraction.fingerTapCollider.name.Contains("GingerbreadHouse"))
			{
				Go.to(environmentInteraction.fingerTapCollider.transform, 1f, new TweenConfig().localEulerAngles(new Vector3(0f, 180f, 0f), true));
			}
			other.enabled = false;
		}
	}

	/// <summary>
	/// Records the current scene as the last clubhouse scene, then deactivates all scenes before
	/// activating the garden and its camera. Nothing happens when no SceneManager exists.
	/// </summary>
	private IEnumerator SwitchSceneToGarden()
	{
		yield return new WaitForSeconds(1f);
		if (TypedSingleton<SceneManager>.Instance)
		{
			TypedSingleton<SceneManager>.Instance.lastActiveClubhouseScene = TypedSingleton<SceneManager>.Instance.currentlySelectedScene;
			TypedSingleton<SceneManager>.Instance.currentlySelectedScene = SceneManager.SceneId.MMCHGarden;
			TypedSingleton<SceneManager>.Instance.DeactivateAll();
			TypedSingleton<SceneManager>.Instance.ActivateSceneAndCamera(SceneManager.SceneId.MMCHGarden);
		}
		yield break;
	}

	/// <summary>
	/// Movement stays locked from Intro entry until Intro exit re-enables it.
	/// </summary>
	protected override void On_DefaultSM_IntroState_Entered()
	{
		this.aiPath.canMove = false;
		base.StartCoroutine(this.PlayIntroClip());
	}

	/// <summary>
	/// After a 0.3 second delay, the painted variant plays once when MagicWandSound flags it, and
	/// the flag is then cleared so later intros use introClip. Halloween is checked before winter.
	/// </summary>
	public IEnumerator PlayIntroClip()
	{
		yield return new WaitForSeconds(0.3f);
		if (MagicWandSound.needSecondHalfMickeyClip)
		{
			if (MMCHUpdateManager.IsHalloween())
			{
				NGUITools.PlayDialogRandom(this.mickeyPaintedHalloweenIntroClip);
			}
			else if (MMCHUpdateManager.IsWinter())
			{
				NGUITools.PlayDialogRandom(this.mickeyPaintedWinterIntroClip);
			}
			else
			{
				NGUITools.PlayDialogRandom(this.mickeyPaintedIntroClip);
			}
			MagicWandSound.needSecondHalfMickeyClip = false;
		}
		else
		{
			NGUITools.PlayDialogRandom(this.introClip);
		}
		yield break;
	}

	protected override void On_DefaultSM_IntroState_Exited()
	{
		this.aiPath.canMove = true;
	}

	protected override void On_DefaultSM_StoveState_Exited()
	{
	}

	protected override void On_DefaultSM_BallAnimState_Entered()
	{
		this.ballAnim.Play();
	}

	protected override void On_DefaultSM_BallAnimState_Exited()
	{
		this.ballAnim.Stop();
	}

	/// <summary>
	/// Flips each active point light and plays one on or off line for each light, so three point
	/// lights give three dialogue calls.
	/// </summary>
	private void ToggleLightStatus()
	{
		Light[] lights = NGUITools.FindActive<Light>();
		for (int i = 0; i < lights.Length; i++)
		{
			if (lights[i].type == LightType.Point)
			{
				lights[i].enabled = !lights[i].enabled;
				NGUITools.PlayDialogRandom((!lights[i].enabled) ? this.lightOffClips : this.lightOnClips);
			}
		}
	}

	/// <summary>
	/// Invoke looks the method up by name string, so renaming ToggleLightStatus would silently stop
	/// the star-light toggle.
	/// </summary>
	protected override void On_DefaultSM_StarLightAnimState_Entered()
	{
		base.Invoke("ToggleLightStatus", 1f);
	}

	/// <summary>
	/// Each entry links a tap collider to an optional walk-to trigger, state-machine trigger name,
	/// animation and audio.
	/// </summary>
	public MinnieSL_GameController.EnvironmentInteraction[] interactions;

	private AIPathMickey aiPath;

	public AudioClip tapAudioClip;

	public OverrideAmbientLight overrideAmbientLight;

	public AudioClip[] lightsOnPumpkinDialogue;

	public AudioClip[] lightsOffPumpkinDialogue;

	public AudioClip[] uncarvedPumpkinDialogue;

	public AudioClip lightSwitchSFX;

	public GameObject menorahCandles;

	public GameObject kwanzaaCandles;

	public AudioClip candleOffSFX;

	public AudioClip candleOnSFX;

	public Collider mickeyBallAnimTrigger;

	public Animation ballAnim;

	public Transform faceRootBone;

	public Animation breadAnim;

	public AudioClip[] introClip;

	public AudioClip[] mickeyPaintedIntroClip;

	public AudioClip[] mickeyPaintedHalloweenIntroClip;

	public AudioClip[] mickeyPaintedWinterIntroClip;

	public AudioClip[] lightOnClips;

	public AudioClip[] lightOffClips;

	public Transform stovePositionToStopMickeysEarsCrashing;

	/// <summary>
	/// Tracks the switch state apart from the lights themselves; each tap flips it and passes the
	/// new value to overrideAmbientLight.
	/// </summary>
	public bool lightsOn = true;

	/// <summary>
	/// Delay before SlideBack moves the character to stovePositionToStopMickeysEarsCrashing.
	/// </summary>
	public float stoveSlideDelaySeconds = 1f;
}
