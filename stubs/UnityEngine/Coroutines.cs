// Stand-in for Unity's yield instructions (Unity's engine, not served by any registry): what a
// coroutine may wait for. The engine's frame loop (Engine.cs) resumes them.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int yieldFrame;
		internal bool eof;
		internal float waitUntil;
		internal Coroutine waitFor;
		internal AsyncOperation waitObject;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Something that finishes over frames: a level load, a download.
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : progressValue; }
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}
}
