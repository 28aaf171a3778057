/*
 * Clicking centres gridControl on the chosen child transform.
 */
using UnityEngine;

public class JumpToChild : MonoBehaviour {

    public Transform child;
    public UICenterOnChild gridControl;
	
	void OnClick()
	{
		gridControl.CenterOn(child);
	}
}
