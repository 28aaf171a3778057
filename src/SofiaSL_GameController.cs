/*
 * Drives the Sofia character's state machine and pathfinding: each activity (bed, spellbook, hide
 * and seek, dolls) turns off AIPathSofia moving and searching, snaps her to a locator transform
 * and fires a base-class trigger or forced state. Pathing comes back through RestoreAI, StopDolls,
 * or the overridden state-exit hooks for getting off the bed and lowering the wand. The wand is
 * moved between the hand bone and its cached parent as the wand goes up or down. PlayVoiceOverAnim
 * layers a loaded face clip over the body animation. Other classes reach the single live
 * controller through the static Instance.
 */
using UnityEngine;
using System;
using System.Linq;

[AddComponentMenu("Sage/Game/SofiaSL_GameController")]
public class SofiaSL_GameController : SofiaSL_BaseController {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points at this object.
	/// SpellManager and SpellBookLocator call the controller through it.
	/// </summary>
	public static SofiaSL_GameController Instance;

	public AudioClip[] tappedClips;

	public Transform bedLocator;
	public Transform bookLocator;
	public GameObject wand;
	public Transform handBone;

    public Transform faceRootBone;

    public AudioClip bookStartSFX;
    public AudioClip bookEndSFX;

	/// <summary>
	/// Indexed by PlayDollSequence, so valid indices are 0 to 3.
	/// </summary>
	string[] dollAnimClips = new string[4]{"DollPlayA","DollPlayB","DollPlayC","DollPlayD"};

	Animation anim;

	AIPathSofia aiPath;

	public bool isBookTriggered;

    /// <summary>
    /// Assigned in the inspector. WandDown puts the wand back under this parent at cachedWandPos,
    /// which Awake records.
    /// </summary>
    public Transform cachedWandParent;
    Vector3 cachedWandPos;

	void Awake()
	{
		Instance = this;
		aiPath = GetComponent<AIPathSofia>();
		anim = GetComponentInChildren<Animation>();


		GetComponent<CharacterController>().stepOffset = 1.0f;

		base.Awake();

        if (wand != null)
        {
            // Read once at startup, before any WandUp reparents the wand, so it is the local
            // position under the original parent.
            cachedWandPos = wand.transform.localPosition;
        }
	}

	void OnDestroy()
	{
		// Checked so that destroying a second controller does not clear a newer one that took over
		// Instance.
		if (Instance == this)
			Instance = null;

		base.OnDestroy();
	}


	public void SofiaTapped()
	{
		Debug.Log (Get_DefaultSM_CurrentState ());
		// Taps outside the Idle state are ignored.
		if (Get_DefaultSM_CurrentState() == "Idle") {
			Trigger_Talk ();
			NGUITools.PlayDialogRandom(tappedClips);
		}
	}

	public override void Update()
	{
		if(aiPath.canMove)
		{
			// Speed is actual velocity over configured path speed: 1.5 units per second at a path
			// speed of 3 gives 0.5. It is forced to 0 whenever movement is off, and it is set
			// before base.Update runs that frame.
			float speed = GetComponent<CharacterController>().velocity.magnitude / aiPath.speed;

			Speed = speed;
		}
		else
			Speed = 0.0f;


		base.Update();
	}



	public void PlayBed(Transform locator)
	{
		// Moving and searching are both turned off so path following cannot pull her off the
		// locator. Rotation is reset to identity rather than copied from the locator.
		aiPath.canMove = false;
		aiPath.canSearch = false;
		transform.position = locator.position;
		transform.rotation = Quaternion.identity;

		Force_DefaultSM_GetOnBedState(0.0f);
	}

	public void StartBookInteraction()
	{
        // SpellBookLocator calls this on every trigger-stay step, so the flag keeps the setup from
        // repeating. EndBookInteraction clears it. Pathing is restored by the wand-down exit hook,
        // not here.
        if (!isBookTriggered)
        {
            aiPath.canMove = false;
            aiPath.canSearch = false;
            transform.position = bookLocator.position;
            transform.rotation = Quaternion.identity;

            Trigger_WandUp();
            NGUITools.PlaySound(bookStartSFX);

            isBookTriggered = true;
        }
	}

    public void EndBookInteraction()
    {
        // Runs unconditionally, even if no book interaction was started.
        Trigger_WandDown();
        NGUITools.PlaySound(bookEndSFX);

        isBookTriggered = false;

    }

	public void WandUp()
	{
		// The wand is held at local scale 20 under the hand bone, centred on it. Its rotation is
		// left as it was. WandDown undoes the parent, scale and position.
		wand.transform.parent = handBone;
		wand.transform.localScale = Vector3.one * 20.0f;
		wand.transform.localPosition = Vector3.zero;
	}


