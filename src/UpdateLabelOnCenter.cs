/*
 * Writes its stored text into the label when an OnCenter message arrives.
 */
using UnityEngine;

public class UpdateLabelOnCenter : MonoBehaviour {
	public string text;
	public UILabel label;
	
	void OnCenter()
	{	label.text = text;
	}
	
}
