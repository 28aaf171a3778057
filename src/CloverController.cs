/*
 * Runs Clover's idle chat, a hide-and-seek game and, in the lab, a magic sequence that swaps
 * Clover's model for a prop and back. Start bumps SceneManager's hideAndSeekCounter and starts
 * hiding once it reaches 5. Three taps on an idle Clover also start it. While she hides, Update
 * plays prompts and gives up after 45 seconds, and a tap reveals her. DoTransform, DoneAppear and
 * DoneVanish are called from outside, the last two through CloverMagicProp. isTransition blocks
 * lab taps until each step finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CloverController : MonoBehaviour {

	public static CloverController Instance;
	/// <summary>
	/// The number of increments of hideAndSeekCounter needed before Start begins a round.
	/// </summary>
	private const int hideAndSeekTrigger = 5;

	public Transform[] sofiaLocators;
	public Transform[] cameraLocators;
	public Camera hideAndSeekCam;
	public Animation armoireAnimation;
	public AudioClip[] hideSFXClips;
	public AudioClip initHideSFXClip;
	private int hidingSpotIndex;
	bool isHiding;
	float hidingTimer;
	/// <summary>
	/// Seconds Clover stays hidden before Update gives up and reveals the spot itself.
	/// </summary>
	float hidingTimerLimit = 45.0f;
	private int foundCount;

	private bool giveupHiding;

	private string[] dollAnimClips = new string[]{
		"PlayA",
		"PlayB",
		"PlayC",
		"PlayD"
	};

	/// <summary>
	/// Indexes line up with sofiaLocators, cameraLocators and hideSFXClips. DoneHiding and
	/// HideAgain add "Found" to the name for the reveal clip, for example Hide3Found.
	/// </summary>
	private string[] hidingAnimClips = new string[]{
		"Hide1",
		"Hide2",
		"Hide3",
		"Hide4",
		"Hide5",
		"Hide6",
		"Hide7",
		"Hide8",
		"Hide9"
	};

	public DollManager.DialogPairs[] hideInitClips;
	public AudioClip[] firstFindClips;
	public AudioClip[] secondFindClips;
	public AudioClip[] foundClips;
	public AudioClip[] idleHidingClips;
	public AudioClip[] tappedClips;

	private Animator anim;

	private int idleTapCount;
	
	private float idleTimer;
	public float idleLimit = 15.0f;
	public DollManager.DialogPairs[] labDialogClips;
	public bool isLab;
	public GameObject cedricModel;

	public GameObject ballParticlesLocator;
	public GameObject magicParticles;
	
	void Awake () {
		Instance = this;

		anim = GetComponent<Animator>();
	}

	void Start () {
		// Incremented on every Start. The lab resets the counter to zero, so hiding never begins
		// there from Start.
		TypedSingleton<SceneManager>.Instance.hideAndSeekCounter++;

		if(isLab){
			TypedSingleton<SceneManager>.Instance.hideAndSeekCounter = 0;
		}

		if(TypedSingleton<SceneManager>.Instance.hideAndSeekCounter >= hideAndSeekTrigger){
			StartCoroutine("StartHiding");
		}
	}
	
	public AudioClip[] cedricAppearDialog;
	public AudioClip[] cedricDisappearDialog;

	public bool isCloverHiding{
		get{ return isHiding;}
	}

	void Update(){
		if(isHiding) {
			idleTimer += Time.deltaTime;
			// With idleLimit 15, a prompt is tried every 15 seconds and skipped if another dialog
			// is playing.
			if(idleTimer >= idleLimit) {
				idleTimer = 0;
				
				if(!NGUITools.isDialogPlaying()) {
					NGUITools.PlayDialogRandom(idleHidingClips);
				}
			}

			hidingTimer += Time.deltaTime;

			// DoneHiding clears isHiding before its first yield, so this starts the coroutine only
			// once.
			if(hidingTimer > hidingTimerLimit) {
				giveupHiding = true;
				StartCoroutine("DoneHiding");
			}
		}
	}

	public void NewIdle() {
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
			// The integer Random.Range excludes its maximum, so idleIndex is 0, 1 or 2.
			int idleIndex = Random.Range(0, 3);
			
			anim.SetFloat("idleIndex", idleIndex);
		}
	}

	public void BallTapped(){
		Debug.Log("Tapped the crystal ball");
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("idleLab")) {
			anim.Play("TapBall");
			NGUITools.PlaySound(wandBallSFX);

			if(cedricModel.activeSelf){
				NGUITools.PlayDialogRandom(cedricDisappearDialog);
			}
		}
	}

	public void TapBall(){
		// Toggles Cedric. Particles spawn both when he appears and when he disappears, but the
		// poof sounds differ.
		cedricModel.SetActive(!cedricModel.activeSelf);

		NGUITools.AddChild(ballParticlesLocator, magicParticles);
		if(cedricModel.activeSelf){
			NGUITools.PlaySound(cedricPoofAppear);

			NGUITools.PlayDialogRandom(cedricAppearDialog);
			CedricController.Instance.gameObject.GetComponent<Animator>().Play("Reveal");
		}else{
			NGUITools.PlaySound(cedricPoofDisappear);
		}
	}

	public void PlayHidingPrompt(){
		NGUITools.PlayDialogRandom(idleHidingClips);
	}

	public void CloverTapped() {
		if(isHiding) {
			foundCount++;

			if(foundCount < 1) {
				StartCoroutine("HideAgain");
			} else {
				StartCoroutine("DoneHiding");
			}

			
		} else if(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
			idleTapCount++;
			// The first two taps on an idle Clover play Talk1 to Talk3 at random. The third tap
			// resets the count and starts hiding.
			if(idleTapCount < 3) {
				int talkIndex = Random.Range(0, 3) + 1;
				anim.Play("Talk" + talkIndex);
				
				NGUITools.PlayDialogRandom(tappedClips);
	
			} else {
				idleTapCount = 0;
				StartCoroutine("StartHiding");
			}
		}

		// isTransition stays set while an animation or dialog pair runs, so lab taps are ignored
		// until DoneAppear, DoneVanish or PlayDialogPair clears it.
		if(isLab && !isTransition){

			if(!isTransformed){
				interactionType++;
				interactionType %= 2;
			}
			interactionType = 0;

			// If Clover is not transformed, magicStart plays. If she is, the current prop plays
			// vanish, and that leads to DoneVanish through CloverMagicProp.
			if(interactionType == 0 ){
				if(!isTransformed){
					GetComponent<Animator>().Play("magicStart");
					isTransition = true;
					NGUITools.PlaySound(wandUpSFX);

				}

				if(isTransformed){
					interactionType = 0;

					magicProps[currentMagicProp].GetComponent<Animator>().Play("vanish");
					isTransition = true;
				}

			}else{
				StartCoroutine("PlayDialogPair");
			}
		}
	}

	private int activeDialogPair;

	IEnumerator PlayDialogPair(){
		isTransition = true;
		// The index advances before playing, so with 3 pairs the order is 1, 2, 0, 1. Each entry
		// needs two clips, and each clip is waited out for its own length.
		activeDialogPair++;
		activeDialogPair %= labDialogClips.Length;
		NGUITools.PlayDialog(labDialogClips[activeDialogPair].dialog[0]);
		yield return new WaitForSeconds(labDialogClips[activeDialogPair].dialog[0].length);
		NGUITools.PlayDialog(labDialogClips[activeDialogPair].dialog[1]);
		yield return new WaitForSeconds(labDialogClips[activeDialogPair].dialog[1].length);
		isTransition = false;
	}

	public GameObject[] magicProps;

	private int currentMagicProp;
	bool isTransformed;
	bool isTransition;

	public Renderer cloverRenderer;

	public AudioClip[] magicWandClips;

	public AudioClip wandUpSFX;
	public AudioClip wandDownSFX;
	public AudioClip wandBallSFX;

	public AudioClip cloverPoof;
	public AudioClip cedricPoofAppear;
	public AudioClip cedricPoofDisappear;

	public GameObject particlesLocator;

	int interactionType;

	public void DoTransform(){
		NGUITools.PlaySound(cloverPoof);
		// Hides Clover's own renderer and shows the current prop in her place.
		// CloverMagicProp.OnAppearComplete later calls DoneAppear.
		cloverRenderer.enabled = false;
		NGUITools.AddChild(particlesLocator, magicParticles);
		magicProps[currentMagicProp].SetActive(true);
		magicProps[currentMagicProp].GetComponent<Animator>().Play("appear");
	}

	public void DoneAppear(){
		isTransformed = true;
		isTransition = false;
	}

	public void DoneVanish(){
		NGUITools.PlaySound(cloverPoof);
		NGUITools.PlaySound(wandDownSFX);
		cloverRenderer.enabled = true;
		GetComponent<Animator>().Play("magicEnd");
		isTransformed = false;
		isTransition = false;
		NGUITools.PlayDialog(magicWandClips[currentMagicProp]);
		NGUITools.AddChild(particlesLocator, magicParticles);
		// The prop is deactivated at the end of the frame, and then the index advances. Props and
		// their magicWandClips cycle; with 3 props the order is 0, 1, 2, 0.
		StartCoroutine("DisableActiveProp");

	}

	IEnumerator DisableActiveProp(){
		yield return new WaitForEndOfFrame();
		magicProps[currentMagicProp].SetActive(false);
		currentMagicProp = (currentMagicProp+1)%magicProps.Length;
	}

	IEnumerator DoneHiding() {
		isHiding = false;
		
		// Spot 5 uses the armoire. On a give-up reveal its doors open first and close again once
		// the found animation reaches HidingStandby.
		if(giveupHiding && hidingSpotIndex == 5) {
			armoireAnimation.Play("Open");
		}

		hideAndSeekCam.transform.parent = cameraLocators[hidingSpotIndex];
		hideAndSeekCam.transform.localPosition = Vector3.zero;
		// The camera sits on the spot's locator, turned -90 degrees about Y relative to it.
		hideAndSeekCam.transform.localRotation = Quaternion.Euler(0, -90, 0);

		hideAndSeekCam.enabled = true;

		SofiaSL_GameController.Instance.FinishHideAndSeek(sofiaLocators[hidingSpotIndex]);

		NGUITools.PlayDialogRandom(foundClips);

		NGUITools.PlaySound(hideSFXClips[hidingSpotIndex]);

		anim.Play(hidingAnimClips[hidingSpotIndex] + "Found");
		
		// Polls each frame until the base layer reaches HidingStandby, then hands control back to
		// the AI and returns to Idle.
		while(!anim.GetCurrentAnimatorStateInfo(0).IsName("HidingStandby")) {
			yield return null;
		}

		if(giveupHiding && hidingSpotIndex == 5) {
			giveupHiding = false;
			armoireAnimation.Play("Close");
		}

		hideAndSeekCam.enabled = false;
		
		SofiaSL_GameController.Instance.RestoreAI();
		
		anim.Play("Idle");
		
	}

	List<int> pastHidingSpots = new List<int>();
	
	IEnumerator StartHiding() {
		hidingTimer = 0;
		// Each round starts with an empty history, and spots chosen later in the round are
		// avoided.
		pastHidingSpots.Clear();

		// Locator 2 sets the opening camera view and the spot passed to StartHideAndSeek.
		hideAndSeekCam.transform.parent = cameraLocators[2];
		hideAndSeekCam.transform.localPosition = Vector3.zero;
		hideAndSeekCam.transform.localRotation = Quaternion.Euler(0, -90, 0);
		hideAndSeekCam.enabled = true;

		anim.Play("HidePrepIdle");

		SofiaSL_GameController.Instance.StartHideAndSeek(sofiaLocators[2]);

		yield return null;
		
		SofiaCamera.instance.ZoomOut();
		
		int dialogIndex = Random.Range(0, hideInitClips.Length);
		NGUITools.PlayDialog(hideInitClips[dialogIndex].dialog[0]);

		// The pair's second clip plays after the first clip's length. A fixed 3-second pause
		// follows before a spot is picked.
		yield return new WaitForSeconds(hideInitClips[dialogIndex].dialog[0].length);

		anim.Play("HideStart");
		SofiaSL_GameController.Instance.CoverEyes();
		NGUITools.PlaySound(initHideSFXClip);
		NGUITools.PlayDialog(hideInitClips[dialogIndex].dialog[1]);

		yield return new WaitForSeconds(3);
		

		bool isNewSpot = true;
		bool firstRun = true;
		// Redraws until the index is not in pastHidingSpots; firstRun forces at least one draw.
		// The draw covers 0 to 8 for the nine hiding clips.
		while(!isNewSpot || firstRun) {
			firstRun = false;
			isNewSpot = true;
			hidingSpotIndex = Random.Range(0, hidingAnimClips.Length);
			foreach(int oldIndex in pastHidingSpots) {
				if(oldIndex == hidingSpotIndex) {
					isNewSpot = false;
				}
			}

		}

		pastHidingSpots.Add(hidingSpotIndex);

		SofiaSL_GameController.Instance.RestoreAI();
		hideAndSeekCam.enabled = false;
		anim.Play(hidingAnimClips[hidingSpotIndex]);

		isHiding = true;
		// Resetting here means five more increments are needed before Start triggers hiding again.
		TypedSingleton<SceneManager>.Instance.hideAndSeekCounter = 0;
	}

	IEnumerator HideAgain() {
		hideAndSeekCam.transform.parent = cameraLocators[hidingSpotIndex];
		hideAndSeekCam.transform.localPosition = Vector3.zero;
		hideAndSeekCam.transform.localRotation = Quaternion.Euler(0, -90, 0);

		hideAndSeekCam.enabled = true;

		NGUITools.PlayDialogRandom(firstFindClips);
		anim.Play(hidingAnimClips[hidingSpotIndex] + "Found");
		
		while(!anim.GetCurrentAnimatorStateInfo(0).IsName("HidingStandby")) {
			yield return null;
		}

		bool isNewSpot = true;
		bool firstRun = true;
		// This is the same rejection draw as in StartHiding, so no spot repeats within a round.
		while(!isNewSpot || firstRun) {
			firstRun = false;
			isNewSpot = true;
			hidingSpotIndex = Random.Range(0, hidingAnimClips.Length);
			foreach(int oldIndex in pastHidingSpots) {
				if(oldIndex == hidingSpotIndex) {
					isNewSpot = false;
				}
			}
			
		}
		
		pastHidingSpots.Add(hidingSpotIndex);

		hideAndSeekCam.enabled = false;
		anim.Play(hidingAnimClips[hidingSpotIndex]);
	}
	
	public void PlayBounce(){
		anim.Play("Bounce");
		
	}

	public void PlayDollSequence(int index){
		// index must be 0 to 3 to match dollAnimClips.
		anim.Play(dollAnimClips[index]);
	}
	
	public void PlayDolls(){
		anim.Play("DollIdle");
	}
	
	public void StopDolls(){
		anim.Play("Idle");
	}
	

	public void GetOnBed(){
		anim.Play("GetOnBed");
	}

	public void SetBounceTimer(float timer){
		anim.SetFloat("bounceTimer", timer);
	}

	public void GetOffBed(){
		anim.Play("GetOffBed");
	}

	public void PlayVoiceOverAnim(string name){
		// Plays on animator layer 1, so the base layer's state is not changed by this call.
		anim.Play(name, 1);
	}

}
