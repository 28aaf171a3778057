using UnityEngine;

public class GetVersionNumber : MonoBehaviour
{
	#if UNITY_ANDROID
	static string packageName;
	#endif
	
	void Start()
	{
		string version = "1.0";
		
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android)
		{
			// Android version:
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				packageName = activity.Call<string>("getPackageName");
				
				AndroidJavaObject packageInfo =
					activity.Call<AndroidJavaObject>("getPackageManager")
						.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
				version = packageInfo.Get<string>("versionName");
			}
		}
		#endif
		GetComponent<UILabel>().text = "Version: " + version;
	}
}
