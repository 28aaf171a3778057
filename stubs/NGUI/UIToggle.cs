// Stand-in for NGUI's UIToggle and UIPopupList (an outside library, not served by any registry):
// checkboxes and radio groups, and a choice from a list, each telling its onChange callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// The toggles on active objects, which a group's switch reaches.
	static readonly List<UIToggle> list = new List<UIToggle>();

	// The toggle whose onChange callbacks are running.
	public static UIToggle current;

	// Toggles of the same non-zero group are radio buttons: one on at a time.
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// The state it takes when it starts; setting value before then sets this.
	bool startsActive;
	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (mIsActive != value)
			{
				Set(value);
			}
		}
	}

	// The toggle of the group that is on, or null.
	public static UIToggle GetActiveToggle(int group)
	{
		return list.Find(t => t.group == group && t.value);
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	// A click turns it over; a radio button only turns on.
	void OnClick()
	{
		if (enabled)
		{
			value = group != 0 || !value;
		}
	}

	void Set(bool state)
	{
		if (state && group != 0)
		{
			foreach (var other in list.ToArray())
			{
				if (other != this && other.group == group && other.value)
				{
					other.value = false;
				}
			}
		}
		mIsActive = state;
		var previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}
}

public class UIPopupList : MonoBehaviour
{
	// The list whose onChange callbacks are running.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelectedItem;

	// The chosen item; choosing another tells the onChange callbacks.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			var previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}
