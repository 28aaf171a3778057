// Stand-in for Android's Java class android.content.Intent: the activity to start, with its flags
// and extras, kept for the host to read.
using System.Collections.Generic;

namespace android.content
{
	public sealed class Intent
	{
		// Host-side: the Java class name of the activity to start, the flags and the extras.
		public readonly string ClassName;
		public int Flags { get; private set; }
		public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();

		internal Intent(com.unity3d.player.UnityPlayerActivity packageContext, java.lang.Class cls)
		{
			ClassName = cls.getName();
		}

		internal Intent addFlags(int flags)
		{
			Flags |= flags;
			return this;
		}

		internal Intent putExtra(string name, string value)
		{
			Extras[name] = value;
			return this;
		}
	}
}
