/*
 * LoopEnd asks the UnProject singleton to replay its reveal effect.
 */
using UnityEngine;

public class PlayEffectOnLoopEnd : MonoBehaviour {

	public void LoopEnd()
	{
		UnProject.Instance.ReplayRevealFX ();
	}
}
