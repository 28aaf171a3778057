using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Controller for the doctor: routes taps and drags to walking, stool rolling and object
/// interactions, and loads lip-sync voice-over clips onto the face bones.
/// </summary>
[AddComponentMenu("Sage/Game/DocSL_GameController")]
public class DocSL_GameController : DocSL_BaseController {
	
	AIPath aiPath;
	public static DocSL_GameController instance;
	
	public AudioClip[] newDocPaintClips;
	public AudioClip[] newPaintClips;
	public AudioClip[] docTapDialogClips;
	Vector3 cachedPosition = new Vector3();
	// The following transforms must be prepared in advance
	public Transform fixLambieLocator;
	public Transform fixMarvinLocator;
	
	// Must be instantiated as these are situational
	public GameObject cameraPrefab; // Used for Lambie
	public GameObject marvinCamPrefab;
	GameObject fixCamInstance;
	
	// Stool
	public GameObject stoolObject;
	public GameObject ERparent;
	bool onStool=false;
	public Collider stoolDocCollider;
	public AudioClip[] stoolSFX;
	AudioSource stoolAudio;
	public Collider stoolFloorCollider;
	public AudioClip[] stoolRollDialogClips;
	public AudioClip[] footstepClips;
	public GameObject beanBag;
	public AudioClip tapAudioClip;
	
	// Mouth
	public Transform faceRootBone;
	
	public MeshRenderer circleHighlightRenderer;
	
	[System.Serializable]
	public class EnvironmentInteraction {
		public Collider trigger;
		public Collider fingerTapCollider;
		public Collider[] fingerTapColliders;
		public Animation environmentAnimation;
		public string environmentAnimationName; // may be null, if we have multiple
		public string sageTriggerName;
		public AudioClip audioClip; // The ambient audio associated with the object
		public AudioClip triggerAudio; // triggered on run into
		public AudioClip[] fingerTapDialogs; // triggered on finger tap - may vary between arrays of dialog
		
		/// <summary>
		/// Shallow copy: the clone shares the colliders, animation and clip arrays with its source,
		/// so only fields reassigned on the clone are independent.
		/// </summary>
		public EnvironmentInteraction Clone () {
			return (EnvironmentInteraction)this.MemberwiseClone();
		}
	}
	
	/// <summary>
	/// Code indexes this array by position (2 cuddle, 3 stool, 4 stop-on-stool), so inspector order
	/// matters, though Start replaces it with the expanded list.
	/// </summary>
	public EnvironmentInteraction[] interactions;
	
	// Turn array of EnvironmentInteraction objects into an array
	// where each item has a single finger tap collider, for easier lookup
	private static EnvironmentInteraction [] ExpandHierarchicalInteractionColliders (EnvironmentInteraction [] interactions)
	{
		var interactionList = System.Linq.Enumerable.ToList (interactions);

		var singleInteractionsList = new List<EnvironmentInteraction> ();
		
		foreach (var interaction in interactionList) {
			// An entry with a non-empty fingerTapColliders array ignores its single
			// fingerTapCollider; one with an empty array yields one item, even if its collider is
			// null.
			var fingerTapCollidersToConvert = new Collider [] { interaction.fingerTapCollider };
			if (interaction.fingerTapColliders.Length > 0) {
				fingerTapCollidersToConvert = interaction.fingerTapColliders;
			}
			
			foreach (var collider in fingerTapCollidersToConvert) {
				// Each tap collider gets its own entry so OnTap can match one collider to one
				// entry; for example, an entry with three colliders becomes three entries.
				var newItem = interaction.Clone (); // shallow clone!
				newItem.fingerTapCollider = collider;
				singleInteractionsList.Add (newItem);
			}
		}
		
		interactions = singleInteractionsList.ToArray ();
		return interactions;
	}
	
	void Awake(){
		base.Awake();
		instance = this;
	}
	
	public void StartCuddleInteraction(){
		StartInteraction(interactions[2]);
	}
	
