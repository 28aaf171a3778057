using System;
using UnityEngine;

/// <summary>
/// Speaks about the weather that the waiting-room window shows.
/// </summary>
public class WeatherManager : MonoBehaviour
{
	[Serializable]
	public class weatherDialog
	{
		public AudioClip[] clips;
	}

	public static WeatherManager instance;

	/// <summary>
	/// The lines for each weather, in BackgroundWeather's order: 0 sunny, 1 rain, 2 night, 3 snow.
	/// </summary>
	public weatherDialog[] dialog;

	[HideInInspector]
	public int weather;

	void Awake()
	{
		instance = this;
	}

	public void PlayDialog()
	{
		NGUITools.PlayDialogRandom(dialog[weather].clips);
	}
}
