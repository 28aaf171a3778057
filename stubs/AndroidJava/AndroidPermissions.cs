// Stand-in for Android's runtime permissions (the device's permission table and the system's
// permission prompt), which the app's activity asks: "Storage", "Camera" and "Microphone".
using System.Collections.Generic;
using com.unity3d.player;

public static class AndroidPermissions
{
	// Host-side: the state of each permission, 1 authorized or 2 denied; one not in the table is
	// not yet asked, as on a new install.
	public static readonly Dictionary<string, int> States = new Dictionary<string, int>();
	// Host-side: the permissions whose system prompt is showing, waiting for Answer.
	public static readonly List<string> Prompts = new List<string>();

	static AndroidPermissions()
	{
		UnityEngine.Engine.Resetting += States.Clear;
		UnityEngine.Engine.Resetting += Prompts.Clear;
	}

	// Host-side: the user answers the prompt; the activity hears of it as on Android.
	public static void Answer(string permission, bool allow)
	{
		Prompts.Remove(permission);
		States[permission] = allow ? 1 : 2;
		UnityPlayerActivity.onRequestPermissionsResult(permission, allow);
	}

	// Android only tells whether a permission is granted: a denied one checks as not yet asked (0)
	// and may be asked again.
	internal static int Check(string permission)
	{
		States.TryGetValue(permission, out int state);
		return state == 1 ? 1 : 0;
	}

	// A granted permission is answered at once, without a prompt.
	internal static void Request(string permission)
	{
		if (Check(permission) == 1)
		{
			UnityPlayerActivity.onRequestPermissionsResult(permission, true);
		}
		else if (!Prompts.Contains(permission))
		{
			Prompts.Add(permission);
		}
	}
}
