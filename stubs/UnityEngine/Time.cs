// Stand-in for UnityEngine.Time (Unity's engine, not served by any registry): the clock that the
// engine's frame loop moves on by its step each frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad
		{
			get { return time - levelLoadTime; }
		}
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static float levelLoadTime;

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			unscaledDeltaTime = step;
			unscaledTime += step;
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
