/*
 * Clears the saved fixed, talked-to and found flags in PlayerPrefs, and keeps the checkbox ticked
 * only while neither fixed flag is set.
 */
using UnityEngine;

public class BooBooResetButton : MonoBehaviour
{
	public UIToggle checkbox;

	void Start()
	{
		if(PlayerPrefs.GetInt("isLambieFixed", 0) == 1 || PlayerPrefs.GetInt("isMarvinFixed", 0) == 1)
		{
			checkbox.value = false;
		}
		else
		{
			checkbox.value = true;
		}
	}

	void OnClick()
	{
		PlayerPrefs.SetInt("isLambieFixed", 0);
		PlayerPrefs.SetInt("isMarvinFixed", 0);

		PlayerPrefs.SetInt("TalkedToLambie", 0);
		PlayerPrefs.SetInt("TalkedToMarvin", 0);

		PlayerPrefs.SetInt("FoundSqueaker", 0);
		checkbox.value = true;
	}


}
