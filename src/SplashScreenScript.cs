/*
 * Plays an intro clip and, once ColouringManager reports started, resets three PlayerPrefs flags.
 * Outside the editor it then waits for the clip to end, switches menus and destroys itself a
 * second later. PlayAudio signals the clip's end through isAudioDone.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenScript : MonoBehaviour {

    public AudioClip mickeyMouseClubhouseClip;
    private bool isAudioDone;

	// Use this for initialization
    IEnumerator Start()
    {
        StartCoroutine("PlayAudio");
        while (!ColouringManager.isStarted) {
            yield return null;
        }

        PlayerPrefs.SetInt("TalkedToLambie", 0);
        PlayerPrefs.SetInt("TalkedToMarvin", 0);
        PlayerPrefs.SetInt("FoundSqueaker", 0);
		if(Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
		{
			// In the editor this wait is skipped, so the menu switch can happen while the clip is
			// still playing.
			while(!isAudioDone) {yield return null;}
		}

        string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
        Debug.Log("Bundle ID is " + bundleID);

        GetComponent<NGUISwitchMenu>().ExecuteSwitchMenu();
        Destroy(gameObject, 1f);

    }

    IEnumerator PlayAudio()
    {
        NGUITools.PlayDialog(mickeyMouseClubhouseClip);
        yield return new WaitForSeconds(mickeyMouseClubhouseClip.length);
        TypedSingleton<SceneManager>.Instance.ActivateHomeMusic();
        isAudioDone = true;
    }

	// Update is called once per frame
	void Update () {

	}
}
