/*
 * Turns this object toward a target every LateUpdate, easing the rotation when smooth and snapping
 * otherwise. LookAtSmooth offers the same eased turn for any transform.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At CS")]
public class SmoothLookAt : MonoBehaviour
{

	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;
	public float minDistance = 10.0f;
	public string property = "";
	private Color color;
	/// <summary>
	/// Cached in Awake so LateUpdate can reuse it instead of fetching transform each frame.
	/// </summary>
	private Transform _myTransform;
	private float alpha = 1f;

	void Awake() {
		_myTransform = transform;
	}
 
	void Start() {
	}

	void Update() {
	}


	/// <summary>
	/// LateUpdate runs after all Update calls, so the target's position is final for this frame.
	/// </summary>
	void LateUpdate() {
		if (target) {
			// The snapping branch turns from -forward, so the object's back, not its front, points
			// at the target.
			if (smooth)
			{
				// Look at and dampen the rotation
				Quaternion rotation = Quaternion.LookRotation(target.position - _myTransform.position);
				// Slerp by deltaTime × damping covers a fraction of the remaining angle each
				// frame; at 60 fps with damping 6 that is about 10%.
				_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
			}
			else
			{
				// Just lookat
				_myTransform.rotation = Quaternion.FromToRotation(-Vector3.forward, (new Vector3 (target.position.x, target.position.y, target.position.z) - _myTransform.position).normalized);
				
				// alpha eases toward 0 inside minDistance and toward 1 outside it at rate 2; only
				// the snapping branch changes it.
				float dist = Vector3.Distance(target.position, _myTransform.position);
				if(dist < minDistance)
				{
					alpha = Mathf.Lerp(alpha, 0f, Time.deltaTime * 2);
				}
				else
				{
					alpha = Mathf.Lerp(alpha, 1f, Time.deltaTime * 2);
				}
			}
		}
	}


	public static void LookAtSmooth(Transform looker, Vector3 targetPos, float dampingValue) {
		Quaternion rotation = Quaternion.LookRotation(targetPos - looker.position);
		looker.rotation = Quaternion.Slerp(looker.rotation, rotation, Time.deltaTime * dampingValue);
	}
}
