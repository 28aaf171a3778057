/*
 * While pressed, adds delta to the scroll bar every interval seconds of real time. The child
 * sprite shows only when the panel scrolls horizontally and the bar has room left in delta's
 * direction.
 */
using UnityEngine;

public class MoveDragPanelRelative : MonoBehaviour{
	public UIScrollBar scrollBar;
	public UIScrollView draggablePanel;
	public float delta = 0.1f;
	public float interval = 0.25f;
	
	
	private bool mIsPressed = false;
	private float mNextClick = 0f;
	public UISprite sprite;

	void OnPress (bool isPressed)
	{
		mIsPressed = isPressed;
		mNextClick = Time.realtimeSinceStartup + interval;
	}

	void Start(){
		sprite = GetComponentInChildren<UISprite>();
	}

	
	void Update()
	{
		if(delta > 0) {
			sprite.enabled = (draggablePanel.shouldMoveHorizontally && scrollBar.scrollValue < 1);
		}
		else {
			sprite.enabled = (draggablePanel.shouldMoveHorizontally && scrollBar.scrollValue > 0);
		}
		
		// The first step comes one interval after the press, not on the press itself.
		if (mIsPressed && Time.realtimeSinceStartup > mNextClick)
		{
			mNextClick = Time.realtimeSinceStartup + interval;
			Move();
		}
	}
	
	void Move()
	{
		scrollBar.scrollValue += delta;
	}
}
