/*
 * Reacts to a tap on this object or any of its children, unless DocSL_GameController reports the
 * player is on the stool. It passes itself to the exam-room camera, logs a select action for its
 * picture and plays a random tapped dialogue line. For the Simple animation type it also starts
 * the object's Animation, with an optional sound. The tap handler is subscribed only while the
 * component is enabled.
 */
using UnityEngine;

public class PaintableObject : MonoBehaviour {
	
	//the job of this script is to handle when objects should be tappable for paint overlay
	public enum AnimationType
	{
		NoneOrHandledElsewhere,
		Simple,
		PingPong
	}
	
	public ColouringManager.PictureId pictureId;
	public int roomQuarter;
	public AudioClip[] tappedDialogueClips;
	public AudioClip tappedSFXClip;
	public float paintButtonOffset;
	
	public GameObject docLocator;
	public AnimationType animationType;
	public bool isExamRoom = true;

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void On_SimpleTap (Gesture g)
	{
		if (g.pickObject == null)
			return;
		if (DocSL_GameController.instance.GetIsOnStool ())
			return;
		// IsChild lets a tap on any descendant count, not only a tap on this object itself.
		if( NGUITools.IsChild(transform, g.pickObject.transform))
		{
			Debug.Log(g.pickObject.name);
			Debug.Log(name);
            ExamRoomCamera.instance.OnPaintableObjectTapped(this);

            Analytics.DMOAnalyticsGameAction("exam room", pictureId.ToString() + "_select", string.Empty, string.Empty);
            NGUITools.PlayDialogRandom(tappedDialogueClips);
			if(animationType == AnimationType.Simple)
			{
				// A tap while the clip is still playing neither restarts it nor repeats the sound.
				if(!GetComponent<Animation>().isPlaying)
				{
					GetComponent<Animation>().Play();
					if(tappedSFXClip != null)
					{
						NGUITools.PlaySound(tappedSFXClip);
					}
				}
			}
		}
	}
}
