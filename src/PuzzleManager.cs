/*
 * Runs the puzzle: it registers itself as the static Instance, hides the AR camera one frame after
 * enabling and tells ARGameplayUI the puzzle has started. PuzzlePiece calls PlacePiece on each
 * first correct drop, and reaching the count ends the puzzle. The static isDragging flag is shared
 * with every PuzzlePiece so only one piece is held at a time. Disabling, as ExitPuzzle does,
 * reports the end and shows the AR camera again.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PuzzleManager : MonoBehaviour
{
	public GameObject[] pieces;
	public GameObject arCamera;

	List<Vector3> cachedPositions = new List<Vector3> ();
	List<Vector3> piecePositions = new List<Vector3> ();
	List<GameObject> piecesToMove = new List<GameObject> ();

	public static PuzzleManager Instance;

	public static bool isDragging = false;

	int piecesPlaced = 0;

	private bool isInit = true;

	void Awake ()
	{
		Instance = this;
	}

	void OnEnable ()
	{
		StartCoroutine ("DisableAR");

		if (ARGameplayUI.Instance)
			ARGameplayUI.Instance.StartPuzzle (true);

		// The first enable only clears isInit; each later enable zeroes the count and puts every
		// piece back with its collider on.
		if (!isInit)
		{
			piecesPlaced = 0;

			foreach (GameObject go in pieces)
			{
				go.GetComponent<PuzzlePiece> ().ResetForNew ();
				go.GetComponent<Collider> ().enabled = true;
			}
		}
		else
			isInit = false;
	}
	
	public void ExitPuzzle ()
	{
		gameObject.SetActive (false);;
	}

	void OnDisable ()
	{
		if (ARGameplayUI.Instance)
			ARGameplayUI.Instance.StartPuzzle (false);

		arCamera.SetActive (true);
	}

	public void PlacePiece ()
	{
		piecesPlaced++;

		// Completion is a fixed count of 12 placements, not pieces.Length.
		if (piecesPlaced == 12)
			PuzzleComplete ();
	}

	void PuzzleComplete ()
	{
		print ("Congratulations you solved the puzzle.");

		ARGameplayUI.Instance.PuzzleComplete ();
	}

	IEnumerator DisableAR ()
	{
		yield return null;
		
		arCamera.SetActive (false);
	}
}