	public void WandDown()
	{
		wand.transform.parent = cachedWandParent;
		wand.transform.localScale = Vector3.one;
		wand.transform.localPosition = cachedWandPos;
		wand.transform.localRotation = Quaternion.identity;
	}

	public void WandCast()
	{
		// Casts the spell that SpellManager.PrepSpell last chose.
		SpellManager.Instance.CastSpell();
	}

	public void StopBed()
	{
		Trigger_GetOffBed();
	}



	public void StartHideAndSeek(Transform locator)
	{
		aiPath.canMove = false;
		aiPath.canSearch = false;
		transform.position = locator.position;
		transform.rotation = locator.rotation;

		// The path target is moved to where she already stands, so re-enabling pathing through
		// RestoreAI does not walk her away.
		aiPath.target.position = locator.position;
	}

	public void CoverEyes()
	{
		Trigger_HideAndSeek();
	}


	public void FinishHideAndSeek(Transform locator)
	{
		aiPath.canMove = false;
		aiPath.canSearch = false;
		transform.position = locator.position;
		transform.rotation = locator.rotation;

		// Moves the base class's movementTarget, not aiPath.target as StartHideAndSeek does.
		movementTarget.transform.position = locator.position;


		Trigger_Clap();
	}

	public void RestoreAI()
	{
		aiPath.canMove = true;
		aiPath.canSearch = true;
	}

	public void PlayDolls(Transform locator)
	{
		aiPath.canMove = false;
		aiPath.canSearch = false;
		transform.position = locator.position;
		transform.rotation = locator.rotation;

		Trigger_PlayDolls();
	}


	public void PlayDollSequence(int index)
	{
		// An index outside 0 to 3 throws IndexOutOfRangeException.
		ForceState ("Default", dollAnimClips[index]);
	}

	public void PlayBounce()
	{
		Trigger_PlayBounce();
	}

	public void StopDolls()
	{
		aiPath.canMove = true;
		aiPath.canSearch = true;
		// Re-enables pathing directly instead of waiting for a state-exit hook.
		ForceState ("Default", "Idle");
	}

	protected override void On_DefaultSM_GetOffBedState_Exited()
	{
		Debug.Log ("Finished getting off the bed");

		// Pathing is restored and BedManager notified before she is snapped to bedLocator.
		aiPath.canMove = true;
		aiPath.canSearch = true;
		BedManager.Instance.EndBedActivity();
		transform.position = bedLocator.position;
	}

	protected override void On_DefaultSM_WandDownState_Exited()
	{
		// Re-enables the pathing that StartBookInteraction turned off.
		aiPath.canMove = true;
		aiPath.canSearch = true;
	}

	public void OverrideFaceTarget(Transform newTarget)
	{
		aiPath.alwaysFaceOverrideTransform = newTarget;
	}

	public void PlayVoiceOverAnim(string name)
	{
		Debug.Log ("Playing voice over anim for sample: " + name);

		string assetName = "Sofia@" + name;
		Transform headRootTransform = faceRootBone;

		// The clip comes from the asset named "Sofia@" plus the sample name. If it is missing, the
		// method logs and returns without touching the animation.
		GameObject animAsset = ColouringManager.GetAsset(assetName) as GameObject;
		if (!animAsset)
		{
			Debug.Log ("Missing animation asset: " + assetName + " could not be found.");
			return;
		}

		// Only the face bones are driven by the voice over, eyes and brows keep their own motion
		Transform[] mixingTransforms = headRootTransform.GetComponentsInChildren<Transform>()
			.Where(t => t != headRootTransform && !t.name.Contains("Eye") && !t.name.Contains("Brow"))
			.ToArray();

		AnimationClip clip = animAsset.GetComponent<Animation>().clip;
		// Added under the sample name on layer 1 in Blend mode at full weight, so it plays over
		// the base layer instead of replacing it.
		animationTarget.AddClip(clip, name);

		AnimationState state = animationTarget[name];
		state.layer = 1;
		state.blendMode = AnimationBlendMode.Blend;
		state.weight = 1.0f;
		// Kept disabled while it is configured, then enabled just before Play.
		state.enabled = false;
		state.wrapMode = WrapMode.Once;

		foreach (Transform mixingTransform in mixingTransforms)
		{
			// Non-recursive, because mixingTransforms already lists every descendant that should
			// be driven.
			state.AddMixingTransform(mixingTransform, false);
		}

		Debug.Log (animationTarget[name].name + " loaded from resource file " + name + ". Length check: " + animationTarget[name].length);

		animationTarget[name].enabled = true;
		// StopSameLayer stops only clips on layer 1, leaving the body animation running.
		animationTarget.Play(name, PlayMode.StopSameLayer);
	}
}
