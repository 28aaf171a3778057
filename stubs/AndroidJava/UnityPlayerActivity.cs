// Stand-in for the app's own Android activity (Java, shipped in the package; it extends Unity's
// com.unity3d.player.UnityPlayerActivity, whose name it takes here): permission checks and requests
// (1 authorized, else 0), the package's facts, and the activities it starts.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public sealed class UnityPlayerActivity
	{
		// Host-side: the intents passed to startActivity, in order.
		public static readonly List<android.content.Intent> StartedActivities = new List<android.content.Intent>();

		static UnityPlayerActivity()
		{
			Engine.Resetting += StartedActivities.Clear;
		}

		internal static int CheckStorage(UnityPlayerActivity activity)
		{
			return AndroidPermissions.Check("Storage");
		}

		internal static int CheckCamera(UnityPlayerActivity activity)
		{
			return AndroidPermissions.Check("Camera");
		}

		internal static int CheckMicrophone(UnityPlayerActivity activity)
		{
			return AndroidPermissions.Check("Microphone");
		}

		internal static void RequestStorage(UnityPlayerActivity activity)
		{
			AndroidPermissions.Request("Storage");
		}

		internal static void RequestCamera(UnityPlayerActivity activity)
		{
			AndroidPermissions.Request("Camera");
		}

		internal static void RequestMicrophone(UnityPlayerActivity activity)
		{
			AndroidPermissions.Request("Microphone");
		}

		// Android's answer to a request: "approved" or "denied" goes to the PermissionsRequester
		// object's HandleStorageRequest, HandleCameraRequest or HandleMicrophoneRequest.
		internal static void onRequestPermissionsResult(string permission, bool granted)
		{
			UnityPlayer.UnitySendMessage("PermissionsRequester", "Handle" + permission + "Request", granted ? "approved" : "denied");
		}

		internal string getPackageName()
		{
			return Engine.BundleIdentifier;
		}

		internal android.content.pm.PackageManager getPackageManager()
		{
			return new android.content.pm.PackageManager();
		}

		internal java.lang.Class getClass()
		{
			return new java.lang.Class(GetType());
		}

		internal void startActivity(android.content.Intent intent)
		{
			StartedActivities.Add(intent);
		}
	}
}
