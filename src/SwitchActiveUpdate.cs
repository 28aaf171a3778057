/*
 * On click, shifts the active update by switchDirection (1 by default), then has the music manager
 * recheck its track.
 */
using UnityEngine;

public class SwitchActiveUpdate : MonoBehaviour {

    public SetAudioVolume homeScreenMusicManager;
    public int switchDirection = 1;
	void OnClick()
    {
        MMCHUpdateManager updateManager = MMCHUpdateManager.instance;
        updateManager.ChangeActiveUpdate(switchDirection);
        homeScreenMusicManager.CheckAndChangeMusic();
    }
}
