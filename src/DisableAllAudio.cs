/*
 * Mutes all audio through the global listener volume, but only when running in the macOS editor.
 */
using UnityEngine;

public class DisableAllAudio : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
            AudioListener.volume = 0;


    }
}
