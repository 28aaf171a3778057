/*
 * Before the dialog plays, the first clip is set to the playsets prompt or the books prompt,
 * depending on whether the pending store purchase is a playset.
 */
using UnityEngine;

public class AgeGateDialog : PlayDialogOnEnable {

    public AudioClip playsetsClip;
    public AudioClip booksClip;
    void OnEnable ()
    {
        if (StoreIAPManager.Instance.isPlaysetPurchase)
        {
            clips[0] = playsetsClip;
        }
        else
        {
            clips[0] = booksClip;
        }

        StartCoroutine( "PlayDialog" );
	}
}
