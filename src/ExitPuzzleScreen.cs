/*
 * Exits the active puzzle through the shared puzzle manager whenever this object receives a click
 * message.
 */
using UnityEngine;

public class ExitPuzzleScreen : MonoBehaviour {

	void OnClick()
	{
		PuzzleManager.Instance.ExitPuzzle();
	}
}
