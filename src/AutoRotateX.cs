/*
 * Each frame, subtracts vertical mouse motion scaled by speed and friction from a pitch angle,
 * then lerps the current rotation toward a pure X-axis rotation by that angle.
 */
using UnityEngine;

public class AutoRotateX : MonoBehaviour {

	public int speed;
	public float friction;
	public float lerpSpeed;
	private float xDeg;
	private float yDeg;
	private Quaternion fromRotation;
	private Quaternion toRotation;
	
	void Update () {
		yDeg -= Input.GetAxis("Mouse Y")  * speed * friction;

		// Calculate rotations:
		fromRotation = transform.rotation;
		// The target keeps Y and Z at zero. With lerpSpeed 5 at 60 fps, each frame closes about 8%
		// of the gap, and Lerp clamps t at 1.
		toRotation = Quaternion.Euler(yDeg, 0, 0);
		
		// Do the lerpsmoothing
		transform.rotation = Quaternion.Lerp(fromRotation, toRotation, Time.deltaTime * lerpSpeed);
	}
}
