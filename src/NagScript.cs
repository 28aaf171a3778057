/*
 * Plays idle nag lines from Doc in the exam room once the player has been idle for a while.
 * OnEnable sets the idle interval from how many pictures are already coloured and picks a room
 * clip set. Update counts time only while the DocER scene is selected and no blocking panel is
 * open. Once the interval has passed, it builds a clip pool from the room set plus clips that
 * depend on Lambie's and Marvin's state. When Lambie is fixed it may instead run a two-line
 * dialogue coroutine that turns Doc toward Lambie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Script that plays idle doc nags as long as the timer hasnt been reset
/// when a panel besides this's panel is active it wont play.
/// also resets the timer it play audio. not triggering the audio to play when its still playing
/// </summary>
public class NagScript : MonoBehaviour
{
    /// <summary>
    /// Idle interval in seconds, recomputed on each enable; with the defaults and 4 coloured
    /// pictures it is 30 + 3 * 4 = 42.
    /// </summary>
    private float seconds;
    public float baseSeconds = 30f;
    public float incrementalSeconds = 3f;
    public LambieSL_GameController lambieController;

    public AudioClip[] hurtLambieNagClips;
    public AudioClip[] tweezerNagClips;
    public AudioClip[] squeakerNagClips;

    public AudioClip[] emptyRoomNagClips;
    public AudioClip[] halfRoomNagClips;
    public AudioClip[] fullRoomNagClips;

    public AudioClip[] idlePairOneClips;
    public AudioClip[] idlePairTwoClips;

    /// <summary>
    /// Room nag set chosen in OnEnable; it is always the base of the random pool built in Update.
    /// </summary>
    AudioClip[] activeClipArray;
    public UIPanel[] dontPlayOnThesePanels;

    /// <summary>
    /// Seconds idle since the last nag attempt or since a blocking panel was last open.
    /// </summary>
    public float timeCounter;

    private AudioSource dialogueSource; 

	// Use this for initialization
	void OnEnable () 
    {
        dialogueSource = GameObject.Find("/DialogueAudioSource").GetComponent<AudioSource>();
        timeCounter = 0;
        int counter = 0;
        // Counts pictures that already have a coloured texture; the count feeds both the interval
        // and the room clip choice.
        foreach (ColouringManager.ColouringInfo i in TypedSingleton<ColouringManager>.Instance.ColouringInfoDictionary.Values)
        {
            if (i.ColouredTexture != null)
            {
                counter++;
            }
        }
        seconds = baseSeconds + (incrementalSeconds * counter);


        // No coloured pictures gives the empty-room set, 1 to 6 the half-room set, and 7 or more
        // the full-room set.
        if(counter < 1)
        {
            activeClipArray = emptyRoomNagClips;
        }
        else if(counter < 7)
        {
            activeClipArray = halfRoomNagClips;
        }
        else
        {
            activeClipArray = fullRoomNagClips;
        }

	}

	// Update is called once per frame
	void Update () 
    {
        if (TypedSingleton<SceneManager>.Instance.currentlySelectedScene != SceneManager.SceneId.DocER)
        {
            return;
        }

        foreach (UIPanel p in dontPlayOnThesePanels)
        {
            // Any open blocking panel holds the timer at zero, so a nag only fires after a full
            // interval of idle time once all such panels are closed.
            if (p.gameObject.active)
            {
                timeCounter = 0f;
                return;
            }
        }


        if (timeCounter > seconds)
        {
            List<AudioClip> tempRandomList = new List<AudioClip>();
            foreach(AudioClip clip in activeClipArray)
            {
                tempRandomList.Add(clip);
            }
            // Hurt-Lambie clips join the pool only while Lambie is not fixed, and tweezer clips
            // only when, in addition, the player has talked to Lambie.
            if (!LambieSL_GameController.instance.getIsLambieFixed())
            {
                foreach (AudioClip clip in hurtLambieNagClips)
                {
                    tempRandomList.Add(clip);
                }
                if (LambieSL_GameController.instance.GetTalkedToLambie())
                {
                    foreach (AudioClip clip in tweezerNagClips)
                    {
                        tempRandomList.Add(clip);
                    }
                }
            }

            if (!MarvinSL_GameController.instance.GetIsMarvinFixed() && MarvinSL_GameController.instance.GetTalkedToMarvin())
            {

                foreach (AudioClip clip in squeakerNagClips)
                {
                    tempRandomList.Add(clip);
                }
            }

            AudioClip[] randomList = tempRandomList.ToArray();

            // The int overload of Random.Range excludes the upper bound, so values 0 to 24 out of
            // 0 to 99 give a 25 percent chance of the paired dialogue; that branch does not look
            // at the dialogue source. Otherwise a random pool clip plays only if nothing is
            // playing on it.
            if (LambieSL_GameController.instance.getIsLambieFixed() && Random.Range(0, 100) < 25) 
                StartCoroutine(PlayDialogPair());
            else if (!dialogueSource.isPlaying)
                NGUITools.PlayDialogRandom(randomList);

            // The timer resets even when the clip was skipped because dialogue was playing, so the
            // next try waits a full interval.
            timeCounter = 0f;
        }

        timeCounter += Time.deltaTime;
	}

    /// <summary>
    /// Turns Doc to face Lambie, plays the two clips of one randomly chosen pair back to back by
    /// waiting each clip's length, then turns Doc back to the camera. Each pair array needs at
    /// least two clips.
    /// </summary>
    IEnumerator PlayDialogPair()
    {
        // Random.Range(0, 2) yields 0 or 1, an even choice between the two pairs.
        if(Random.Range(0,2) == 0)
        {
            DocSL_GameController.instance.GetDocAI().alwaysFaceCameraWhenIdle = false;
            DocSL_GameController.instance.GetDocAI().alwaysFaceLambieWhenIdle = true;
            NGUITools.PlayDialog(idlePairOneClips[0]);
            yield return new WaitForSeconds(idlePairOneClips[0].length);
            NGUITools.PlayDialog(idlePairOneClips[1]);
            yield return new WaitForSeconds(idlePairOneClips[1].length);
            DocSL_GameController.instance.GetDocAI().alwaysFaceCameraWhenIdle = true;
            DocSL_GameController.instance.GetDocAI().alwaysFaceLambieWhenIdle =  false;
        }
        else
        {
            DocSL_GameController.instance.GetDocAI().alwaysFaceCameraWhenIdle = false;
            DocSL_GameController.instance.GetDocAI().alwaysFaceLambieWhenIdle = true;
            NGUITools.PlayDialog(idlePairTwoClips[0]);
            yield return new WaitForSeconds(idlePairTwoClips[0].length);
            NGUITools.PlayDialog(idlePairTwoClips[1]);
            yield return new WaitForSeconds(idlePairTwoClips[1].length);
            DocSL_GameController.instance.GetDocAI().alwaysFaceCameraWhenIdle = true;
            DocSL_GameController.instance.GetDocAI().alwaysFaceLambieWhenIdle = false;
        }
    }
}
