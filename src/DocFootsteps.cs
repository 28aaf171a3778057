/*
 * Plays a random footstep clip and forwards wand up, wand down and wand cast calls to the shared
 * SofiaSL_GameController instance.
 */
using UnityEngine;

public class DocFootsteps : MonoBehaviour {

    public AudioClip[] footstepClips;

    public void PlayFootstep()
    {
        NGUITools.PlaySoundRandom(footstepClips);
    }

    public void WandUp ()
    {
        Debug.Log("Pick up the wand");

		SofiaSL_GameController.Instance.WandUp ();
    }

    public void WandDown()
    {
        Debug.Log("Put down the wand");

		SofiaSL_GameController.Instance.WandDown ();
    }

    public void WandCast ()
    {
		SofiaSL_GameController.Instance.WandCast ();
    }
}
