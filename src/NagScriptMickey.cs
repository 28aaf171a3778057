/*
 * Plays a random idle nag clip after a wait that grows with the number of coloured pictures,
 * holding off while any listed panel is open or while the dialogue source is playing.
 */
using UnityEngine;

public class NagScriptMickey : MonoBehaviour 
{
    private float seconds;
    public float baseSeconds = 30f;
    public float incrementalSeconds = 3f;

	public AudioClip[] audioClips;
    public UIPanel[] dontPlayOnThesePanels;

    public float timeCounter;

    private AudioSource dialogueSource;
	
	void OnEnable () 
    {
        dialogueSource = GameObject.Find("/DialogueAudioSource").GetComponent<AudioSource>();
        timeCounter = 0;
        int counter = 0;
        foreach (ColouringManager.ColouringInfo i in TypedSingleton<ColouringManager>.Instance.ColouringInfoDictionary.Values)
        {
            if (i.ColouredTexture != null)
            {
                counter++;
            }
        }
        // With the defaults and 2 coloured pictures this gives 30 + 3 * 2 = 36 seconds.
        seconds = baseSeconds + (incrementalSeconds * counter);
	}
	
	void Update () 
    {

        foreach (UIPanel p in dontPlayOnThesePanels)
        {
            if (p.gameObject.active)
            {
                timeCounter = 0f;
                return;
            }
        }

        if (timeCounter > seconds)
        {
            // The int overload of Random.Range excludes the upper bound, so the index always falls
            // inside a non-empty array.
            int clipNumber = Random.Range(0, audioClips.Length);

            if (!dialogueSource.isPlaying)
                NGUITools.PlaySound(audioClips[clipNumber]);

            timeCounter = 0f;
        }

        timeCounter += Time.deltaTime;
	}
}
