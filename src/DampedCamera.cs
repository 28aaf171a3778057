/*
 * Makes this transform trail the rawCamera transform, smoothing each position axis and each
 * rotation angle separately. Running in LateUpdate means it reads the target after the target's
 * own Update has moved it.
 */
using UnityEngine;

public class DampedCamera : MonoBehaviour {

	public Transform rawCamera; // Raw data camera to follow.
	public float dampingPositionSpeed = 2.0f; // Damping for the position.
	public float dampingRotationSpeed = 2.0f; // Damping for the rotation.

	private Vector3 dampedVelocity = new Vector3();

	private Vector3 dampedEulerVelocity = new Vector3();

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void LateUpdate () {
		Vector3 currentPosition = transform.position;
		Vector3 newPosition = new Vector3();
		// The smooth time is the inverse of the speed: a speed of 2 gives about 0.5 s to close
		// most of the gap. Each axis keeps its own velocity between frames.
		newPosition.x = Mathf.SmoothDamp (currentPosition.x, rawCamera.position.x, ref dampedVelocity.x, (1.0f/dampingPositionSpeed));
		newPosition.y = Mathf.SmoothDamp (currentPosition.y, rawCamera.position.y, ref dampedVelocity.y, (1.0f/dampingPositionSpeed));
		newPosition.z = Mathf.SmoothDamp (currentPosition.z, rawCamera.position.z, ref dampedVelocity.z, (1.0f/dampingPositionSpeed));

		Vector3 currentEulerRotation = transform.eulerAngles;
		Vector3 newEulerRotation = new Vector3 ();
		// SmoothDampAngle takes the short way around 360 degrees, so 350 to 10 moves through 0
		// instead of sweeping back across 180.
		newEulerRotation.x = Mathf.SmoothDampAngle (currentEulerRotation.x, rawCamera.eulerAngles.x, ref dampedEulerVelocity.x, (1.0f/dampingRotationSpeed));
		newEulerRotation.y = Mathf.SmoothDampAngle (currentEulerRotation.y, rawCamera.eulerAngles.y, ref dampedEulerVelocity.y, (1.0f/dampingRotationSpeed));
		newEulerRotation.z = Mathf.SmoothDampAngle (currentEulerRotation.z, rawCamera.eulerAngles.z, ref dampedEulerVelocity.z, (1.0f/dampingRotationSpeed));

		transform.position = newPosition;
		transform.eulerAngles = newEulerRotation;
	}
}
