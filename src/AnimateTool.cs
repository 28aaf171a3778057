/*
 * Plays the "Tool Pop" animation on a linked object, with a sound, when a tap picks this object.
 */
using UnityEngine;

public class AnimateTool : PlayDialogueOnTap
{
	public GameObject animObject;
	public AudioClip toolSFXClip;
	
	protected override void OnTap(Gesture gesture)
	{
		if (!gesture.pickObject) return;
		if (gesture.pickObject != gameObject) return;
		
		animObject.GetComponent<Animation>().Play("Tool Pop");
		NGUITools.PlaySound(toolSFXClip);
	}
}
