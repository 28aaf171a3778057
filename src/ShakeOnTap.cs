/*
 * Shakes this object around its starting local position when tapped, with jitter that shrinks over
 * one second.
 */
using UnityEngine;
using System.Collections;

public class ShakeOnTap : MonoBehaviour
{

	Vector3 startPos;
	float shakeSize = 2f;
	float shakeDuration = 1f;

	void Start()
	{
		// The rest position is captured once at Start, and every shake is centred on it.
		startPos = transform.localPosition;
	}

	#region EtceteraFingerEvents
	void OnEnable(){
		EasyTouch.On_SimpleTap += OnTap;
	}
	void OnDisable(){
		EasyTouch.On_SimpleTap -= OnTap;
	}
	#endregion

	IEnumerator Shake()
	{

		float shakeTimer = shakeDuration;

		while( shakeTimer > 0 )
		{
			shakeTimer -= Time.deltaTime;

			// The offset is random within ±shakeSize per axis, scaled by the time left; halfway
			// through (0.5 s left), each axis stays within ±1.
			transform.localPosition = startPos + new Vector3( Random.Range( -shakeSize, shakeSize), Random.Range( -shakeSize, shakeSize), Random.Range( -shakeSize, shakeSize)) * shakeTimer;

			yield return new WaitForEndOfFrame();
		}

	}

	void OnTap(Gesture g)
	{

		if( !g.pickObject )
			return;
		
		if( g.pickObject != gameObject )
			return;

		// Started by name; a tap during a shake starts a second coroutine alongside the first.
		StartCoroutine("Shake");

		
	}
}
