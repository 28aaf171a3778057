/*
 * Drives one on-screen camera control. Each frame it shows or hides its sprite and collider based
 * on whether the camera is zoomed on an object and on open menus, activities and spells. On click
 * or swipe it calls SofiaCamera's Rotate or ZoomOut. Hiding works through the collider, so a
 * hidden control ignores clicks, and a hidden arrow also ignores swipes because OnSwipeEnd checks
 * myCollider.enabled. Start must cache the child collider and sprite before InternalUpdate writes
 * to them.
 */
using UnityEngine; 

public class SofiaCameraControl : MonoBehaviour {

	/// <summary>
	/// Selects both the visibility rule in InternalUpdate and the action taken in OnClick and
	/// OnSwipeEnd.
	/// </summary>
	public Type ControlType;
	
	public enum Type {
		SpinLeft,
		SpinRight,
		ZoomOut
	}

	Collider myCollider;
	UISprite mySprite;

	public GameObject galleryObjectMenu;
	public GameObject galleryMenu;

	PaintableObjectSofia nullPaintableObject;

	// Use this for initialization
	void Start () {
		myCollider = GetComponentInChildren<Collider>();
		mySprite = GetComponentInChildren<UISprite>();
	}

	// Update is called once per frame
	void Update() 
	{
		InternalUpdate();
	}

	void OnEnable()
	{
		// Every instance subscribes; each arrow turns the camera for swipes its own way.
		EasyTouch.On_SwipeEnd += OnSwipeEnd;
	}

	void OnDisable()
	{
		EasyTouch.On_SwipeEnd -= OnSwipeEnd;
	}
	
	private void FingerGestures_OnSwipe(SwipeGesture gesture)
	{
		Debug.Log("Detected swipe in: " + gesture.Direction);
		if(gesture.Direction == FingerGestures.SwipeDirection.Left && SofiaCamera.instance.CurrentTappedObject == null)
		{
			Analytics.DMOAnalyticsGameAction("exam room", "swipe", string.Empty, string.Empty);
			SofiaCamera.instance.Rotate(-1);
		}
		else if(gesture.Direction == FingerGestures.SwipeDirection.Right && SofiaCamera.instance.CurrentTappedObject == null)
		{
			Analytics.DMOAnalyticsGameAction("exam room", "swipe", string.Empty, string.Empty);
			SofiaCamera.instance.Rotate(1);
		}
		else if(gesture.Direction == FingerGestures.SwipeDirection.Down && SofiaCamera.instance.CurrentTappedObject != null)
		{
			SofiaCamera.instance.ZoomOut();
		}
	}
	
	void OnSwipeEnd(Gesture g)
	{
		Debug.Log("OnSwipeEnd(): "+g.swipe.ToString());
		// ZoomOut controls and hidden arrows ignore swipes.
		if( ControlType != Type.ZoomOut && myCollider.enabled ) {
			if(g.swipe == EasyTouch.SwipeType.Left && ControlType == Type.SpinLeft)
			{
				SofiaCamera.instance.Rotate( -1 );
			}
			if(g.swipe == EasyTouch.SwipeType.Right && ControlType == Type.SpinRight)
			{
				SofiaCamera.instance.Rotate( 1 );
			}
		}
	}

	/// <summary>
	/// The first check sets visibility from the tapped state: zoom-out shows only while an object
	/// is tapped, and the arrows only while none is. Each later check can only turn the control
	/// off. If there is no SofiaCamera instance, the first check is skipped and the control stays
	/// visible unless a later check hides it.
	/// </summary>
	private void InternalUpdate()
	{
		bool shouldShowControl = true;

		// only zoom out when something has been tapped on
		if(SofiaCamera.instance)
		{
			if( ControlType == Type.ZoomOut ) {
				shouldShowControl = SofiaCamera.instance.CurrentTappedObject != null;
			} else {
				shouldShowControl = SofiaCamera.instance.CurrentTappedObject == null;
			}
		}

		if( galleryObjectMenu.activeSelf || galleryMenu.activeSelf ) {
			shouldShowControl = false;
		}
		
		if( ControlType == Type.SpinLeft || ControlType == Type.SpinRight ) {
			if(BedManager.Instance) {
				// DollManager.Instance is read whenever a BedManager exists, with no null check of
				// its own.
				if(BedManager.Instance.bedJumpingActive || DollManager.Instance.dollActivityActive) {
					shouldShowControl = false;
				}
			}
		}

		// also hide during spells
		if(SpellManager.Instance && SpellManager.Instance.spellActive)
		{
			shouldShowControl = false;
		}
		
		// Both are set from the same flag, so a control that cannot be seen also cannot be
		// clicked.
		myCollider.enabled = shouldShowControl;
		mySprite.enabled = shouldShowControl;
	}
	
	void OnClick() 
	{
		if( ControlType == Type.ZoomOut ) {
		
			// special logic for the bed
			if(BedManager.Instance)
			{
				if(nullPaintableObject == null)
				{
					// Built once and reused on later clicks, with the floor picture id, then
					// passed to both managers as the tapped object before zooming out.
					nullPaintableObject = new PaintableObjectSofia();
					nullPaintableObject.pictureId = ColouringManager.PictureId.SofiaBRFloor;
				}
				BedManager.Instance.TappedObject(nullPaintableObject);
				DollManager.Instance.TappedObject(nullPaintableObject);
				// If either activity is still running after that tap, the camera stays zoomed in.
				if(BedManager.Instance.bedJumpingActive || DollManager.Instance.dollActivityActive) {
					return;
				}
			}
			SofiaCamera.instance.ZoomOut();
		} else {
			Analytics.DMOAnalyticsGameAction("exam room", "side_arrows", string.Empty, string.Empty);
			// SpinRight rotates by +1 and SpinLeft by -1, and Rotate wraps the quadrant index.
			SofiaCamera.instance.Rotate( ControlType == Type.SpinRight ? 1 : -1);
		}
	}
}
