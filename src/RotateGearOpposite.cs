/*
 * Each late update, copies the target's rotation with its Z Euler angle negated, so this gear
 * spins opposite to the target.
 */
using UnityEngine;

public class RotateGearOpposite : MonoBehaviour {
	public Transform target;

	void LateUpdate () {
		Vector3 targetAngles = target.eulerAngles;
		Vector3 oppositeAngles = new Vector3(targetAngles.x, targetAngles.y, -targetAngles.z);

		transform.rotation = Quaternion.Euler(oppositeAngles);
	}
}
