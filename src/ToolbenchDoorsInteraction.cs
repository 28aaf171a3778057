/*
 * Opens or closes the toolbench doors on each tap that picked this object, switching between the
 * two with a flag. Each tap plays a random open or close line plus a sound effect.
 */
using UnityEngine;

public class ToolbenchDoorsInteraction : PlayDialogueOnTap
{
    bool doorsOpenBool = false;
    public GameObject toolbenchObject;
    public AudioClip[] doorsOpenClip;
    public AudioClip[] doorsCloseClip;
    public AudioClip[] doorsSFXClip;

	protected override void OnTap (Gesture gesture)
	{
		if (!gesture.pickObject)
			return;
    
        if (gesture.pickObject != gameObject)
            return;

        Debug.Log("toolbench doors tapped");
        if (!doorsOpenBool){
            toolbenchObject.GetComponent<Animation>().Play("DoorOpen");
            doorsOpenBool = true;
            NGUITools.PlayDialogRandom(doorsOpenClip);
            // doorsSFXClip needs at least two clips: index 0 plays on opening and index 1 on
            // closing.
            NGUITools.PlaySound(doorsSFXClip[0]);
        }
        else {
            toolbenchObject.GetComponent<Animation>().Play("DoorClose");
            doorsOpenBool = false;
            NGUITools.PlayDialogRandom(doorsCloseClip);
            NGUITools.PlaySound(doorsSFXClip[1]);
        }
	}
}