	public void StartStoolInteraction(){
		StartInteraction(interactions[3]);
	}
	void Start(){

		
		stoolAudio = gameObject.AddComponent<AudioSource>();
		stoolAudio.volume = NGUITools.soundVolume;
		GetComponent<AudioSource>().clip = stoolSFX[0];
		aiPath = gameObject.GetComponent<AIPath>();
		base.Start();
	   
	// Triggers start disabled and StartInteraction enables one only when the doctor is sent to it,
	// so walking through them by chance does nothing.
	foreach(EnvironmentInteraction i in interactions)
	{		
	   if(i.trigger){
	      i.trigger.enabled = false;
	   }
	}
	
	// "lastActiveClubhouseScene" is used as part of the transition from clubhouse to VR room,
	// if this is the first instance of a newborn patient and we are loading in the clubhouse
	// normally. Since this is the end state, this will notify the system this is no longer
	// required.
	if (SceneManager.Instance)
		SceneManager.Instance.lastActiveClubhouseScene = SceneManager.Instance.currentlySelectedScene;

	
	// Expansion runs after triggers are disabled and before any tap is handled; entries with
	// several tap colliders shift later indexes, so fixed indexes are only right while earlier
	// entries use at most one.
	interactions = ExpandHierarchicalInteractionColliders (interactions);
			
			// A value of 2 selects the doctor's own repaint lines and 1 the generic ones; any
			// other value plays nothing.
			if (MagicWandSound.docPaintedNew == 2)
			{
				NGUITools.PlayDialogRandom(newDocPaintClips);
			}
			else if (MagicWandSound.docPaintedNew == 1)
		{
				NGUITools.PlayDialogRandom(newPaintClips);
		}
	}

	public AIPath GetDocAI(){
	return aiPath;
	}

		

	//this is the animation speed
	public override void Update() {
     
		// Normalized speed: at aiPath.speed 60 a velocity of 30 gives 0.5. While walking it is
		// forced to 0 when movement is disabled, so the walk animation stops during cutscenes; on
		// the stool the real ratio is always used.
		float calculatedSpeed = GetComponent<CharacterController>().velocity.magnitude;
		float maxSpeed = aiPath.speed;
	  
		if(!onStool) {
	    	Speed = aiPath.canMove ? calculatedSpeed / maxSpeed : 0;
	  	}
	  	else {
	  		Speed = calculatedSpeed / maxSpeed;
	  	}

		base.Update();
		
	}

	  void OnEnable() {
		EasyTouch.On_SimpleTap += OnTap;
		EasyTouch.On_Drag += OnDrag;
	  }

	  void OnDisable() {
		EasyTouch.On_SimpleTap -= OnTap;
		EasyTouch.On_Drag -= OnDrag;
	  }

	  void OnDestroy() {
		if (instance == this)
			instance = null;
		
		base.OnDestroy();
	  }
	
	public bool GetIsOnStool(){
		return onStool;
	}

	void OnDrag(Gesture gesture){

		if(!gesture.pickObject){
			return;
		}
		
		if(gesture.pickObject.tag != "Floor"){
			return;
		}
		
		// Drag only steers while idle or rolling on the stool; the hit point becomes the
		// pathfinding target.
		if(GetStateMachineCurrentState("Default") == "StoolIdle" ||
			Get_DefaultSM_CurrentState() == "StoolRoll") { // Only allow dragging while rolling
			
	      	Ray ray	= Camera.main.ScreenPointToRay(gesture.position);
			RaycastHit hit;
			
			gesture.pickObject.GetComponent<Collider>().Raycast(
					ray,
					out hit, 
					Mathf.Infinity);

				// Raycast leaves hit at its default when it misses, so a zero point is treated as
				// a miss and the target is left alone.
				if (hit.point != Vector3.zero)
	      	aiPath.target.position = hit.point;
	    }
	}
	
