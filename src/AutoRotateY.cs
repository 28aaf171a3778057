/*
 * Each frame, subtracts horizontal mouse motion scaled by speed and friction from a yaw angle,
 * then lerps the current rotation toward a pure Y-axis rotation by that angle.
 */
using UnityEngine;

public class AutoRotateY : MonoBehaviour {

	public int speed;
	public float friction;
	public float lerpSpeed;
	private float xDeg;
	private float yDeg;
	private Quaternion fromRotation;
	private Quaternion toRotation;
	
	void Update () {
		xDeg -= Input.GetAxis("Mouse X")  * speed * friction;

		// Calculate rotations:
		fromRotation = transform.rotation;
		// The target keeps X and Z at zero. With lerpSpeed 5 at 60 fps, each frame closes about 8%
		// of the gap, and Lerp clamps t at 1.
		toRotation = Quaternion.Euler(0, xDeg, 0);
		
		// Do the lerpsmoothing
		transform.rotation = Quaternion.Lerp(fromRotation, toRotation, Time.deltaTime * lerpSpeed);
	}
}
