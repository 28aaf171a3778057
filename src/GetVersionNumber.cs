using UnityEngine;

public class GetVersionNumber : MonoBehaviour
{
	#if UNITY_ANDROID
	static string obb_package;
	#endif
	
	void Start()
	{
		string version = "1.0";
		
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android)
		{
			// Android version:
			using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
				obb_package = ca.Call<string>("getPackageName");
				
				AndroidJavaObject packageInfo =
					ca.Call<AndroidJavaObject>("getPackageManager")
						.Call<AndroidJavaObject>("getPackageInfo", obb_package, 0);
				version = packageInfo.Get<string>("versionName");
			}
		}
		#endif
		GetComponent<UILabel>().text = "Version: " + version;
	}
}
