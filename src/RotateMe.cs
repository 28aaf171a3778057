/*
 * Spins the object each frame at rotationSpeed degrees per second around each local axis whose
 * flag is set. X is on by default.
 */
using UnityEngine;

public class RotateMe : MonoBehaviour {
	
	public float rotationSpeed;
	public bool AxisY;
	public bool AxisZ;
	public bool AxisX = true;

	void Update () {
		if(AxisX){
			transform.Rotate(Vector3.right * Time.deltaTime * rotationSpeed);
		}
		
		if(AxisY){
			transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
		}
		
		if(AxisZ){
			transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
		}

	}
}
