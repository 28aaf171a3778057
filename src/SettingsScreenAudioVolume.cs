/*
 * Settings-screen checkboxes for sound effects and music: OnEnable loads them from PlayerPrefs,
 * and Update writes their state every frame to PlayerPrefs, the global sound volume and the /Music
 * source.
 */
using UnityEngine;

public class SettingsScreenAudioVolume : MonoBehaviour
{

    public UIToggle musicCheckbox;
    public UIToggle sfxCheckbox;

    void OnEnable()
    {
        sfxCheckbox.value = (PlayerPrefs.GetInt("SFXEnabled", 1) == 1);
        musicCheckbox.value = (PlayerPrefs.GetInt("MusicEnabled", 1)== 1);
    }

	void Update()
	{
        float sfxVolume = sfxCheckbox.value ? 1f : 0f;

		NGUITools.soundVolume = sfxVolume;

        PlayerPrefs.SetInt("SFXEnabled", sfxCheckbox.value ? 1 : 0);
        float musicVolume = musicCheckbox.value ? 1f : 0f;
        // Music uses the same scaled level as SetAudioVolume, so both scripts set one loudness.
        musicVolume = musicVolume * SetAudioVolume.globalMusicVolumeModifier; //MM5CH-720
		AudioSource music = GameObject.Find ("/Music").GetComponent<AudioSource>();
		PlayerPrefs.SetInt("MusicEnabled", musicCheckbox.value ? 1 : 0);
		music.volume = musicVolume;
		// Starts the music when it is enabled but not playing, so turning it back on is heard at
		// once.
		if(musicVolume > 0 && !music.isPlaying)
		{
			music.Play();
		}
	}

}
