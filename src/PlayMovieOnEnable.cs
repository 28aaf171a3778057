/*
 * On enable, plays a tutorial movie full screen, once per PlayerPrefs key, with any input able to
 * cancel it.
 */
using UnityEngine;

public class PlayMovieOnEnable : MonoBehaviour {

	public string videoPath;
	public string onetimePlayerPref;

	void OnEnable()
	{
		string bundleId = EtceteraBindingExtensions.GetAppBundleIdentifier();
		Debug.Log ("Bundle ID is " + bundleId );

		// For the IsIxteren case, the .mp4 name gets a _DAN suffix, so intro.mp4 becomes
		// intro_DAN.mp4.
		if (ColouringManager.IsIxteren()) {
			videoPath = videoPath.Replace (".mp4", "_DAN.mp4");
		}

		// An empty key means no playback; otherwise the movie plays while the stored value is 0,
		// and the key is then set to 1.
		if (onetimePlayerPref != string.Empty && PlayerPrefs.GetInt(onetimePlayerPref, 0) == 0)
		{
			string path = "Tutorials/" + videoPath;
			// For these bundle ids the path becomes the streaming-assets prefix plus the
			// persistent data folder, instead of the relative Tutorials path.
			if (bundleId.Contains ("CyteraColorandPlay") || bundleId.Contains ("colorandplay")) {
				path = ColouringManager.GetWWWPrefixForStreamingAssets () + Application.persistentDataPath + "/" + path;
			}

			Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
			PlayerPrefs.SetInt(onetimePlayerPref, 1);
		}
	}
}
