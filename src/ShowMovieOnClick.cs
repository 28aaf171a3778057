using UnityEngine;

public class ShowMovieOnClick : MonoBehaviour
{

	public string movieName;

		// Exposing this is the easiest way to make sure we don't break the Cytera
		// movies - they want MODE_ASPECT_FIT, where as the default 'tutorial' videos
		// look best with MODE_ASPECT_FILL
		public FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit;
	
	void Start(){
	}

	void OnClick()
	{
		string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
		
		Debug.Log("Bundle ID is " + bundleID);
		// This variant's movies use the _DAN suffix, for example intro.mp4 becomes intro_DAN.mp4.
		string movie = movieName;
		if(ColouringManager.IsIxteren()){
			movie = movieName.Replace(".mp4","_DAN.mp4");
		}
		// Full-screen movies play only on Android and iOS. Elsewhere the click does nothing.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string pathPlay = "Tutorials/" + movie;
			// Any language other than English uses the _loc version, for example intro.mp4 becomes
			// intro_loc.mp4. The variant above is skipped because it already has its own file.
			if(Localization.language != "English" && !ColouringManager.IsIxteren()){
				pathPlay = pathPlay.Replace(".mp4","_loc.mp4");
			}
			// For these bundles, movies are read from persistentDataPath instead of the bundled
			// Tutorials path.
			if (bundleID.Contains("CyteraColorandPlay") || bundleID.Contains("colorandplay"))
			{
				pathPlay = ColouringManager.GetWWWPrefixForStreamingAssets() + Application.persistentDataPath + "/" + pathPlay;
			}

			Debug.Log("Play movie from " + pathPlay);
				
				Handheld.PlayFullScreenMovie(pathPlay, Color.black, FullScreenMovieControlMode.CancelOnInput, scalingMode);
		}
	}
}
