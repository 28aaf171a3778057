using UnityEngine;

/// <summary>
/// The waiting-room window: it tells the weather manager which weather it shows.
/// </summary>
public class WindowDialogOnTap : MonoBehaviour
{
	/// <summary>
	/// 0 sunny, 1 rain, 2 night, 3 snow.
	/// </summary>
	public void SetWeather(int weather)
	{
		WeatherManager.instance.weather = weather;
	}
}
