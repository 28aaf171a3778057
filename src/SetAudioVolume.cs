/*
 * Loads the saved SFX and music on/off settings into the global sound volume and the /Music source
 * each time it is enabled. It can also swap the music track to match the active seasonal update.
 */
using UnityEngine;

public class SetAudioVolume : MonoBehaviour
{

	/// <summary>
	/// Music plays at this fraction of full volume when enabled; MusicEnabled 1 gives 0.355.
	/// </summary>
	public const float globalMusicVolumeModifier = 0.355f;

	void OnEnable()
	{
		UpdateAudioVolume();
	}

	void UpdateAudioVolume()
	{
		int playerSetting = PlayerPrefs.GetInt("SFXEnabled", 1);
		float settingFloat = playerSetting;
		// The saved int is a flag; clamping turns any stored value outside 0..1 into 0 or 1.
		settingFloat = Mathf.Clamp(settingFloat,0,1);
		NGUITools.soundVolume = settingFloat;

		playerSetting = PlayerPrefs.GetInt("MusicEnabled", 1);
		settingFloat = playerSetting;
		settingFloat = Mathf.Clamp(settingFloat,0,1);
		
		AudioSource music = GameObject.Find ("/Music").GetComponent<AudioSource>();
		
		music.volume = settingFloat * globalMusicVolumeModifier;
	}

	public void CheckAndChangeMusic()
	{

		AudioSource music = GameObject.Find ("/Music").GetComponent<AudioSource>();	

		if(MMCHUpdateManager.instance){
			int currentUpdateIndex = (int)MMCHUpdateManager.instance.currentActiveUpdate;
			
			// defaultMusic is indexed by the update enum's integer value, so its order must match
			// that enum.
			AudioClip newTrack = SceneManager.Instance.defaultMusic[currentUpdateIndex];

			// Playback restarts only when the track changes, so repeat calls leave the current
			// song running.
			if( newTrack != music.clip )
			{
				music.clip = newTrack;
				music.Play();
			}
		}


	}

}
