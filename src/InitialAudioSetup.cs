/*
 * At start, reads the sound and music switches from PlayerPrefs, with both on by default. It sets
 * the sound volume to 0 or 0.355 and scales the music volume by the global modifier.
 */
using UnityEngine;

public class InitialAudioSetup : MonoBehaviour
{
    void Start()
    {
        float sfxEnabled = PlayerPrefs.GetInt("SFXEnabled", 1);
        float musicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1);

        NGUITools.soundVolume = sfxEnabled * 0.355f;
        musicEnabled *= SetAudioVolume.globalMusicVolumeModifier;

        AudioSource musicSource = GetComponent<AudioSource>();
        musicSource.volume = musicEnabled;
        // Music only starts when its volume is above zero; for example, MusicEnabled 0 gives
        // volume 0 and no playback.
        if (musicEnabled > 0f && !musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }
}
