/*
 * Activates SoapTool on enable when the saved SoapEnabled value is 1; a missing key reads as 0.
 */
using UnityEngine;

public class UnlockSoapTool : MonoBehaviour {
	
	public GameObject SoapTool;
	
	void OnEnable () {
		if (PlayerPrefs.GetInt("SoapEnabled", 0) == 1)
		{
			SoapTool.SetActive(true);
		}
	}
}
