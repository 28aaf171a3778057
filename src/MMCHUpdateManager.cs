/*
 * Holds the active seasonal update in a static instance set in Awake, so the static queries return
 * false until one has woken.
 */
using UnityEngine;

public class MMCHUpdateManager : MonoBehaviour {

	[System.Flags]
	public enum UpdateFlags
	{
		Regular = 0x1,
		Halloween = 0x2,
		Winter = 0x4,
	}
	
	public enum UpdateName
	{
		None,
		Halloween,
		Winter
	}

	public static MMCHUpdateManager instance = null;
	public UpdateName currentActiveUpdate;

	void Awake()
	{
		instance = this;
	}

	public static bool IsHalloween()
	{
		if (!instance)
			return false;
		
		return instance.currentActiveUpdate == UpdateName.Halloween;
	}

	public static bool IsWinter()
	{
		if (!instance)
			return false;
		
		return instance.currentActiveUpdate == UpdateName.Winter;
	}

	public static string GetAnalyticsNameFromUpdateName(UpdateName updateName)
	{
		// for analytics only
		return updateName.ToString().ToLower().Replace("none", "classic") + "_";
	}

	public void ChangeActiveUpdate(int delta)
	{
	}

	public void SetActiveUpdate(UpdateName season)
	{
		currentActiveUpdate = season;
	}

	void Start () 
	{		
	}

	void Update () 
	{
	}
}
