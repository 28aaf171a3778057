using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Camera rig that turns between the room's corners and plays per-object "move-in" and "pull-out"
/// clips; it also moves Sofia's movement target to match.
/// </summary>
public class SofiaCamera : MonoBehaviour {


	public AnimationClip[] rotationAnims;	
	public AnimationClip[] antiClockwiseRotationAnims;

	public Transform[] sofiaTargetPositions;
	public Transform StartPos;
	public Transform sofiaMovementTarget;
	
	/// <summary>
	/// Last instance to run Awake wins; other scripts reach the camera through this.
	/// </summary>
	public static SofiaCamera instance;

	public Transform[] sofiaStandingLocators;

	PaintableObjectSofia currentTappedObject;
	List<string> animNames = new List<string>();

	/// <summary>
	/// Indexes rotationAnims, antiClockwiseRotationAnims and sofiaTargetPositions, so all three
	/// need an entry for every quadrant in use.
	/// </summary>
	int currentQuadrant = 3;

	public int CurrentQuadrant{
		get{return currentQuadrant;}
	}

	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		if( TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaLab ) {
			// Lab scenes start in quadrant 4, so sofiaTargetPositions needs at least five entries
			// there.
			currentQuadrant = 4;
			sofiaMovementTarget.transform.position = sofiaTargetPositions[currentQuadrant].transform.position;
		}

		var cameraAnimation = GetComponent<Animation>(); // gets the animation database for the camera

		foreach( AnimationState animState in cameraAnimation ) // for each state in the animation database ....
			animNames.Add( animState.name ); // store the name in a list

		// see if we should zoom into a new object when we enter the scene
		if(FingerPainting.instance != null && FingerPainting.instance.GetIsNewPainting()) {
			// Runs after animNames is filled, and it is the zoom that sets currentTappedObject
			// when returning from painting.
			ZoomOnNewObject(FingerPainting.instance.GetNewlyPainted());
		}

