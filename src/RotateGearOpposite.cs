using UnityEngine;

public class RotateGearOpposite : MonoBehaviour {
	public Transform target;

	void LateUpdate () {
		Vector3 r1 = target.eulerAngles;
		Vector3 r2 = new Vector3(r1.x, r1.y, -r1.z);

		transform.rotation = Quaternion.Euler(r2);
	}
}
