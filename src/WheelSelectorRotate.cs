using UnityEngine;

/// <summary>
/// The tool wheel: it shows the buttons of the option set that the chosen toolbar option asks for.
/// </summary>
public class WheelSelectorRotate : MonoBehaviour
{
	public enum WheelToolOptionSet
	{
		Colours,
		WrappingPaperMMPNP,
		WrappingPaperMMCH,
	}

	/// <summary>
	/// The buttons of each option set, in WheelToolOptionSet's order.
	/// </summary>
	public GameObject[] optionSets;

	public void OnToolOptionActivate(WheelToolOptionSet optionSet)
	{
		for (int i = 0; i < optionSets.Length; i++)
		{
			if (optionSets[i] != null)
				NGUITools.SetActive(optionSets[i], i == (int)optionSet);
		}
	}
}
