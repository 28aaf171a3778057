/*
 * Plays a random dialogue clip when an EasyTouch simple tap picks exactly this GameObject,
 * listening only while enabled; subclasses can replace OnTap and OnDisable.
 */
using UnityEngine;

public class PlayDialogueOnTap : MonoBehaviour {

	public AudioClip[] dialogueClips;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += OnTap;
	}
	
	protected virtual void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}
	
	protected virtual void OnTap(Gesture gesture)
	{
		if (!gesture.pickObject) {
			return;
		}
		// A tap on a child object does not count here.
		if (gesture.pickObject != gameObject) {
			return;
		}

		NGUITools.PlayDialogRandom(dialogueClips);
	}
}
