/*
 * Asks the music manager to play this character's track when the object is re-enabled or when
 * PlayMusic is called. The first OnEnable is skipped through isInit.
 */
using UnityEngine;

public class ARMusic : MonoBehaviour
{
	public SceneManager.ARCharacter character;
	public bool isInit = true;

	void OnEnable()
	{
		if(this.isInit==true)
		{
			this.isInit = false;
			return;
		}
		//Trigger background Music
		if(ARMusicManager.Instance != null)
			ARMusicManager.Instance.ActivateARMusic(this.character);
	}
	
	public void PlayMusic()
	{
		Debug.LogWarning("PlayMusic");
		//Trigger background Music
		if(ARMusicManager.Instance != null)
			ARMusicManager.Instance.ActivateARMusic(this.character);
	}
}
