/*
 * Drives one exam-room camera control: a left or right spin arrow, or a zoom-out button. Every
 * frame it shows or hides itself from the camera's tapped-object state and the stool state. Clicks
 * and EasyTouch swipe-end events call ExamRoomCamera to rotate or zoom out, and swipes only reach
 * visible spin arrows.
 */
using UnityEngine;

public class DocCameraControl : MonoBehaviour
{
    /// <summary>
    /// Spin controls rotate by -1 for left and +1 for right. ZoomOut returns from a tapped object.
    /// </summary>
    public enum Type
    {
        SpinLeft,
        SpinRight,
        ZoomOut
    };
    public Type ControlType;

    Collider myCollider;
    UISprite mySprite;

	// Use this for initialization
	void Start ()
    {
        myCollider = GetComponentInChildren<Collider>();
        mySprite = GetComponentInChildren<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        InternalUpdate();
	}

    void OnEnable()
    {
		// The handler is added on enable and removed on disable, so a disabled or destroyed
		// control stops receiving swipes.
		EasyTouch.On_SwipeEnd += OnSwipeEnd;
    }


    void OnDisable() 
    {
		EasyTouch.On_SwipeEnd -= OnSwipeEnd;
    }

    //***************************************

    void FingerGestures_OnSwipe(SwipeGesture gesture)
    {
        Debug.Log("Detected swipe in: " + gesture.Direction);
        if (DocSL_GameController.instance.GetIsOnStool())
        {
            return;
        }



        if (gesture.Direction == FingerGestures.SwipeDirection.Left
            && ExamRoomCamera.instance.CurrentTappedObject == null)
        {
            Analytics.DMOAnalyticsGameAction("exam room", "swipe", string.Empty, string.Empty);
            ExamRoomCamera.instance.Rotate(-1);
        }
        else if (gesture.Direction == FingerGestures.SwipeDirection.Right
                 && ExamRoomCamera.instance.CurrentTappedObject == null)
        {
            Analytics.DMOAnalyticsGameAction("exam room", "swipe", string.Empty, string.Empty);
            ExamRoomCamera.instance.Rotate(1);
        }
        else if (gesture.Direction == FingerGestures.SwipeDirection.Down
				 && ExamRoomCamera.instance.CurrentTappedObject != null)
        {
            ExamRoomCamera.instance.ZoomOut();
        }
    }

	void OnSwipeEnd (Gesture g)
	{
		Debug.Log ("OnSwipeEnd(): " + g.swipe.ToString());
		if (DocSL_GameController.instance.GetIsOnStool ()) {
			return;
		}
		
		// ZoomOut controls and hidden arrows ignore swipes; each arrow answers swipes its own way,
		// left rotates -1 and right +1.
		if(ControlType != Type.ZoomOut && myCollider.enabled)
		{
			if(g.swipe == EasyTouch.SwipeType.Left && ControlType == Type.SpinLeft)
			{
				ExamRoomCamera.instance.Rotate(-1);
			}
			if(g.swipe == EasyTouch.SwipeType.Right && ControlType == Type.SpinRight)
			{
				ExamRoomCamera.instance.Rotate(1);
			}
		}
	}
    
    void InternalUpdate()
    {
        // Stays visible when no ExamRoomCamera instance exists. Otherwise ZoomOut shows only while
        // an object is tapped, and spin arrows show only while nothing is tapped and the player is
        // not on the stool.
        bool enableMe = true;

        if(ExamRoomCamera.instance)
        {
            if(ControlType == Type.ZoomOut)
            {
                enableMe = (ExamRoomCamera.instance.CurrentTappedObject != null);
            }
            else
            {
                enableMe = (ExamRoomCamera.instance.CurrentTappedObject == null);

                if (DocSL_GameController.instance.GetIsOnStool())
                {
                    enableMe = false;
                }
            }
        }
        
        // The collider and the sprite always change together. OnSwipeEnd checks the collider, so
        // hidden arrows ignore swipes as well as clicks.
        this.myCollider.enabled = enableMe;
        this.mySprite.enabled = enableMe;
    }

    void OnClick()
    {
        if (ControlType == Type.ZoomOut)
        {
            ExamRoomCamera.instance.ZoomOut();
        }
        else
        {
            Analytics.DMOAnalyticsGameAction("exam room", "side_arrows", string.Empty, string.Empty);
            // SpinRight rotates by +1, and any other non-zoom type rotates by -1.
            ExamRoomCamera.instance.Rotate((ControlType == Type.SpinRight) ? 1 : -1);
        }
    }
}
