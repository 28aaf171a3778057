using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class handles all the movements in the examr room
/// </summary>
public class ExamRoomCamera : MonoBehaviour
{
	static public ExamRoomCamera instance;
 
    /// <summary>
    /// Animation clips for Clockwise rotation ER
    /// </summary>
    public AnimationClip[] rotationAnims;
 
    /// <summary>
    /// Animation clips for Anticlockwise rotation ER
    /// </summary>
    public AnimationClip[] antiClockwiseRotationAnims;

    /// <summary>
    /// Animation clips for Clockwise rotation WR
    /// </summary>
    public AnimationClip[] rotationAnimsWR;

    /// <summary>
    /// Animation clips for Anticlockwise rotation WR
    /// </summary>
    public AnimationClip[] antiClockwiseRotationAnimsWR;

    /// <summary>
    /// Transform Locators that tell the doctor where to stop after the camera has moved for ER
    /// </summary>
    public Transform[] docTargetPositions;

    /// <summary>
    /// Transform Locators that tell the doctor where to stop after the camera has moved for WR
    /// </summary>
    public Transform[] docTargetPositionsWR;

    /// <summary>
    /// Where will the doctor spawn in the WR
    /// </summary>
    public Transform WRStartPos;
 
    /// <summary>
    /// Where will the doctor spawn in the ER
    /// </summary>
    public Transform ERStartPos;

    /// <summary>
    /// The doc target position
    /// </summary>
    public Transform docMovementTarget;

    /// <summary>
    /// Animation names
    /// </summary>
    private List<string> animNames = new List<string>();
	/// <summary>
	/// Audio clips played when entering the waiting room
	/// </summary>
	public AudioClip[] toWRClips;
	
	/// <summary>
	/// Audio clips played when entering the exam room
	/// </summary>
	public AudioClip[] toERClips;

    /// <summary>
    /// Flag for checking if the room is ER or WR
    /// </summary>
    private bool isExamRoom = true;

    /// <summary>
    /// Flag for checking if the window is zoomed
    /// </summary>
    private bool windowZoomed = false;

    /// <summary>
    /// Flag for checking if a room transition is in progress
    /// </summary>
    private bool roomTransitionActive = false;
 
    /// <summary>
    /// array of the doc standing locators
    /// </summary>
    public Transform[] docStandingLocators;

    /// <summary>
    /// Index into the quadrant arrays, starting in quadrant 1 of the ER.
    /// </summary>
    private int currentQuadrant = 1;

    // The quadrant that holds the stool.
    public static class Quadrant { public const int Deco = 2; }
    
    /// <summary>
    /// Gets the current quadrant.
    /// </summary>
    /// <value>The current quadrant.</value>
    public int CurrentQuadrant
    {
        get { return currentQuadrant; }
    }

    public Collider toolBenchCollider;
    public Collider sinkAreaCollider;

	// On awake assign an instance to our static instance
	void Awake()
	{
		// Last instance to wake wins.
		instance = this;
	}

    void OnEnable()
    {
        // Logged on every enable, not only the first.
        Analytics.DMOAnalyticsPageView("exam_room");
    }

    void OnDisable()
    {
        // Restores touch input if the object is disabled while a room transition has it switched
        // off.
        EasyTouch.instance.enabled = true;
    }

