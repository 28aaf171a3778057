// Stand-in for the DMO analytics SDK (an outside library, not served by any registry): a plain
// service; the events it would send are kept in a list instead.
using System.Collections.Generic;

namespace Cytera.DMOAnalytics
{
	public class DMOAnalytics
	{
		public static DMOAnalytics SharedAnalytics { get; } = new DMOAnalytics();

		// Host-side: every event logged, in order, with its context (null for a plain event).
		public readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		DMOAnalytics()
		{
			UnityEngine.Engine.Resetting += Events.Clear;
		}

		public void LogAnalyticsEventWithContext(string eventName, Dictionary<string, object> context)
		{
			Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, context));
		}

		public void LogEvent(string eventName)
		{
			Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, null));
		}
	}
}
