/*
 * Lets the player drag a puzzle piece with the mouse and drop it either onto a slot whose object
 * has the same name, where it glides into place, or anywhere else, where it returns to physics. On
 * enable the piece is held kinematic for a second and then blown apart by an explosion force. The
 * static PuzzleManager.isDragging stops a second piece being grabbed mid-drag, and a first correct
 * drop is reported through PuzzleManager.PlacePiece.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PuzzlePiece : MonoBehaviour
{
	bool isDragging;
	bool isCorrectPos;
	bool isPlaced;

	Vector3 correctPos;
	Vector3 targetPos;
	Vector3 startPos;

	float lerpTimer;

	void Start ()
	{
		startPos = transform.position;
	}

	void OnEnable ()
	{
		GetComponent<Rigidbody> ().isKinematic = true;

		StartCoroutine ("SelfDestruct");
	}

	IEnumerator SelfDestruct ()
	{
		yield return new WaitForSeconds (1);

		GetComponent<Rigidbody> ().isKinematic = false;
		// Force 4000 from a random point within one unit of the world origin on each axis, with
		// radius 4.
		GetComponent<Rigidbody> ().AddExplosionForce (4000, new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), Random.Range (-1f, 1f)), 4f);
	}

	public void ResetForNew ()
	{
		transform.position = startPos;

		isPlaced = false;
		isCorrectPos = false;
	}

	/// <summary>
	/// Also clears lerpTimer and points targetPos at the new start.
	/// </summary>
	public void ResetStartPos (Vector3 newPos)
	{
		startPos = newPos;

		targetPos = startPos;
		lerpTimer = 0;
	}

	void Update ()
	{
		lerpTimer += Time.deltaTime;

		if (Input.GetMouseButton (0) && !PuzzleManager.isDragging && !isPlaced)
		{
			//Cast ray to mouse position
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit rayHit;

			if (Physics.Raycast (ray, out rayHit, 100))
			{
				if (rayHit.collider.gameObject == this.gameObject)
				{
					transform.rotation = Quaternion.identity;
					
					GetComponent<Rigidbody> ().isKinematic = true;
					
					isDragging = true;

					PuzzleManager.isDragging = true;
					
					// The piece's own collider is switched off while held, so the drag ray below
					// hits whatever lies under it.
					gameObject.GetComponent<Collider> ().enabled = false;
				}
			}
		}

		if (isDragging)
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			transform.position = new Vector3 (mousePos.x, mousePos.y, transform.position.z);
			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			RaycastHit rayHit;

			if (Physics.Raycast (ray, out rayHit, 100))
			{
				// Matching is by name only: an object named like this piece counts as its slot,
				// and that object's position becomes the snap target.
				if (rayHit.collider.gameObject.name == this.gameObject.name)
				{
					correctPos = rayHit.collider.transform.position;
					
					isCorrectPos = true;
				}
				else
					isCorrectPos = false;
			}
			else
				isCorrectPos = false;
		}
		else if (isPlaced)
		{
			// lerpTimer restarts at 0 on release and grows by deltaTime, so the lerp factor
			// reaches 1 after one second and the piece then sits on targetPos.
			transform.position = Vector3.Lerp (transform.position, targetPos, lerpTimer);
		}

		if (Input.GetMouseButtonUp (0))
		{
			lerpTimer = 0;

			isDragging = false;
			PuzzleManager.isDragging = false;

			if (isCorrectPos)
			{
				// isPlaced makes sure each piece adds to the manager's count only once.
				if (!isPlaced)
				{
					isPlaced = true;

					PuzzleManager.Instance.PlacePiece ();
				}

				targetPos = correctPos;
			}
			else
			{
				// A wrong drop gives the piece back to physics and turns its collider on so it can
				// be grabbed again.
				GetComponent<Rigidbody> ().isKinematic = false;
			
				gameObject.GetComponent<Collider> ().enabled = true;

				targetPos = startPos;
			}
		}
	}
}