	// Use this for initialization
	void Start()
	{
        // Save the animation names to a list
        foreach (AnimationState clip in this.GetComponent<Animation>())
        {
            animNames.Add(clip.name);
        }

        // Zoom on a newly painted object
        if (FingerPainting.instance != null && FingerPainting.instance.GetIsNewPainting())
        {
            // This runs before the scene check, so the room flag set by the tapped object is then
            // replaced by the selected scene. In the ER, the quadrant it sets is kept.
            ZoomOnNewObject(FingerPainting.instance.GetNewlyPainted());
        }

        if (SceneManager.Instance)
        {
            // Without a SceneManager, the camera starts in the ER.
            isExamRoom = (SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.DocER);
        }

        // Initiliaze the first world at the current quadrant
        if (isExamRoom)
        {
            DocSL_GameController.instance.WarpToPosition(docTargetPositions[currentQuadrant]);
            docMovementTarget.position = docTargetPositions[currentQuadrant].position;
        }
        else
        {
            // Jump straight to the end of the room transition when starting in the WR
            if (!GetComponent<Animation>().isPlaying)
            {
                string transitionName = "ER to WR";
                if (GetComponent<Animation>()[transitionName])
                {
                    // Setting normalizedTime to 1 before Play snaps the camera to the end of the
                    // transition, placing it in the WR without the animation.
                    GetComponent<Animation>()[transitionName].normalizedTime = 1;
                    GetComponent<Animation>().Play(transitionName);
                }
            }

            // The WR always starts at quadrant 0, whatever the quadrant was before.
            currentQuadrant = 0;
            DocSL_GameController.instance.WarpToPosition(docTargetPositionsWR[currentQuadrant]);
            docMovementTarget.position = docTargetPositionsWR[currentQuadrant].position;
        }
    }
	float GetClipLength(string clipName)
	{
		// Throws if no clip with this name is on the Animation component.
		return GetComponent<Animation>()[clipName].clip.length;
	}
 
	float GetCrossFadeLength(string clipName)
	{
		// Half the clip length; for example, a 2 s clip gives 1 s.
		return GetClipLength(clipName) / 2;
	}

	Vector3 cachedPosition;
	Quaternion cachedRotation;
	public void GetOnStool()
	{
		// Saved here so that GetOffStool can put the camera back. Update then keeps it at
		// stoolCamLocator each frame.
		cachedPosition = transform.position;
		cachedRotation = transform.rotation;
		onStool = true;
	}

	public void GetOffStool()
	{
		onStool = false;
		transform.position = cachedPosition;
		transform.rotation = cachedRotation;
	}
	public Transform stoolCamLocator;
	bool onStool = false;

    // Update is called once per frame
    void Update()
    {
        // Rotation
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Rotate(-1);
		}
		else if (Input.GetKeyDown(KeyCode.W))
		{
			Rotate(1);
		}
		// Zoom out
		else if (Input.GetKeyDown(KeyCode.Z))
		{
			ZoomOut();
		}