	// If tap is on a fixing context, navigate to the desired locator and trigger
	void OnTap(Gesture gesture){
		
		if(!gesture.pickObject){
			return;
		}

		// While seated, tapping anything other than the doctor, her stool or the floor runs
		// interaction 4 and ends handling of this tap.
		if(onStool 
			&& gesture.pickObject != gameObject 
			&& gesture.pickObject != stoolDocCollider.gameObject
		  	&& gesture.pickObject.tag != "Floor"){ // Not dragging on floor, to stop on tapping doc with moving tap!
		  		StartInteraction(interactions[4]);
		  		return;
		}

  		if(gesture.pickObject.tag == "Floor"){
			if(GetStateMachineCurrentState("Default") == "StoolIdle" ||
				Get_DefaultSM_CurrentState() == "StoolRoll") { // Only allow dragging while rolling
		      	Ray ray	= Camera.main.ScreenPointToRay(gesture.position);
				RaycastHit hit;
				
				gesture.pickObject.GetComponent<Collider>().Raycast(
						ray,
						out hit, 
						Mathf.Infinity);
						
		      	if (hit.point != Vector3.zero)
		      		aiPath.target.position = hit.point;
		    }
  		}
	    // SingleOrDefault throws if two entries share a collider, so each tap collider may appear
	    // in only one expanded entry.
	    EnvironmentInteraction interaction =interactions.SingleOrDefault(i => i.fingerTapCollider == gesture.pickObject.GetComponent<Collider>());
		if (interaction != null)
		{
			Debug.Log("Clicked on: "+gesture.pickObject.GetComponent<Collider>().name);
			NGUITools.PlaySound(tapAudioClip);
			StartInteraction(interaction);
		}
	    
	    // Spin if tapped on doc
	    if(gesture.pickObject == gameObject){
	    	if(onStool){
				Trigger_StoolSpin();
			}
			else if(Get_DefaultSM_CurrentState() == "Idle"){ // Let's not interupt cutscenes or stool for this
				NGUITools.PlayDialogRandom(docTapDialogClips);
				Trigger_Trig_talk();
			}
	    }
	    
	    // Tapping the stool itself spins whether or not the doctor is seated on it.
	    if(stoolDocCollider && gesture.pickObject == stoolDocCollider.gameObject){
            Trigger_StoolSpin();
	    }
	}

