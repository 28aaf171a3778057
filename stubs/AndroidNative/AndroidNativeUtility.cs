// Stand-in for the Android Native plugin's AndroidNativeUtility (an outside library, not served by
// any registry): the system's loading spinner, shown or hidden.
public static class AndroidNativeUtility
{
	// Host-side: whether the spinner is on the screen, and its text.
	public static bool PreloaderShown { get; private set; }
	public static string PreloaderTitle { get; private set; }
	public static string PreloaderMessage { get; private set; }

	static AndroidNativeUtility()
	{
		UnityEngine.Engine.Resetting += HidePreloader;
	}

	public static void ShowPreloader(string title, string message)
	{
		PreloaderShown = true;
		PreloaderTitle = title;
		PreloaderMessage = message;
	}

	public static void HidePreloader()
	{
		PreloaderShown = false;
	}
}
