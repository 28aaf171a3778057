/*
 * Returns the app's bundle version from a native function on iOS, and the fixed string "1.1" on
 * every other platform.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class GetBundleVersion : MonoBehaviour
{


	public static string GetAppBundleVersion()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return _getAppBundleVersion();
		}
		return "1.1";
	}

	/// <summary>
	/// "__Internal" binds to a function linked into the iOS player itself, so it is only called on
	/// that platform.
	/// </summary>
	[DllImport("__Internal")]
	private static extern string _getAppBundleVersion();
}
