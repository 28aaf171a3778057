// Stand-in for the Android Native plugin's pop-ups (an outside library, not served by any
// registry): a plain device. A pop-up stays on the screen until a test answers it.
using System;
using System.Linq;
using UnityEngine;

public enum AndroidDialogResult
{
	YES,
	NO,
	CLOSED
}

public abstract class AndroidPopUp : MonoBehaviour
{
	public event Action<AndroidDialogResult> ActionComplete;

	// Host-side: the pop-up on top of the screen (the last one shown and not answered), or null.
	public static AndroidPopUp Current
	{
		get { return FindObjectsOfType(typeof(AndroidPopUp)).Cast<AndroidPopUp>().LastOrDefault(); }
	}

	// Host-side: what the pop-up shows.
	public string Title { get; private set; }
	public string Message { get; private set; }
	public string[] Buttons { get; private set; }

	internal static T Show<T>(string title, string message, params string[] buttons) where T : AndroidPopUp
	{
		var popUp = new GameObject(typeof(T).Name).AddComponent<T>();
		popUp.Title = title;
		popUp.Message = message;
		popUp.Buttons = buttons;
		return popUp;
	}

	// Host-side: the user presses a button or closes the pop-up. It goes away and the answer
	// reaches the script as the plugin's message from Java does.
	public void Answer(AndroidDialogResult result)
	{
		DestroyImmediate(gameObject);
		Engine.Call(this, "Complete", result);
	}

	void Complete(AndroidDialogResult result)
	{
		ActionComplete?.Invoke(result);
	}
}

public class AndroidDialog : AndroidPopUp
{
	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		return Show<AndroidDialog>(title, message, yes, no);
	}
}

public class AndroidMessage : AndroidPopUp
{
	public static AndroidMessage Create(string title, string message, string ok)
	{
		return Show<AndroidMessage>(title, message, ok);
	}
}
