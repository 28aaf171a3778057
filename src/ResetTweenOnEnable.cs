/*
 * When enabled with its TweenPosition set to play forward, rewinds the tween and switches the
 * listed objects on or off.
 */
using UnityEngine;

public class ResetTweenOnEnable : MonoBehaviour {

	public GameObject[] toEnable;
	public GameObject[] toDisable;
	
	void OnEnable()
	{
		if (GetComponent<TweenPosition>().direction == AnimationOrTween.Direction.Forward)
		{
			GetComponent<TweenPosition>().ResetToBeginning();

			foreach (GameObject g in toEnable) {
				g.SetActive(true);
			}
			foreach (GameObject g in toDisable) {
				g.SetActive(false);
			}
		}
	}
}
