// Stand-in for UnityEngine.Time (Unity's engine, not served by any registry): placeholder holding only deltaTime for Mathf.SmoothDamp; replaced at merge.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}
}
