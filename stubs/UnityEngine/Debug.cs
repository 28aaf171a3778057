// Stand-in for UnityEngine.Debug (Unity's engine, not served by any registry): the log goes to the
// console and to Engine.Log; lines drawn for the editor's scene view are not drawn.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Any thread may log, as in Unity (UnProject's worker does).
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			lock (Engine.Log)
			{
				Engine.Log.Add(line);
			}
			Console.WriteLine(line);
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Write("Exception: ", exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