	void MoveByZero() {
		base.transform.position += Vector3.zero;
	}
		
  
/// <summary>
/// Trigger entries send the doctor walking and do the work in OnTriggerEnter on arrival; the rest
/// play their animation and sounds at once.
/// </summary>
public void StartInteraction(EnvironmentInteraction interaction){

  if(interaction.trigger != null)
  { //triggeranim path
     // An interaction whose trigger object is inactive is ignored entirely.
     if(!interaction.trigger.gameObject.active){
        return;
     }
     
	  aiPath.target.position = interaction.trigger.transform.position;
	  interaction.trigger.enabled = true;
	  MoveByZero(); // Cheaty cheater to force a move so trigger event fires
  }
  else {
     // Handle non-trigger based events
     if(interaction.environmentAnimation != null) {
         interaction.environmentAnimation.Play();
     }
     NGUITools.PlaySound(interaction.triggerAudio);
     NGUITools.PlaySoundRandom(interaction.fingerTapDialogs);
  }

}

void SetStartStateForInteractiveObjectAnim(Transform locator, Animation objectAnim,	bool isTriggeringAnimation, string objectAnimName){
	// Keeps the doctor's own height and slides only in X and Z onto the locator over half a
	// second.
	Vector3 newPos = new Vector3(locator.position.x, transform.position.y, locator.position.z);
	transform.positionTo(0.5f, newPos);
	if(isTriggeringAnimation) {
	transform.eularAnglesTo(0.5f, locator.rotation.eulerAngles);
	}
	aiPath.target.position = locator.position;
	// Only entries with a state name rotate the doctor and freeze pathing; Idle or StoolIdle entry
	// turns movement back on.
	if(isTriggeringAnimation) {
	aiPath.canMove = false;
	}
	if(objectAnim) {
		// Cuddle is driven by the Lambie controller instead of this object's own animation, and a
		// running animation is not restarted.
		if(!objectAnim.isPlaying && objectAnimName != "Cuddle") {
			objectAnim.Play(objectAnimName);
			objectAnim[objectAnimName].time = 0;
		}
		if(objectAnimName == "Cuddle"){
			LambieSL_GameController.instance.Trigger_Trig_cuddle();
		}
	
	}
}
	   
	   
	void OnTriggerEnter(Collider other){
		Debug.Log("OnTrigerEnter");
        try
        {
    	  EnvironmentInteraction interaction = interactions.FirstOrDefault(i => i.trigger == other);
    	  if (interaction != null)
    	  {
              if(interaction == interactions[3]){ //stool
                 // The stool only starts when the camera is still in the Deco quadrant and nothing
                 // else was tapped since the walk began.
                 if(ExamRoomCamera.instance.CurrentQuadrant != ExamRoomCamera.Quadrant.Deco || // If we're not in the proper quadrant
                     ExamRoomCamera.instance.CurrentTappedObject){ // Or if an objec has been tapped
            		 Debug.Log("Cancelling stool as we're no longer in the proper quadrant");
                     return;
                 }
              }
		  	  Debug.Log("Entered trigger: "+interaction.trigger.name);
		      ForceState("Default",interaction.sageTriggerName,0.0f,false);
              SetStartStateForInteractiveObjectAnim(interaction.trigger.transform,interaction.environmentAnimation,!string.IsNullOrEmpty(interaction.sageTriggerName),interaction.environmentAnimationName);
              NGUITools.PlaySound(interaction.triggerAudio);
              NGUITools.PlaySoundRandom(interaction.fingerTapDialogs);
              // Disabled again so it fires once per StartInteraction; StartInteraction re-enables
              // it.
              other.enabled = false; // If we don't do this it'll happen repeatedly, especially when finger tapped
          	}
        }
        catch (System.Exception)
        {
            Debug.LogError("Couldn't find interaction for collider: " + other.name);
        }
	   }
	   
   public void WarpToPosition(Transform target) {
      transform.position = target.position;
   }

	public void PlayFootstep(){
      NGUITools.PlaySoundRandom(footstepClips);
	}
	
	protected override void On_DefaultSM_IdleState_Entered(){
		aiPath.canMove = true;
	}
	
	protected override void On_DefaultSM_StoolIdleState_Entered(){
        stoolDocCollider.enabled = true;
        circleHighlightRenderer.enabled = true;
		aiPath.canMove = true;
		stoolFloorCollider.enabled = true;
		// Parenting the stool to the doctor makes it roll along; GetOffStool exit returns it to
		// ERparent.
		stoolObject.transform.parent = gameObject.transform; // make temp child of main char
	}
	
	protected override void On_DefaultSM_GetOnStoolState_Entered() {
		onStool = true;
		var targetHighlightPos = circleHighlightRenderer.transform.position;
		// Lifts the highlight ring to a fixed height for the seated pose.
		targetHighlightPos.y = 10.4f;
		// Stool movement doubles walking speed and lookahead (60 to 120, 30 to 60); GetOffStool
		// restores the walking values.
		aiPath.speed = 120f;
		aiPath.pickNextWaypointDist = 60f;
		aiPath.forwardLook = 60f;
		aiPath.slowdownDistance = 40f;
		circleHighlightRenderer.transform.position = targetHighlightPos;
		
		ExamRoomCamera.instance.GetOnStool(); // Stop other tapped activity if any
	}
	
