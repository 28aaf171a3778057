using UnityEngine;
using com.primitive.tweening;

/// <summary>
/// script for the paint this object button. 
/// Force override button show locations for presense room.
/// if gallery or object menu is active dont show the button.
/// </summary>
public class PaintThisObjectButton : MonoBehaviour
{
    private Collider myCollider;
    private UISprite mySprite;

    public TweenScale galleryButtonAnim;
    public GameObject gallery;
    public GameObject objectGallery;

    UIAnchor anchorScript;
    void Start()
    {
        myCollider = GetComponentInChildren<Collider>();
        mySprite = GetComponentInChildren<UISprite>();
        anchorScript = this.gameObject.GetComponent<UIAnchor>();
        InternalUpdate();
    }

    void Update()
    {
        InternalUpdate();
    }

    void InternalUpdate()
    {
        bool shouldEnableButton = true;

        // turn off button if the gallery is open
        if (gallery.activeSelf || objectGallery.activeSelf)
        {
            shouldEnableButton = false;
        }
			
        // hide button if you didn't tap anything to paint
        else if (ExamRoomCamera.instance)
        {
            // With a camera present, the button shows only while an object is tapped, and the
            // gallery check above takes priority.
            shouldEnableButton = (ExamRoomCamera.instance.CurrentTappedObject != null);
        }
        else if (SofiaCamera.instance)
        {
            shouldEnableButton = (SofiaCamera.instance.CurrentTappedObject != null);
        }

        if (BedManager.Instance)
        {
            ///Hide paintbutton when BedManager give the order so in minigame/dollactivities
            if (BedManager.Instance.bedJumpingActive || DollManager.Instance.dollActivityActive)
            {
                shouldEnableButton = false;
            }
        }

        if (ExamRoomCamera.instance)
        {
            if (ExamRoomCamera.instance.CurrentTappedObject != null)
                anchorScript.relativeOffset.x = -0.12f + ExamRoomCamera.instance.CurrentTappedObject.paintButtonOffset;
        }
        else if (SofiaCamera.instance)
        {
            if (SofiaCamera.instance.CurrentTappedObject != null)
                anchorScript.relativeOffset.x = -0.12f + SofiaCamera.instance.CurrentTappedObject.paintButtonOffset;
        }

        galleryButtonAnim.to = new Vector3(1, 1, 1);
        myCollider.enabled = shouldEnableButton;
        mySprite.enabled = shouldEnableButton;


        if (!shouldEnableButton)
        {
            // When the button is hidden, the tween target grows to 1.2, while a visible button
            // targets normal scale.
            galleryButtonAnim.to = new Vector3(1.2f, 1.2f, 1.2f);
        }
        
    }
}
