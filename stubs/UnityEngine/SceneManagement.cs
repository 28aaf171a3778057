// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity's engine, not served by any
// registry): no scene is written, so a load is recorded as Application.LoadLevel does.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Application.Loaded(sceneName);
		}
	}
}
