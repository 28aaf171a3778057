/*
 * Each frame, shrinks and lowers this item by its horizontal distance from worldCenter.
 */
using UnityEngine;

public class ResizeScrollItem : MonoBehaviour {
	public float yOffset = 0;
	public float worldCenter = 500;
	public float scaleAmount = 1;

	void Update () {
		float t = Mathf.Abs(transform.position.x - worldCenter);
		// Distance is capped at 0.1, so at 0.05 with scaleAmount 1 the scale is 0.95.
		transform.localScale = Vector3.one - Vector3.one * Mathf.Clamp(t, 0, .1f) * scaleAmount;
		transform.localPosition = new Vector3(transform.localPosition.x, (Vector3.zero + Vector3.down * Mathf.Clamp(t, 0, .2f) * yOffset).y , transform.localPosition.z);
	}
}
