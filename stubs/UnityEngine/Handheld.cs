// Stand-in for UnityEngine.Handheld and its movie enums (Unity's engine, not served by any registry): no
// movie player is here, so the movies asked for are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2,
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFit = 1,
		AspectFill = 2
	}

	public static class Handheld
	{
		static Handheld()
		{
			Engine.Resetting += PlayedMovies.Clear;
		}

		// Host-side: the paths of the movies asked for, in order.
		public static readonly List<string> PlayedMovies = new List<string>();

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			PlayedMovies.Add(path);
			return true;
		}
	}
}
