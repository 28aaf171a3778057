/*
 * Starts fixing Lambie on the first tap that picks this object, provided Lambie has been talked to
 * and is not yet fixed. Any other tap, outside that state, plays a random line from dialogueClips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tweezers : PlayDialogueOnTap
{
    bool haveStartedFixingLambie = false;
    public AudioClip[] foundTweezers;
    public AudioClip[] makeBetter;
    public AudioClip fixSFX;
    public LambieSL_GameController lambieController;
    
    protected override void OnTap(Gesture gesture)
    {

        if (!gesture.pickObject) return;

        if (gesture.pickObject != gameObject) return;

        if (lambieController.GetTalkedToLambie() && !lambieController.getIsLambieFixed())
        {
            if (!haveStartedFixingLambie)
            {
                haveStartedFixingLambie = true;
                StartCoroutine(FixLambie());
            }
        }
        else
        {
            NGUITools.PlayDialogRandom(dialogueClips);
        }

    }

    /// <summary>
    /// Plays foundTweezers clips 0, 1 and 2 in turn, waiting for each clip's length. After clip 0
    /// it forces both game controllers into the fix-Lambie state and plays fixSFX. At the end it
    /// marks Lambie fixed. foundTweezers needs at least three clips.
    /// </summary>
    IEnumerator FixLambie()
    {
        Analytics.DMOAnalyticsGameAction("exam room", "tap_tweezers", string.Empty, string.Empty);

        haveStartedFixingLambie = true;

        NGUITools.PlayDialog(foundTweezers[0]);
        yield return new WaitForSeconds(foundTweezers[0].length);

        DocSL_GameController.instance.Force_DefaultSM_FixLambieState(0.0f);
        lambieController.Force_DefaultSM_FixLambieState(0.0f);

        NGUITools.PlaySound(fixSFX);
        
        NGUITools.PlayDialog(foundTweezers[1]);
        
        yield return new WaitForSeconds(foundTweezers[1].length);
        
        NGUITools.PlayDialog(foundTweezers[2]);
        
        yield return new WaitForSeconds(foundTweezers[2].length);
        
        lambieController.FixLambie();
    }

}
