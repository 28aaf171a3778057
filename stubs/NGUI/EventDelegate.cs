// Stand-in for NGUI's EventDelegate (an outside library, not served by any registry): the callback
// lists of toggles, popup lists and tweens.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	// Adds the callback unless the list has it already.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var existing = list.Find(d => d.callback == callback);
		if (existing != null)
		{
			return existing;
		}
		var added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(d => d.callback == callback) > 0;
	}

	// Calls each callback in order; a callback may change the list meanwhile.
	internal static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray())
		{
			d.callback();
		}
	}
}