		if (onStool)
		{
			transform.position = stoolCamLocator.position;
			transform.LookAt(DocSL_GameController.instance.gameObject.transform.position);
			// After LookAt aims the forward axis at the doc, a 180° yaw turns it to point away.
			transform.rotation *= Quaternion.Euler(0, 180, 0);
		}
    }

	PaintableObject currentTappedObject;
    public PaintableObject CurrentTappedObject
    {
        get { return currentTappedObject; }
    }

    public void ZoomOnNewObject(ColouringManager.PictureId pictureId)
    {
        PaintableObject[] paintableObjects = FindObjectsOfType(typeof(PaintableObject)) as PaintableObject[];
        foreach (PaintableObject paintableObject in paintableObjects)
        {
            if (paintableObject.pictureId == pictureId)
            {
                OnPaintableObjectTapped(paintableObject);
            }
        }

        if (pictureId == ColouringManager.PictureId.DocMarvin)
        {
            // This second tap replaces any object matched above. Since currentTappedObject is then
            // set, the sink clip jumps to its end pose.
            OnPaintableObjectTapped(sinkAreaCollider.gameObject.GetComponent<PaintableObject>());
        }

        if (pictureId == ColouringManager.PictureId.DocLambie)
        {
            // Rotation follows the zoom, so the camera ends up in quadrant 1.
            RotateTo(1);
        }
    }

    public void OnPaintableObjectTapped(PaintableObject tappedObject)
    {
        // Find animation to play
        string animName = tappedObject.name + " move-in";
		
        if (tappedObject.name.Contains("Polaroid"))
        {
            // Remove(8) keeps "Polaroid" and the inserted "s" follows it, so every Polaroid object
            // shares one clip. For example, "Polaroid3" maps to "Polaroids move-in". This assumes
            // the name starts with "Polaroid".
            animName = tappedObject.name.Remove(8) + " move-in";
            animName = animName.Insert(8, "s");
        }
        if (tappedObject.name.Contains("paperSnowflake"))
        {
            // Keeps the first 14 characters ("paperSnowflake"), so every numbered snowflake shares
            // one clip.
            animName = tappedObject.name.Remove(14) + " move-in";
        }

        // Tapping the tool bench or the sink disables that collider and enables the other one. The
        // soap dispenser leaves both as they are. These changes are made before the clip check
        // below, so they stay even if no clip is found.
        if (tappedObject.name == toolBenchCollider.gameObject.name)
        {
            toolBenchCollider.enabled = false;
            sinkAreaCollider.enabled = true;
        }
        else if (tappedObject.name == sinkAreaCollider.gameObject.name)
        {
            animName = "Sink move-in";

            // The sink sends the doc to the tool bench's locator. The docLocator step further down
            // overrides this if the sink has a locator of its own.
            docMovementTarget.transform.position = toolBenchCollider.gameObject.GetComponent<PaintableObject>().docLocator.transform.position;

            sinkAreaCollider.enabled = false;
            toolBenchCollider.enabled = true;
        }
        else if (tappedObject.name != "SoapDispenser") // if the doc is not tapping the soap dispenser then both colliders are re-enabled
        {
            sinkAreaCollider.enabled = true;
            toolBenchCollider.enabled = true;
        }

        // If the animation doesn't exist just return
        if (!GetComponent<Animation>()[animName])
        {
            Debug.Log("Animation does not exist: " + animName);
            return;
        }

        // If we are going to a new booboo stop the current one
        if (tappedObject.name != "BooBoos" && DocSL_GameController.instance.GetStateMachineCurrentState("Default") == "BBoB_wait")
        {
            DocSL_GameController.instance.Force_DefaultSM_IdleState(0.25f);
        }
 
        // Grab the quadrant from the tapped object
        if (tappedObject.roomQuarter >= 0)
        {
            currentQuadrant = tappedObject.roomQuarter;
        }

        // Grab the room flag from the tapped object
        isExamRoom = tappedObject.isExamRoom;

        // Move doc to the locator on the object if it has one
        if (tappedObject.docLocator!=null)
        {
            Debug.Log("move to the object's locator position");
            docMovementTarget.transform.position = tappedObject.docLocator.transform.position;
        }
        else
        {
            Debug.Log("there is no locator position for this object");
        }
        // Override current animation if playing
        if (currentTappedObject!=null)
        {
            // When a zoom is already active, the new clip jumps straight to its end pose instead
            // of animating from the current view.
            GetComponent<Animation>()[animName].normalizedTime=1;
        }

        // Zoom to paintJob
        windowZoomed = false;
        GetComponent<Animation>().Play(animName);
        currentTappedObject = tappedObject;
        Debug.Log("Playing animation " + animName);
    }
 
    /// <summary>
    /// Zooms in on the window image
    /// </summary>
    public void WindowZoom()
    {
        if (currentTappedObject != null || windowZoomed)
        {
            GetComponent<Animation>()["Window move-in"].normalizedTime = 1;
        }
 
        GetComponent<Animation>().Play("Window move-in");
        currentTappedObject = null;
        currentQuadrant = 1;
        windowZoomed = true;
        // Each call starts another six-second timer, and none are stopped. The first one to expire
        // pulls out, provided the window is still zoomed.
        StartCoroutine("WindowZoomOut");
    }

    /// <summary>
    /// Changes the between the WR and ER
    /// </summary>
    public void ChangeRoom()
    {
        // Make sure a transition isnt already occurring
        if (!roomTransitionActive)
        {
            // While this is set, ZoomOut, Rotate, RotateTo and further ChangeRoom calls do
            // nothing. WarpDocToNewRoom clears it.
            roomTransitionActive = true;

            // Clearing this makes ZoomOut a no-op after the room change.
            currentTappedObject = null;

            // Change the room identifier
            isExamRoom = !isExamRoom;
 
            // Find animation to play
            string animName = string.Empty;
            if (!isExamRoom)
            {
                animName = "ER to WR";

                // Force the scene to change
                if (SceneManager.Instance)
                {
                    SceneManager.Instance.currentlySelectedScene = SceneManager.SceneId.DocWR;
                }
            }
            else
            {
                animName = "WR to ER";

                // Force the scene to change
                if (SceneManager.Instance)
                {
                    SceneManager.Instance.currentlySelectedScene = SceneManager.SceneId.DocER;
                }
            }
 
            // Zoom to Waiting room
            GetComponent<Animation>().Play(animName);

            // Block touch input until the transition animation has finished
            StartCoroutine("WarpDocToNewRoom");
 
            // Play dialog
            if (isExamRoom)
            {
                // Entering the ER lands in quadrant 3, and entering the WR lands in quadrant 0.
                currentQuadrant = 3;
				NGUITools.PlayDialogRandom(toERClips);
                docMovementTarget.transform.position = docTargetPositions[currentQuadrant].transform.position;
            }
            else
            {
                currentQuadrant = 0;
				NGUITools.PlayDialogRandom(toWRClips);
                docMovementTarget.transform.position = docTargetPositionsWR[currentQuadrant].transform.position;
            }
        }
    }

    private IEnumerator WarpDocToNewRoom()
    {
        EasyTouch.instance.enabled = false;
        // Waits for every clip on the Animation component to stop, not only the transition clip.
        while (GetComponent<Animation>().isPlaying)
        {
            yield return null;
        }
        roomTransitionActive = false;
        EasyTouch.instance.enabled = true;
    }

    /// <summary>
    /// Uses the room flag that ChangeRoom has already flipped, so the doc warps to the start of the
    /// room being entered.
    /// </summary>
    public void ActivateRoomWarp()
    {
        if (isExamRoom)
        {
            DocSL_GameController.instance.WarpToPosition(ERStartPos);
        }
        else
        {
            DocSL_GameController.instance.WarpToPosition(WRStartPos);
        }
    }

    private IEnumerator WindowZoomOut()
    {
        yield return new WaitForSeconds(6);
 
        // This is skipped if a tap, ZoomOut or another zoom has cleared the flag during the wait.
        if (windowZoomed)
        {
            // Override the animation if currently playing
            if (GetComponent<Animation>().isPlaying)
            {
                GetComponent<Animation>()["Window pull-out"].normalizedTime = 1;
            }

            GetComponent<Animation>().Play("Window pull-out");
            windowZoomed = false;

            // Quadrant 1 matches the quadrant that WindowZoom sets.
            docMovementTarget.transform.position = docTargetPositions[1].transform.position;
        }
    }
 
    /// <summary>
    /// Changes the camera back to it's origonal state
    /// </summary>
    public void ZoomOut()
    {
        // Don't allow transition if busy changing room
        if (roomTransitionActive)
        {
            return;
        }

        // Only allow zoom out if one of the zoomed in effects is currently playing
        if (currentTappedObject)
        {
            // Find animation to play
            string animName = currentTappedObject.name + " pull-out";
            Debug.Log("Playing animation " + animName);

            if (currentTappedObject.name.Contains("Polaroid"))
            {
                animName = currentTappedObject.name.Remove(8) + " pull-out";
                animName = animName.Insert(8, "s");
            }
            if (currentTappedObject.name.Contains("paperSnowflake"))
            {
                animName = currentTappedObject.name.Remove(14) + " pull-out";
            }
            if (currentTappedObject.name == sinkAreaCollider.gameObject.name)
            {
                // The sink uses a fixed clip name rather than one built from its object name.
                animName = "Sink pul-out";
            }

            // If we are zooming out while painting the booboos manual wait the doc up.
            if (currentTappedObject.name=="BooBoos" && DocSL_GameController.instance.GetStateMachineCurrentState("Default") == "BBoB_wait")
            {
                DocSL_GameController.instance.Force_DefaultSM_IdleState(0.25f);
            }

            // Both colliders are re-enabled even if no pull-out clip is found.
            toolBenchCollider.enabled = true;
            sinkAreaCollider.enabled = true;


            // If the animation doesn't exist just return
            if (!GetComponent<Animation>()[animName])
            {
                Debug.Log("Animation does not exist: " + animName);
                return;
            }
 
            // Override the animation if currently playing
            if (GetComponent<Animation>().isPlaying)
            {
                // If any clip is still running, the pull-out jumps to its end pose.
                GetComponent<Animation>()[animName].normalizedTime = 1;
            }
 
            // Zoom out to original view
            GetComponent<Animation>().Play(animName);
            currentTappedObject = null;
            windowZoomed = false;
 
            // Make Doc Wait in the correct quadrant
            if (isExamRoom)
            {
                docMovementTarget.transform.position = docTargetPositions[currentQuadrant].transform.position;
            }
            else
            {
                docMovementTarget.transform.position = docTargetPositionsWR[currentQuadrant].transform.position;
            }
        }
    }
 
    /// <summary>
    /// Rotates the room in the given direction
    /// </summary>
    public void Rotate(int direction)
    {
        // Don't allow transition if busy changing room
        if (roomTransitionActive)
        {
            return;
        }
			
        // Find animation to play
        AnimationClip rotAnim;
        if (isExamRoom)
        {
            rotAnim = (direction > 0 ? rotationAnims[currentQuadrant] : antiClockwiseRotationAnims[currentQuadrant]);
        }
        else
        {
            // In the WR, a positive direction takes from the anticlockwise array and a negative
            // one from the clockwise array, the reverse of the ER mapping.
            rotAnim = (direction > 0 ? antiClockwiseRotationAnimsWR[currentQuadrant] : rotationAnimsWR[currentQuadrant]);
        }

        // Play rotation
        string animName = rotAnim.name;
        Debug.Log(animName + ":" + direction);
        if (isExamRoom)
        {
            // Only direction 1 plays forward from the start. Any other value sets a negative speed
            // and starts at the clip's end, so the clip runs backwards.
            GetComponent<Animation>()[animName].speed = (direction == 1 ? 1 : -1);
            GetComponent<Animation>()[animName].time = (direction == 1 ? 0 : GetComponent<Animation>()[animName].length);
        }
        else
        {
            GetComponent<Animation>()[animName].speed = (direction == 1 ? 1 : -1);
            GetComponent<Animation>()[animName].time = (direction == 1 ? 0 : GetComponent<Animation>()[animName].length);
        }

        GetComponent<Animation>().Play(animName);
        // Adding the count before the modulo keeps the result non-negative, because C# % keeps the
        // sign of the dividend. With 4 clips, quadrant 0 and direction -1 give (0 - 1 + 4) % 4 =
        // 3. This only holds for directions no smaller than minus the count. The WR arrays are
        // indexed with this same count, so they need at least as many entries as rotationAnims.
        currentQuadrant = (currentQuadrant + direction + rotationAnims.Count()) % rotationAnims.Count();
        Debug.Log("new quadrant is "+ currentQuadrant);
        // Tell doc to move to the target of the new quadrant
        if (isExamRoom)
        {
            docMovementTarget.transform.position = docTargetPositions[currentQuadrant].transform.position;
        }
        else
        {
            docMovementTarget.transform.position = docTargetPositionsWR[currentQuadrant].transform.position;
        }
    
    }

    /// <summary>
    /// Rotates to the quadrant we need
    /// </summary>
    public void RotateTo(int quadrant)
    {
        // Don't allow transition if busy changing room
        if (roomTransitionActive)
        {
            return;
        }

        // Find animation to play
        quadrant = (quadrant - 1 + rotationAnims.Count()) % rotationAnims.Count();
        AnimationClip rotAnim;
        if (isExamRoom)
        {
            // Clockwise rotation
            rotAnim = rotationAnims[quadrant];
        }
        else
        {
            rotAnim = rotationAnimsWR[quadrant];
        }

        // Play rotation
        string animName = rotAnim.name;
        GetComponent<Animation>()[animName].speed = 1;
        // Time is in seconds, so playback starts one second into the clip.
        GetComponent<Animation>()[animName].time = 1;
        GetComponent<Animation>().Play(animName);

        quadrant = (quadrant + 1 + rotationAnims.Count()) % rotationAnims.Count();
        currentQuadrant = quadrant;
        // Tell doc to move to the target of the new quadrant
        if (isExamRoom)
        {
            docMovementTarget.transform.position = docTargetPositions[currentQuadrant].transform.position;
        }
        else
        {
            docMovementTarget.transform.position = docTargetPositionsWR[currentQuadrant].transform.position;
        }
    }
}
