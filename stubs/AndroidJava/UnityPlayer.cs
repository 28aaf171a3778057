// Stand-in for Unity's Java class com.unity3d.player.UnityPlayer (Unity's Android player, not served
// by any registry): the current activity, and messages from Java to the scripts.
using UnityEngine;

namespace com.unity3d.player
{
	internal static class UnityPlayer
	{
		internal static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();

		internal static void UnitySendMessage(string objectName, string methodName, string message)
		{
			var go = GameObject.Find(objectName);
			if (go == null)
			{
				Debug.LogError("SendMessage: object " + objectName + " not found!");
				return;
			}
			go.SendMessage(methodName, message);
		}
	}
}
