/*
 * Singleton that plays the clip for a character from characterMusic, indexed by the character's
 * enum value. Awake mutes the source when the MusicEnabled preference is 0.
 */
using UnityEngine;

public class ARMusicManager : MonoBehaviour {

	public static ARMusicManager Instance;
	public AudioClip[] characterMusic;
	private AudioSource musicSource;
	private SceneManager.ARCharacter currentCharacter = SceneManager.ARCharacter.None;
	
	// Use this for initialization
	void Awake () {
		ARMusicManager.Instance = this;
		this.musicSource = this.GetComponent<AudioSource>();
		//If the music is disabled, mute it
		int musicEnabled = PlayerPrefs.GetInt("MusicEnabled",1);
		if(musicEnabled == 0)
			this.musicSource.mute = true;
	}
	
	public void ActivateARMusic(SceneManager.ARCharacter character)
	{
		Debug.Log("Character music= "+ character);
		// A repeat request for the current character leaves playback untouched. For example, a
		// character value of 2 plays characterMusic[2], so the array needs an entry for every
		// value requested.
		if(currentCharacter != character)
		{
			this.musicSource.clip = characterMusic[(int)character];
			this.musicSource.Play();
			currentCharacter = character;
		}
	}
}
