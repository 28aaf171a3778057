/*
 * While pressed, scrolls the view by scrollDir each second; on release, it snaps the view back
 * within its bounds.
 */
using UnityEngine;

public class ScrollViewButton : MonoBehaviour {

    public UIScrollView scroll;
    public Vector3 scrollDir;
    private bool isPressed;

	void OnPress(bool pressed) {
        isPressed = pressed;
        
        if (!pressed)
        {
            scroll.RestrictWithinBounds(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if(isPressed)
        {
            scroll.MoveRelative(scrollDir * Time.deltaTime);
        }
	}

}
