/*
 * Switches the clubhouse between the living room and the kitchen, which sit on a root that turns
 * 180 degrees about X. Start picks the seasonal living-room music, sets the root's angle for the
 * selected scene, and activates only that room and its graph for Mickey's pathfinding. Update
 * watches SceneManager's selected scene. On a change it swaps the music and calls RotateRoom,
 * which shows both rooms and tweens a half turn. When the turn ends, it hides the other room and
 * sets the graph mask.
 */
using UnityEngine;
using System.Linq;

public class ClubhouseRoomRotator : MonoBehaviour 
{
	public AudioClip livingRoomMusic;
	public AudioClip kitchenMusic;

	public GameObject kitchenRoot;
	public GameObject livingRoomRoot;
	AbstractTween roomRotationTween;

	private AIPathMickey mickeyAIPath;

	public AudioClip[] livingRoomDialogue;
	public AudioClip[] kitchenDialogue;


	public SceneManager.SceneId currentScene;

	const int kitchenGraphIndex = 0;
	const int livingRoomGraphIndex = 1;

	public GameObject[] disableMeBeforeRotate;
	
	/// <summary>
	/// Finishes any running tween, then destroys it and clears the reference, so at most one
	/// rotation tween exists.
	/// </summary>
	void stopRunningTween() {
		if (roomRotationTween != null) {
			roomRotationTween.complete ();
			roomRotationTween.destroy ();
			roomRotationTween = null;
		}
	}

	void OnDisable() {
		stopRunningTween ();
	}

	void OnEnable() {
		stopRunningTween ();
	}

	void Start () {
		//do the music here
		if (MMCHUpdateManager.instance) {
			int updateIndex = (int)MMCHUpdateManager.instance.currentActiveUpdate;
			// The season's value indexes the living-room scene description's music list.
			livingRoomMusic = TypedSingleton<SceneManager>.Instance.sceneDescriptions
					.SingleOrDefault(s => s.sceneId == SceneManager.SceneId.MMCHLivingRoom)
					.sceneMusic[updateIndex];
		}


		mickeyAIPath = NGUITools.FindActive<MickeySL_GameController>()[0].GetComponent<AIPathMickey>();
		kitchenRoot.transform.localEulerAngles = new Vector3 (180, 0, 0);
		currentScene = SceneManager.SceneId.MMCHLivingRoom;	
		
		
		if(TypedSingleton<SceneManager>.Instance) {
			currentScene = TypedSingleton<SceneManager>.Instance.currentlySelectedScene;
		}
		
		float targetRot;
		
		targetRot = currentScene == SceneManager.SceneId.MMCHLivingRoom ? 0 : 180;
		
		transform.localEulerAngles = new Vector3(targetRot, 0, 0);
		
		bool isLivingRoom = currentScene == SceneManager.SceneId.MMCHLivingRoom;

		livingRoomRoot.gameObject.SetActive(isLivingRoom);
		kitchenRoot.gameObject.SetActive(!isLivingRoom);

		if (isLivingRoom) {
			Debug.Log ("Enabling living room graph");
			// graphMask is a bit mask. Graph index 1 gives 1 << 1 = 2 for the living room, and
			// index 0 gives 1 for the kitchen.
			mickeyAIPath.graphMask = 1 << livingRoomGraphIndex;
		} else {
			Debug.Log ("Enabling kitchen graph");
			mickeyAIPath.graphMask = 1 << kitchenGraphIndex;
		}
	}
	
	void Update() {
		if (TypedSingleton<SceneManager>.Instance != null && 
			TypedSingleton<SceneManager>.Instance.currentlySelectedScene !=
		    currentScene) {
			currentScene = TypedSingleton<SceneManager>.Instance.currentlySelectedScene;
			RotateRoom();
			
			AudioSource musicSource = GameObject.Find("/Music").GetComponent<AudioSource>();
			
			AudioClip clip = currentScene == SceneManager.SceneId.MMCHLivingRoom ? livingRoomMusic : kitchenMusic;

			Debug.Log ("Setting music to: "+clip.name);
			musicSource.clip = clip;
			musicSource.Play();
		}
	}

	
	public void RotateRoom() {
		stopRunningTween ();

		Debug.Log ("Rotating to: " + currentScene);

		NGUITools.PlayDialogRandom(currentScene == SceneManager.SceneId.MMCHLivingRoom ? 
		                           livingRoomDialogue : 
		                           kitchenDialogue);
		
		livingRoomRoot.SetActive (true);
		kitchenRoot.SetActive (true);
		
		if (MMCHUpdateManager.IsWinter ()) {
			foreach(GameObject go in disableMeBeforeRotate) {
				go.SetActive(false);
			}
		}

		// Touch input is paused for the one-second length of the turn.
		FingerGestures.SuspendFingerInput (1.0f);

		// The true flag makes the tween relative: it adds 180 degrees to the current angle, so
		// each call turns to the other room.
		roomRotationTween = Go.to (transform, 1.0f, new TweenConfig ().localEulerAngles (new Vector3 (180, 0, 0), true));
		// Both rooms stay active during the turn. Only when it ends is the room that is not in
		// currentScene deactivated and the matching AI graph selected.
		roomRotationTween.setOnCompleteHandler (delegate(AbstractTween thisTween) {
			bool isNowLivingRoom = this.currentScene == SceneManager.SceneId.MMCHLivingRoom;
			this.livingRoomRoot.SetActive (isNowLivingRoom);
			this.kitchenRoot.SetActive (!isNowLivingRoom);
			//set the new graphs for AI
			if (isNowLivingRoom) {
				mickeyAIPath.graphMask = 1 << livingRoomGraphIndex;
			} else {
				mickeyAIPath.graphMask = 1 << kitchenGraphIndex;
			}
		});
	}
}