	protected override void On_DefaultSM_FixLambieState_Entered() {
		Debug.Log("Start anim");
		fixCamInstance = Instantiate(cameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// cachedPosition holds where the movement target is put back when the fix state exits.
		fixCamInstance.transform.parent = transform.parent; // make a child of ERParent to move the whole scene, rather then just the objects
		cachedPosition = LambieSL_GameController.instance.docTargetPosition.position;
		aiPath.canSearch = false;
		aiPath.canMove = false;
		// The movement target is zeroed for the duration of the fix scene.
		movementTarget.transform.position = Vector3.zero;
		movementTarget.transform.rotation = Quaternion.identity;
	}
	
	protected override void On_DefaultSM_FixLambieState_Exited() {
		Destroy(fixCamInstance);
		aiPath.canSearch = true;
		aiPath.canMove = true;
		movementTarget.transform.position = cachedPosition;
		LambieSL_GameController.instance.PlayFixedDialog();
		
			// After a fix, the paint menu opens on the fixed character's picture; a missing
			// PaintNewCharacter object throws here.
			var menu = GameObject.Find("PaintNewCharacter").GetComponent<NGUISwitchMenuPaintCharacter>();
			menu.SetActivePicture(ColouringManager.PictureId.DocLambie);
			menu.OnClick();
	}
	
	protected override void On_DefaultSM_FixMarvinState_Entered(){
		Debug.Log("start fix marvin anim");
		fixCamInstance = Instantiate(marvinCamPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		fixCamInstance.transform.parent = transform.parent; // make a child of ERParent to move the whole scene, rather then just the objects
		cachedPosition = fixMarvinLocator.position;
		aiPath.canSearch = false;
		aiPath.canMove = false;
		movementTarget.transform.position = Vector3.zero;
		movementTarget.transform.rotation = Quaternion.identity;
	}
	
	protected override void On_DefaultSM_FixMarvinState_Exited() {
		Destroy(fixCamInstance);
		aiPath.canSearch = true;
		aiPath.canMove = true;
		movementTarget.transform.position = cachedPosition;
		var menu = GameObject.Find("PaintNewCharacter").GetComponent<NGUISwitchMenuPaintCharacter>();
		menu.SetActivePicture(ColouringManager.PictureId.DocMarvin);
		menu.OnClick();
	}
	
    protected override void On_DefaultSM_GetOffStoolState_Exited(){
    	
    	stoolObject.transform.parent = ERparent.transform; // move stool back into main scene
		circleHighlightRenderer.enabled = false;
		// After leaving the stool the doctor is sent to the Deco quadrant's standing spot.
		ExamRoomCamera.instance.docMovementTarget.transform.position = ExamRoomCamera.instance.docTargetPositions[ExamRoomCamera.Quadrant.Deco].transform.position; 
    }

	protected override void On_DefaultSM_GetOffStoolState_Entered(){
		stoolDocCollider.enabled = false;
		stoolFloorCollider.enabled = false;
		onStool = false;
		ExamRoomCamera.instance.GetOffStool(); // Restore other tapped activity, if any
		aiPath.speed = 60f;
		aiPath.pickNextWaypointDist = 30f;
		aiPath.forwardLook = 30f;
		aiPath.slowdownDistance = 0f;
		
	}
	
	protected override void On_DefaultSM_StoolRollState_Entered() {
	        // Range(0,100) gives 0 to 99, so under 50 is an even chance of speaking.
	        if(Random.Range(0,100) < 50){ // Half talkative, half not
				NGUITools.PlayDialogRandom(stoolRollDialogClips);
			}
	       stoolAudio.clip = stoolSFX[0];
	       stoolAudio.loop = true;
	       stoolAudio.Play();
	}
	
	protected override void On_DefaultSM_StoolRollState_Exited() {
		stoolAudio.Stop();
	}
	
	protected override void On_DefaultSM_StoolSpinState_Entered() {
		
	    if(Random.Range(0,100) < 50){ // Half talkative, half not
			NGUITools.PlayDialogRandom(stoolRollDialogClips);
		}
	   stoolAudio.clip = stoolSFX[1];
	   stoolAudio.loop = false;
	   stoolAudio.Play();
	}
	protected override void On_DefaultSM_BBoBState_Exited(){
	}
	
	/// <summary>
	/// The wait pose is kept only if the current tapped object is the boo-boo picture; any other
	/// tap or none returns to idle.
	/// </summary>
	protected override void On_DefaultSM_BBoB_waitState_Entered(){
		// Set up interrupter to stop waiting anim, if we tap something else
		if(ExamRoomCamera.instance.CurrentTappedObject) {
			// If we've tapped something, don't play this anim now
			if(ExamRoomCamera.instance.CurrentTappedObject.pictureId != ColouringManager.PictureId.DocBooBoos){
				// Reset run stack
				Force_DefaultSM_IdleState(0.25f);
			}
		} else {
			// We've tapped somewhere else on the map / selected a menu
			Force_DefaultSM_IdleState(0.25f);
		}
	}
	
	
	///////////////////
	// VoiceOver Anims
	///////////////////
	
	public static void PlayVoiceOverAnim (SageController controller, string name){
		
		
		foreach(SageController sc in NGUITools.FindActive<SageController>())
		{
		Animation animationTarget = sc.animationTarget;
		foreach(AnimationState state in animationTarget)
		{

				// Anims may bleed over, so stop them right away
				if(state.name.StartsWith("dx_docpp_") && state.name != name) {
	 					Debug.Log("Stopping animation: "+state.name);
						animationTarget.Stop(state.name);
				}
			}
		}
		
		Debug.Log("Playing voice over anim for sample: "+name);

        Transform headRootTransform;
        string resourceName = null;
		
        DocSL_GameController doc = controller as DocSL_GameController;
        LambieSL_GameController lambie = controller as LambieSL_GameController;
        
        // Only the doctor and Lambie have lip-sync assets; other controllers play nothing.
        if (doc != null)
        {
            resourceName = "Doc@" + name;
            headRootTransform = doc.faceRootBone;
        }
        else if (lambie != null)
        {
            resourceName = "LambieFBX@" + name;
            headRootTransform = lambie.faceRootBone;
        }
        else // don't sing along
        {
            return;
        }
        
		GameObject prefab = null;
		try{
			prefab = ColouringManager.GetAsset(resourceName) as GameObject;
		}
		catch{
			Debug.Log("Missing animation asset: "+resourceName+" could not be found.");
		}
			
		if(!prefab){
			Debug.Log("Missing animation asset: "+resourceName+" could not be found.");
		}
		
		   if(prefab != null) {
           
   		   Transform[] subTransforms  = headRootTransform.GetComponentsInChildren<Transform>(); // get Transforms (bones)
   		   
   		   // Only face bones below the root, excluding ear bones, are driven, so the clip on layer
   		   // 1 blends over the body animation.
   		   subTransforms = subTransforms.Where(s=> s != headRootTransform && !s.name.Contains("ear") ).ToArray(); // Skip the root itself and the ear bones

           AnimationClip clip = prefab.GetComponent<Animation>().clip;
		   controller.animationTarget.AddClip(clip, name);
		   AnimationState state = controller.animationTarget[name];
		   state.layer = 1;
		   state.blendMode = AnimationBlendMode.Blend;
		   state.weight = 1;
		   state.enabled = false;
		   // Plays once and blends at full weight on layer 1, stopping any other clip on that
		   // layer.
		   state.wrapMode = WrapMode.Once;
		   foreach (Transform t in subTransforms) {
		   		state.AddMixingTransform(t); // Only process those bones
		   }
		   Debug.Log(controller.animationTarget[name].name + " loaded from resource file "+name+". Length check: "+ controller.animationTarget[name].length);
		   controller.animationTarget[name].enabled = true;
		   controller.animationTarget.Play(name,PlayMode.StopSameLayer);
           }
	}
}
