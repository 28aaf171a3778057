/*
 * Sends taps on this object to DollManager.SelectNewDoll with the parent doll, and plays the
 * parent's "Confirm" animation.
 */
using UnityEngine;

public class DollObject : PlayDialogueOnTap {

    public GameObject dollParent;
    
    protected override void OnTap (Gesture gesture)
    {
        if (!gesture.pickObject)
            return;
        
        if (gesture.pickObject != this.gameObject)
            return;
        
        DollManager.Instance.SelectNewDoll (dollParent);
        dollParent.GetComponent<Animation> ().Play ("Confirm");
    }
}
