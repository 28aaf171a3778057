/*
 * Drives a character in a garden scene. Taps, swipes and trigger entries on scene colliders become
 * character walks, environment animations, sounds and state-machine triggers, and a wagon ride (a
 * sleigh in winter) is tracked as a small state. Start expands the inspector interactions so each
 * finger-tap collider has its own entry. OnTap looks an entry up by the tapped collider, and
 * StartInteraction either sends the path target to the entry's trigger or plays its animation and
 * dialog at once. On reaching that trigger, OnTriggerEnter fires the named trigger message, moves
 * the character into place and disables the trigger again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Sage/Game/MinnieSL_GameController")]
public class MinnieSL_GameController : MinnieSL_BaseController
{
	AIPathMickey				aiPath;
	
	/// <summary>
	/// One tappable object. With a trigger, a tap walks the character there; without one, the tap
	/// plays environmentAnimation and a random fingerTapDialogs clip, using the winter array
	/// instead when it is non-empty and winter is active.
	/// </summary>
	[System.Serializable]
	public class EnvironmentInteraction
	{
		public Collider			trigger;
		public Collider			fingerTapCollider;
		public Collider[]		fingerTapColliders;
		public Animation		environmentAnimation;
		public string			environmentAnimationName;
		public string			sageTriggerName;
		public AudioClip		audioClip;
		public AudioClip		triggerAudio;
		public AudioClip		triggerAudioHalloween;
		public AudioClip[]		fingerTapDialogs;
		public AudioClip[]		fingerTapDialogsWinter;
		public AudioClip[]		kitchenOverrideFingerTapDialogs;
		
		/// <summary>
		/// Shallow copy, so arrays and component references stay shared with the source entry; the
		/// expansion only reassigns fingerTapCollider on each copy.
		/// </summary>
		public EnvironmentInteraction Clone()
		{
			return (EnvironmentInteraction)this.MemberwiseClone();
		}
	}
	
	public EnvironmentInteraction[]	interactions;
	
	// Cheesy audio clip assigning
	public Animation		wagonAnim;
	public AudioClip[]		wagonClips;
	public AudioClip[]		sleighClips;
	public AudioClip[]		wagonPushMeDialogue;
	public AudioClip[]		wagonWheeDialogue;
	public AudioClip[]		sleighPushMeDialogue;
	public AudioClip[]		sleighWheeDialogue;
	public AnimationClip[]	sleighAnimClipsToReplaceWagon;
	
	
	// Wagon drags
	public CapsuleCollider	wagonFingerSwipe;
	/// <summary>
	/// Minimum seconds between a left swipe and a right swipe that counts. With the default 1.5, a
	/// left swipe at 10.0 lets a right swipe move to EndRight only after 11.5.
	/// </summary>
	public float			wagonLeftTime = 1.5f;
	float					timeOfLastSwipeLeft;
	
	/// <summary>
	/// Order matters: OnTap treats every value from SitIn upward as being in the wagon, and Update
	/// passes the integer value (0 to 4) to the base controller.
	/// </summary>
	public enum WagonState
	{
		NotInWagon,
		SitIn,
		EndLeft,
		EndRight,
		GetOut,
	}
	
	WagonState				wagonState;
	
	public AudioClip[]		introDialogue;
	public AudioClip[]		minnieColouredIntroDialogue;
	public AudioClip[]		minnieColouredHalloweenIntroDialogue; //all sounds still should not overlap with all other dialogues, special halloween sounds only
	public AudioClip[]		minnieColouredWinterIntroDialogue;
	public Transform		faceRootBone;
	
	public AudioClip[]		goodbyeAudio;
	
	private bool isSwitching = false;
	
	public OverrideAmbientLight overrideAmbientLight;
	public bool lightsOn = true;
	
	public AudioClip moonSFX;
	public AudioClip snowmanSFX;
	private float lastPlayedSnowmanTime = 0f;
	public AudioClip[] flowerGrowthAudioClips;
	private int growthLevel = -1;
	
	void OnSwipe(SwipeGesture gesture)
	{
		// If the finger swipe collider is disabled, we should be getting out, not dragging
		if(wagonFingerSwipe.enabled == false)
			return;
			
		// A left swipe counts only while sitting, never during the leftward roll; the base
		// controller sees the change through WagonStateFloat.
		if(gesture.Direction == FingerGestures.SwipeDirection.Left && wagonState == WagonState.SitIn && !wagonMovingLeft)
		{
			wagonState = WagonState.EndLeft;	
			timeOfLastSwipeLeft = Time.timeSinceLevelLoad;
		}
		
		if(gesture.Direction == FingerGestures.SwipeDirection.Right && wagonState == WagonState.EndLeft && !wagonMovingLeft)
		{
			// Right swipes that come too soon after the left one are dropped rather than queued.
			if(Time.timeSinceLevelLoad > timeOfLastSwipeLeft + wagonLeftTime)
				wagonState = WagonState.EndRight;
		}
	}
	
	/// <summary>
	/// Waits one second, then plays the holiday or plain coloured intro once and clears the flag,
	/// so later visits hear the normal intro.
	/// </summary>
	private IEnumerator PlayIntroDialogue() {
		yield return new WaitForSeconds(1);
		if(MagicWandSound.needSecondHalfMinnieClip) {
			if(MMCHUpdateManager.IsHalloween()) {
				NGUITools.PlayDialogRandom(minnieColouredHalloweenIntroDialogue);
			}
			else if (MMCHUpdateManager.IsWinter()){
				NGUITools.PlayDialogRandom(minnieColouredWinterIntroDialogue);
			}
			else {
				NGUITools.PlayDialogRandom(minnieColouredIntroDialogue);
			}
			MagicWandSound.needSecondHalfMinnieClip = false;
		}
		else {
			NGUITools.PlayDialogRandom(introDialogue);
		}
	}
	
	void Awake()
	{
		// Runs before base.Awake so the sleigh clips and the swapped dialogue arrays are in place
		// before the base controller sets up.
		if(MMCHUpdateManager.instance != null && MMCHUpdateManager.instance.currentActiveUpdate == MMCHUpdateManager.UpdateName.Winter) {
			foreach(AnimationClip a in sleighAnimClipsToReplaceWagon) {
				animationTarget.AddClip(a, a.name);
			}
			wagonPushMeDialogue = sleighPushMeDialogue;
			wagonWheeDialogue = sleighWheeDialogue;
		}
		
		base.Awake();
	}
	
	// Use this for initialization
	void Start()
	{
		// Start the face animation
		MickeySL_GameController.SetLayerForFaceAnimations(animationTarget, faceRootBone);
		
		base.Start();
		
		// Every later movement step reads and writes this path component, so it must be fetched
		// before Update first runs.
		aiPath = (AIPathMickey)GetComponent(typeof(AIPathMickey));
		
		Force_DefaultSM_IntroState(0f);
		StartCoroutine(PlayIntroDialogue());
		
		// Expand the event interactions so they play everytime you interact in each room, no matter which toy you have out.
		interactions = ExpandHierarchicalInteractionColliders(interactions);	
				
		// The sleigh tap collider takes the wagon's place. Later state callbacks enable and
		// disable whichever collider is assigned here.
		if(MMCHUpdateManager.IsWinter()) {
			wagonClips = sleighClips;
			Destroy(wagonBoxFingerTap);
			wagonBoxFingerTap = sleighReplaceWagonBoxFingerTap;
		}
	}
	
	public override void Update()
	{
		// Copy our velocity to the speed animation driver
		float	currentSpeed = GetComponent<CharacterController>().velocity.magnitude;
		// Speed is normalised. For example, a velocity of 2 with a path speed of 4 gives 0.5, and
		// it is forced to 0 while movement is locked.
		float	maxSpeed = aiPath.speed;
		
		if(!aiPath.canMove)
			Speed = 0.0f;
		else
			Speed = currentSpeed / maxSpeed;
		
		WagonStateFloat = (int)wagonState;

		
		// Debugging/testing keys
		for(int i = 0; i < 10; i++)
			if(Input.GetKeyDown(KeyCode.Alpha0 + i))
				StartInteraction(interactions[i]);
		
		if(Input.GetKeyDown(KeyCode.A))
		{
			Debug.Log("WagonStateLeft");
			wagonState = WagonState.EndLeft;
		}
		if(Input.GetKeyDown(KeyCode.S))
		{		
			Debug.Log("WagonStateRight");
			wagonState = WagonState.EndRight;
		}
		
		// End debugging/testing keys
		
		base.Update();
	}
	
	IEnumerator SwitchSceneToClubhouse() {
		// Repeated taps during the half-second delay start no second switch; the flag clears once
		// the switch is made, so the clubhouse leads back again after a return here.
		if(!isSwitching) {
			isSwitching = true;
			NGUITools.PlayDialogRandom(goodbyeAudio);
			if(SceneManager.Instance) {
				yield return new WaitForSeconds(0.5f);
				SceneManager.Instance.currentlySelectedScene = SceneManager.Instance.lastActiveClubhouseScene;
				SceneManager.Instance.DeactivateAll();
				SceneManager.Instance.ActivateSceneAndCamera(SceneManager.SceneId.MMCHLivingRoom);
			}
			isSwitching = false;
		}
	}
	
	/// <summary>
	/// Each entry becomes one clone per collider in fingerTapColliders, or a single clone keeping
	/// fingerTapCollider when that array is empty. For example, an entry with three colliders
	/// yields three entries that share trigger, animation and audio. The entries in the passed
	/// array are never modified.
	/// </summary>
	public static EnvironmentInteraction[] ExpandHierarchicalInteractionColliders(EnvironmentInteraction[] interactions)
	{
		// Copy interactions array to list, while we modify it.
		List<EnvironmentInteraction> interactionsList = interactions.ToList();
		
		// The following copying and assigning has to happen otherwise we will modify the reference to each object.
		List<EnvironmentInteraction> newList = new List<EnvironmentInteraction>();
		foreach ( EnvironmentInteraction ei in interactionsList ) {
			Collider[] colliders = new Collider[] { ei.fingerTapCollider };
			if(ei.fingerTapColliders.Length > 0) colliders = ei.fingerTapColliders;
			
			foreach(Collider fingerTapCollider in colliders) {
				EnvironmentInteraction newEi = ei.Clone();
				newEi.fingerTapCollider = fingerTapCollider;
				newList.Add(newEi);
			}
		}
		
		// Copy back list to original array. Profit!
		interactions = newList.ToArray();
		
		return interactions;
	}
	
	void OnTap(TapGesture gesture)
	{
		// Taps that hit no collider are ignored entirely.
		if(!gesture.Hit.collider)
			return;
		
		// Any tap while in the wagon, unless it is rolling left, requests getting out; the checks
		// below still run for the same tap.
		if(wagonState >= WagonState.SitIn && !wagonMovingLeft)
			wagonState = WagonState.GetOut;
		
		if(gesture.Hit.collider.name == "GardenViewClubhouseFingerTapMesh") {
			
			Analytics.DMOAnalyticsGameAction("garden", "clubhouse",string.Empty, string.Empty);
			
			Debug.Log("Switching to clubhouse");
			StartCoroutine(SwitchSceneToClubhouse());
		}
		
		if(gesture.Hit.collider.name == "Moon_mesh") {
			lightsOn = !lightsOn;
			overrideAmbientLight.EnableAmbientLight(lightsOn);
			NGUITools.PlaySound(moonSFX);
		}
		if(gesture.Hit.collider.name.Contains("Snowball")) {
			// The snowman sound is throttled to its own length. A 2-second clip played at time 5
			// blocks replays until after time 7.
			if(Time.time > lastPlayedSnowmanTime + snowmanSFX.length) {
				NGUITools.PlaySound(snowmanSFX);
				lastPlayedSnowmanTime = Time.time;
			}
		}
		
		// Matches against the expanded entries, so each collider of a multi-collider object finds
		// its own copy.
		EnvironmentInteraction ein = interactions.SingleOrDefault(i => i.fingerTapCollider == gesture.Hit.collider);
		if(ein != null)
		{
			Debug.Log("Clicked on: " + gesture.Hit.collider.name);
			StartInteraction(ein);
		}
	}
	
	void MoveByZero()
	{
		transform.position += Vector3.zero;
	}
	
	public void StartInteraction(EnvironmentInteraction interaction)
	{
		if(interaction.trigger != null)
		{
			// An interaction whose trigger object is inactive does nothing, and no dialog is
			// played.
			if(!interaction.trigger.gameObject.active)
				return;
			
			aiPath.target.position = interaction.trigger.transform.position;
			// Re-arms the trigger that OnTriggerEnter disabled after the last visit, so each tap
			// can fire it once.
			interaction.trigger.enabled = true;
			MoveByZero();
		}
		else
		{
			if(interaction.environmentAnimation != null)
			{
				if (string.IsNullOrEmpty(interaction.environmentAnimationName))
				{
				interaction.environmentAnimation.Play();
				} else
				{
					interaction.environmentAnimation.Play(interaction.environmentAnimationName);				
				}
			}
			
			if(interaction.fingerTapDialogsWinter.Length > 0 && MMCHUpdateManager.IsWinter()) {
				NGUITools.PlaySoundRandom(interaction.fingerTapDialogsWinter);
			}
			else {
				NGUITools.PlaySoundRandom(interaction.fingerTapDialogs);
			}
			
		}
	}
	
	/// <summary>
	/// Tweens the character to the locator over half a second. Rotation and locking movement happen
	/// only for animation-triggering entries, and the object animation restarts from time 0.
	/// </summary>
	void SetStartStateForInteractiveObjectAnim(Transform locator, Animation objectAnim, bool isTriggeringAnimation)
	{
		transform.positionTo(.5f, locator.position);
		if (isTriggeringAnimation)
		{
			transform.eularAnglesTo(.5f, locator.rotation.eulerAngles);
		}
		
		// Just do it the hard way... and set everything
		aiPath.target.position = locator.position;
		if (isTriggeringAnimation)
		{
			aiPath.canMove = false;
		}
		
		if(objectAnim != null) {
			objectAnim.Play(); // So it gets blended in
			objectAnim[objectAnim.clip.name].time = 0.0f; // So the player isn't going to sit in an awkward spot forever
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// FirstOrDefault is used because the expansion leaves several entries sharing one trigger;
		// any of them carries the same trigger data.
		EnvironmentInteraction ein = interactions.FirstOrDefault(i => i.trigger == other);
		if(ein != null)
		{
			Debug.Log("Entered trigger: " + ein.trigger.name);
			// An empty trigger name still gets sent. It also means no rotation and no movement
			// lock in the next step.
			gameObject.SendMessage("Trigger", ein.sageTriggerName);
			
			// Set the current state
			SetStartStateForInteractiveObjectAnim(ein.trigger.transform, ein.environmentAnimation, !string.IsNullOrEmpty(ein.sageTriggerName));
			
			// Play any associated animations...
			NGUITools.PlaySound(ein.audioClip);
			
			if(ein.fingerTapDialogsWinter.Length > 0 && MMCHUpdateManager.IsWinter()) {
				NGUITools.PlaySoundRandom(ein.fingerTapDialogsWinter);
			}
			else {
			NGUITools.PlaySoundRandom(ein.fingerTapDialogs);
			}
			
			// Disabled so that standing in the volume does not re-fire; StartInteraction enables
			// it again.
			ein.trigger.enabled = false;
		}
	}
	
	/// <summary>
	/// Remembers the level of the last active flower found, then schedules both growth and its
	/// audio three seconds later, so they coincide.
	/// </summary>
	protected override void On_DefaultSM_WateringCanState_Entered()
	{
		growthLevel = -1;
		foreach(FlowerGrowthAnimator flowerGrowthAnimator in NGUITools.FindActive<FlowerGrowthAnimator>()) {
			growthLevel = flowerGrowthAnimator.currentLevel;
			flowerGrowthAnimator.Invoke("Grow", 3); //plays audio at the same time as growth happens
		}
		Invoke("PlayFlowerGrowthAudio", 3);
	}
	
	void PlayFlowerGrowthAudio() {
		// Stays -1 when no flower was active; levels beyond the clip array also play nothing.
		if(growthLevel >= 0 && growthLevel < flowerGrowthAudioClips.Length) {
			NGUITools.PlaySound(flowerGrowthAudioClips[growthLevel]);
		}
	}
	
	
	bool wagonMovingLeft = false;
	public Collider wagonBoxFingerTap;
	public Collider sleighReplaceWagonBoxFingerTap;
	/// <summary>
	/// wagonClips is indexed by phase: 0 sit, 1 roll left, 2 roll right, 3 hop off, so it needs at
	/// least four clips.
	/// </summary>
	protected override void On_DefaultSM_WagonHopOffState_Entered()
	{
		NGUITools.PlaySound(wagonClips[3]);
		wagonAnim.Play("WagonOff");
		
		wagonState = WagonState.NotInWagon;
		// Disabling the swipe collider makes OnSwipe ignore further swipes until the next sit.
		wagonFingerSwipe.enabled = false;
	}
	
	protected override void On_DefaultSM_WagonHopOffState_Exited()
	{
		wagonBoxFingerTap.enabled = true;
	}
	
	protected override void On_DefaultSM_WagonLeftState_Entered()
	{
		// While set, swipes are ignored and taps cannot request getting out.
		wagonMovingLeft = true;
		
		NGUITools.PlaySound(wagonClips[1]);
		wagonAnim.Play("WagonLeft");
		NGUITools.PlayDialogRandom(wagonWheeDialogue);
	}
	
	protected override void On_DefaultSM_WagonLeftState_Exited()
	{
		wagonMovingLeft = false;
	}

	protected override void On_DefaultSM_WagonRightState_Entered()
	{
		NGUITools.PlaySound(wagonClips[2]);
		wagonAnim.Play("WagonRight");
		NGUITools.PlayDialogRandom(wagonWheeDialogue);
	}
	
	/// <summary>
	/// The box tap is disabled while seated and is re-enabled only when the hop-off state exits.
	/// </summary>
	protected override void On_DefaultSM_WagonSitState_Entered()
	{
		NGUITools.PlaySound(wagonClips[0]);
		wagonState = WagonState.SitIn;
		wagonFingerSwipe.enabled = true;
		wagonBoxFingerTap.enabled = false;
		NGUITools.PlayDialogRandom(wagonPushMeDialogue);
	}
	
	/// <summary>
	/// Releases the movement lock that SetStartStateForInteractiveObjectAnim applies to triggering
	/// interactions.
	/// </summary>
	protected override void On_DefaultSM_IdleState_Entered()
	{
		aiPath.canMove = true;
	}

	protected override void On_DefaultSM_WalkState_Entered()
	{
		// Turn on movement during our walking animation
		aiPath.canMove = true;
	}
}
