/*
 * Moves the object from its first-enabled world position toward the main camera. At 80% of the way
 * it sends messageString to notifyObject and can deactivate itself. Each OnEnable after the first
 * resets the local position, the timer and the fired flag.
 */
using UnityEngine;

public class CameraProjectile : MonoBehaviour {

	Camera viewerTarget;
	Vector3 startPosition;
	Vector3 localStart;

	float lerpTimer;

	public float speedMultiplier = 2.0f;
	public GameObject notifyObject;
	
	bool isInit = true;

	public string messageString;
	bool eventFired;
	public bool waitForEvent;
	
	public bool disableOnComplete;
	bool hasBeenEnabled = false;
	void OnEnableFirstTime(){
		if(!hasBeenEnabled){
			viewerTarget = Camera.main;
			
			startPosition = transform.position;
			
			localStart = transform.localPosition;
			hasBeenEnabled = true;
		}

	}
	void OnEnable () {
		OnEnableFirstTime();
		
		if(isInit){
			isInit = false;
		}else{
			transform.localPosition = localStart;
			lerpTimer = 0.0f;

			eventFired = false;
		}
	}

	/// <summary>
	/// Clearing waitForEvent lets Update start the movement.
	/// </summary>
	public void StartProjectile(){
		waitForEvent = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Camera.main && !eventFired && !waitForEvent){
			// With speedMultiplier 2 the timer grows by 0.5 per second, so the 0.8 threshold is
			// reached after 1.6 seconds.
			lerpTimer += Time.deltaTime/speedMultiplier;

			transform.position = Vector3.Lerp(startPosition, viewerTarget.transform.position, lerpTimer);
			if(lerpTimer >= 0.8f){
				notifyObject.SendMessage(messageString, SendMessageOptions.DontRequireReceiver);
				eventFired = true;
				if(disableOnComplete){
					gameObject.SetActive(false);
				}
			}
		}
	}
}
