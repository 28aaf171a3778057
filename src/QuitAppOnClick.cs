/*
 * Logs and quits the application when this button is clicked.
 */
using UnityEngine;

public class QuitAppOnClick : MonoBehaviour
{
	public void OnClick ()
	{
		Debug.Log ("Quitting app");
		Application.Quit ();
	}
}
