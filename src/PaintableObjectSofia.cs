/*
 * Sofia-scene version of the paintable tap handler. A tap on this object or a child sends it to
 * SofiaCamera, logs a select action and plays a random dialogue line. It also starts the Simple
 * animation with an optional sound, plays the particles and notifies DollManager and BedManager
 * when they exist. The picture ids Sofia and SofiaBRClover also tell their own controllers.
 * ZoomOut plays a named clip only when one is set.
 */
using UnityEngine;

public class PaintableObjectSofia : MonoBehaviour {
	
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
	public GameObject sofiaLocator;
	public ParticleSystem particles;
	public Transform faceTowardsOverrideTransform;
	public AnimationType animationType;
    public string zoomOutAnim = string.Empty;

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

    /// <summary>
    /// An empty zoomOutAnim means there is no zoom-out clip, and the default clip is never played
    /// from here.
    /// </summary>
    public void ZoomOut()
    {
        if (zoomOutAnim != string.Empty)
        {
            GetComponent<Animation>().Play(zoomOutAnim);
        }
    }

	void On_SimpleTap (Gesture g)
	{
		if (g.pickObject == null)
			return;
		
		if( NGUITools.IsChild(transform, g.pickObject.transform))
		{
			Debug.Log(g.pickObject.name);
			Debug.Log(name);
            SofiaCamera.instance.OnPaintableObjectTapped(this);

            Analytics.DMOAnalyticsGameAction(string.Empty, pictureId.ToString() + "_select", string.Empty, string.Empty);
			NGUITools.PlayDialogRandom(tappedDialogueClips);
			
			if(animationType == AnimationType.Simple)
			{
				if(!GetComponent<Animation>().isPlaying)
				{
					GetComponent<Animation>().Play();
					
					if(tappedSFXClip != null)
					{
						NGUITools.PlaySound(tappedSFXClip);
					}
				}
			}
			
			if(particles)
			{
				particles.Play();
			}
			
			//tell dolls of this interaction
			if(DollManager.Instance)
			{
				// Each manager singleton is checked before use because either may be missing from
				// the scene; when both exist, both are told.
				DollManager.Instance.TappedObject(this);
			}
			if(BedManager.Instance)
			{
				BedManager.Instance.TappedObject(this);
			}
			// These id checks are independent of the managers above, so a Sofia tap notifies the
			// managers first and then SofiaSL_GameController.
			if(pictureId == ColouringManager.PictureId.Sofia)
			{
				SofiaSL_GameController.Instance.SofiaTapped();
			}
			if(pictureId == ColouringManager.PictureId.SofiaBRClover)
			{
				CloverController.Instance.CloverTapped();
			}
		}
	}
}
