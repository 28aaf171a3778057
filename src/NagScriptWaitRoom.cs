using UnityEngine;

/// <summary>
/// Script that plays idle doc nags in the waiting room at a fixed interval.
/// not triggering the audio to play when a dialog is still playing
/// </summary>
public class NagScriptWaitRoom : MonoBehaviour
{
    private float nagTimer;
    private float nagTime = 10f;
    public AudioClip[] nagClips;

    void Update()
    {
        if(TypedSingleton<SceneManager>.Instance.currentlySelectedScene != SceneManager.SceneId.DocWR)
        {
            return;
        }

        // The timer runs only in the waiting room and is not reset when the player leaves, so it
        // resumes from where it stopped.
        nagTimer += Time.deltaTime;
        if (nagTimer > nagTime)
        {
            // The timer resets whether or not a nag plays, so a busy dialogue costs a full 10
            // seconds.
            nagTimer = 0f;
            PlayIdle();
        }
    }

    void PlayIdle()
    {
        if (!NGUITools.isDialogPlaying())
        {
            NGUITools.PlayDialogRandom(nagClips);
        }
    }
}