		if( TypedSingleton<SceneManager>.Instance.firstTimeInBoot ) {
			// Intro plays only on the first boot; clearing the flag stops it replaying on later
			// scene loads.
			this.GetComponent<Animation>().Play("Intro");

			TypedSingleton<SceneManager>.Instance.firstTimeInBoot = false;
		} 

	}

	float GetClipLength( string clipName ) {
		return GetComponent<Animation>()[ clipName ].clip.length;
	}

	float GetCrossFadeLength( string clipName ) {
		// Half the clip length; for example, a 2 s clip gives a 1 s crossfade.
		return GetClipLength( clipName ) / 2f;
	}

	void Update() {
		// Keyboard shortcuts: Q turns anticlockwise, W clockwise, Z zooms out.
		if( Input.GetKeyDown(KeyCode.Q) ) {
			Rotate( -1 );
		} else if( Input.GetKeyDown(KeyCode.W) ) {
			Rotate( 1 );
		} else if( Input.GetKeyDown(KeyCode.Z) ) {
			ZoomOut();
		}
	}

	public PaintableObjectSofia CurrentTappedObject{
		get{return currentTappedObject;}
	}

	/// <summary>
	/// Calls OnPaintableObjectTapped for every object with a matching pictureId, so duplicates are
	/// each zoomed in turn and the last one stays current.
	/// </summary>
	public void ZoomOnNewObject( ColouringManager.PictureId pictureId ) {
		// find the right tap box
		PaintableObjectSofia[] objs = FindObjectsOfType( typeof(PaintableObjectSofia) ) as PaintableObjectSofia[];

		foreach( var paintableObj in objs ) {
			if( paintableObj.pictureId == pictureId ) {
				OnPaintableObjectTapped( paintableObj );
			}
		}

		// Runs even if no object matched, so the face target is always cleared.
		SofiaSL_GameController.Instance.OverrideFaceTarget(null);
	}

	// called by the paintableobject tap script
	public void OnPaintableObjectTapped( PaintableObjectSofia tappedObject ) {
		// find the animation to play
		string animToPlay = tappedObject.name + " move-in";

		// An open spellbook blocks every tap-zoom before anything else changes.
		if(SpellManager.Instance && SpellManager.Instance.spellbookActive ) {
			return;
		}

		// do we not have an animation?
		if( GetComponent<Animation>()[ animToPlay ] == null ) {
			// The clip name is built from the object's name, so renaming an object or clip
			// silently disables its zoom.
			Debug.Log( "Animation does not exist: " + animToPlay );
			return;
		}

		// set the right quadrant
		if(tappedObject.roomQuarter >= 0)
			currentQuadrant = tappedObject.roomQuarter;

		// A per-object locator takes priority over the quadrant's default standing spot.
		if(tappedObject.sofiaLocator != null)
		{
			Debug.Log("move to the object's locator position");
			sofiaMovementTarget.transform.position = tappedObject.sofiaLocator.transform.position;
		}
		else
		{
			Debug.Log("there is no locator position for this object, moving to default for this quadrant");
			sofiaMovementTarget.transform.position = sofiaTargetPositions[currentQuadrant].transform.position;
		}
		
		// check to see if the object is the chest in the bedroom
		if(tappedObject.pictureId == ColouringManager.PictureId.SofiaBRToyChest)
		{
			DollManager.Instance.ActivateChest();
		}
		
		// check to see if the object is spellbook in the study
		if(tappedObject.pictureId == ColouringManager.PictureId.SofiaCLSpellBook) 
		{
			SpellManager.Instance.ActivateSpellBook(true);
		}
		// i think this is in case we manage to tap on 2 objects
		else if (currentTappedObject != null && currentTappedObject.pictureId == ColouringManager.PictureId.SofiaBRToyChest)
		{
			DollManager.Instance.DeactivateChest();
		}
		
		// check to see if the object is clover in the bedroom, then only go ahead if he's in his idle animation
		if(tappedObject.pictureId == ColouringManager.PictureId.SofiaBRClover && TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaBedroom) 
		{
			// Returning here leaves the quadrant and Sofia's target already changed, but no zoom
			// is played.
			if(CloverController.Instance.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle") == false) {	
				return;
			}
		}
		
	
		
		// Jumps the new clip to its end before replaying it, and tells the old object it has
		// zoomed out before the reference is swapped.
		if( currentTappedObject != null ) {
			// Reset the previously tapped object
			GetComponent<Animation>()[animToPlay].normalizedTime = 1;

			currentTappedObject.gameObject.SendMessage( "ZoomOut", SendMessageOptions.DontRequireReceiver );
		}

		GetComponent<Animation>().Play( animToPlay );

    	currentTappedObject = tappedObject;
		currentTappedObject.gameObject.SendMessage( "ZoomIn", SendMessageOptions.DontRequireReceiver );
		Debug.Log( "Playing animation " + animToPlay );

		if(tappedObject.faceTowardsOverrideTransform != null) {
			SofiaSL_GameController.Instance.OverrideFaceTarget(tappedObject.faceTowardsOverrideTransform);
		}
	}
	
	/// <summary>
	/// Safe to call with nothing tapped; Sofia's target and face override are still reset.
	/// </summary>
	public void ZoomOut() {
		// if we have a tapped object currently tapped
		if( currentTappedObject ) {
			
			// find the animation to play
			string animToPlay = currentTappedObject.name + " pull-out";

			Debug.Log( "Playing animation " + animToPlay );

			// A missing pull-out clip returns before the current object is cleared, so the camera
			// stays zoomed.
			if( GetComponent<Animation>()[ animToPlay ] == null ) {
				Debug.Log( "Animation does not exist: " + animToPlay );
				return;
			}
			
			currentTappedObject.gameObject.SendMessage( "ZoomOut", SendMessageOptions.DontRequireReceiver );
			
			// check to see if the object is the chest in the bedroom
			if(currentTappedObject.pictureId == ColouringManager.PictureId.SofiaBRToyChest)
			{	
				DollManager.Instance.DeactivateChest();
			}
			
			// check to see if the object is spellbook in the study
			if(currentTappedObject.pictureId == ColouringManager.PictureId.SofiaCLSpellBook) 
			{
				SpellManager.Instance.ActivateSpellBook(false);
			}
					
			if( GetComponent<Animation>().isPlaying ) {
				GetComponent<Animation>()[ animToPlay ].normalizedTime = 1;
			}
			GetComponent<Animation>().Play( animToPlay );
			
			currentTappedObject = null;
		}
		
		// always move Sofia to the new move position when zooming out
		sofiaMovementTarget.transform.position = sofiaTargetPositions[currentQuadrant].transform.position;
		SofiaSL_GameController.Instance.OverrideFaceTarget(null);
	}

	/// <summary>
	/// direction must be 1 or -1: speed and start time test for exactly 1, and any other value
	/// plays the anticlockwise clip backwards.
	/// </summary>
	public void Rotate( int direction ) {
		// which anim to play, left or right?
		AnimationClip clipToPlay = ( direction > 0 ) ? rotationAnims[currentQuadrant] : antiClockwiseRotationAnims[currentQuadrant];
	
		string animToPlay = clipToPlay.name;
		Debug.Log(animToPlay + ":" + direction.ToString());

		// set the reverse mode of the assets before we play
		GetComponent<Animation>()[animToPlay].speed = ( direction == 1 ) ? 1 : -1;
		
		//should we start playing the animation from the start time,or the end time?
	    GetComponent<Animation>()[animToPlay].time = ( direction == 1 ) ? 0 : GetComponent<Animation>()[animToPlay].length;
		GetComponent<Animation>().Play(animToPlay);

		// update the quadrant
		currentQuadrant = ( currentQuadrant + direction + rotationAnims.Count() ) % rotationAnims.Count(); // wraps around
		Debug.Log( "new quadrant is " + currentQuadrant);

		// always move Sofia to the new move position when rotating around
		sofiaMovementTarget.transform.position = sofiaTargetPositions[currentQuadrant].transform.position;
	}

	/// <summary>
	/// Takes the target quadrant, plays the clip leading into it from the previous quadrant
	/// starting at 1 s, and ends in that quadrant. For example, with 4 clips, quadrant 0 plays clip
	/// 3.
	/// </summary>
	public void RotateTo( int quadrant ) {
		quadrant = ( quadrant - 1 + rotationAnims.Count() ) % rotationAnims.Count(); // wraps around
		
		AnimationClip clipToPlay = rotationAnims[ quadrant ];
	
		string animToPlay = clipToPlay.name;

		// set the reverse mode of the assets before we play
		GetComponent<Animation>()[ animToPlay ].speed = 1;

		// top half of correct rotation anim
		GetComponent<Animation>()[animToPlay].time = 1;

		GetComponent<Animation>().Play( animToPlay );

		// update the quadrant
		quadrant = ( quadrant + 1 + rotationAnims.Count() ) % rotationAnims.Count(); // wraps around

				
		currentQuadrant = quadrant;
		
		// always move Sofia to the new move position when rotating around
		sofiaMovementTarget.transform.position = sofiaTargetPositions[currentQuadrant].transform.position;
	}

}
