/*
 * While a press is held, sends OnClick on this object every interval seconds of unscaled real
 * time, starting one interval after the press.
 */
using UnityEngine;

public class RepeatButton : MonoBehaviour {
	private bool mIsPressed = false;
	private float mNextClick = 0f;

	public float interval = 0.25f;

	void OnPress (bool isPressed)
	{
		mIsPressed = isPressed;
		mNextClick = Time.realtimeSinceStartup + interval;
	}

	void Update()
	{
		if (mIsPressed && Time.realtimeSinceStartup > mNextClick)
		{
			mNextClick = Time.realtimeSinceStartup + interval;
			SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
