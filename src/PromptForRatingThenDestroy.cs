/*
 * Removes its own game object 1.2 seconds after it starts.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class PromptForRatingThenDestroy : MonoBehaviour
{
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (1.2f);
		Destroy (gameObject);
	}
}
