/*
 * Plays voice prompts from three clip lists and pulses a TweenScale under the ARHelpButton object
 * while a prompt plays. PlayClip picks its list by clipType and then blocks further PlayClip calls
 * for PlaybackTime seconds. StartHelpTimer schedules one need-help clip for HelpTime seconds
 * later. Update advances both timers and, once the last returned AudioSource stops, disables the
 * tween and resets its scale to one.
 */
using UnityEngine;

/// <summary>
/// Chooses PlayClip's list: AnyPageReminder uses clipsAnyPage, Help uses clipsSpecificPage, and
/// NeedHelp uses clipsNeedHelp.
/// </summary>
public enum eARAudioPromptType
{
    eARAPT_AnyPageReminder,
    eARAPT_Help,
    eARAPT_NeedHelp,
}


// careful with the naming of this class as eslewhere there is a generic PlayAudioOnEvent (for drag/drop etc)
public class PlayAudioFromList : MonoBehaviour
{
    public float PlaybackTime = 60.0f;
    bool canPlayback = true;
    public float HelpTime = 45.0f;
    float helpTimer = 0.0f;
    float playbackTimer = 0.0f;
    bool helpTimerStarted = false;
    bool canPlayHelp = false;
    public AudioClip[] clipsAnyPage;
    public AudioClip[] clipsSpecificPage;
    public AudioClip[] clipsNeedHelp;
    public eARAudioPromptType clipType = eARAudioPromptType.eARAPT_AnyPageReminder;
    AudioSource source;
    TweenScale tween;
    void Start()
    {

    }

    void Update()
    {
        // Cooldown example: with PlaybackTime 60, a PlayClip at 0 s makes every later PlayClip do
        // nothing until 60 s have passed.
        if (canPlayback == false)
        {
            playbackTimer += Time.deltaTime;
            if (playbackTimer >= PlaybackTime)
            {
                canPlayback = true;
            }
        }
        // A second StartHelpTimer call restarts the count from zero, so only one clip plays,
        // HelpTime after the last call.
        if (helpTimerStarted == true)
        {
            helpTimer += Time.deltaTime;
            if (helpTimer >= HelpTime)
            {
                PlayHelpClip();
                helpTimerStarted = false;
                helpTimer = 0.0f;
            }
        }
        // The tween reset repeats every frame while the source is idle.
        if (source != null)
        {
            if (source.isPlaying == false)
            {
                if (tween != null)
                {
                    tween.enabled = false;
                    tween.gameObject.transform.localScale = Vector3.one;
                }
            }
        }
    }

    public void StartHelpTimer()
    {
        helpTimer = 0.0f;
        helpTimerStarted = true;
    }

    /// <summary>
    /// Ignores the PlayClip cooldown and does not start it.
    /// </summary>
    public void PlayHelpClip()
    {
        source = NGUITools.PlayDialogRandom(clipsNeedHelp);
        if (tween == null)
        {
            // GameObject.Find gives null when no object has that name, so the catch handles the
            // null dereference and tween stays null.
            try
            {
                tween = GameObject.Find("ARHelpButton").GetComponentInChildren<TweenScale>();
            }
            catch (System.Exception)
            {
                Debug.Log("Not playing clip as no UI present");
            }
        }
        if (tween)
        {
            tween.enabled = true;
        }
    }

    public void PlayClip()
    {
        if (canPlayback == true)
        {
            playbackTimer = 0.0f;
            canPlayback = false;
            if (clipType == eARAudioPromptType.eARAPT_AnyPageReminder)
            {
                source = NGUITools.PlayDialogRandom(clipsAnyPage);
            }
            else if (clipType == eARAudioPromptType.eARAPT_Help)
            {
                source = NGUITools.PlayDialogRandom(clipsSpecificPage);
            }
            else
            {
                source = NGUITools.PlayDialogRandom(clipsNeedHelp);
            }

            // Checks for the object instead of catching; once found, the tween is cached for later
            // calls.
            if (tween == null)
            {
                GameObject obj = GameObject.Find("ARHelpButton");
                if (obj)
                {
                    tween = GameObject.Find("ARHelpButton").GetComponentInChildren<TweenScale>();
                }
            }
            if (tween)
            {
                tween.enabled = true;
            }
        }
    }
}
