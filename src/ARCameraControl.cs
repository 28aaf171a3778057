using UnityEngine;

public class ARCameraControl : MonoBehaviour
{
	/// <summary>
	/// Must be assigned in the Inspector; LookAt is called on it every frame.
	/// </summary>
	public Transform target;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Re-aims each frame so the camera keeps facing the target as either moves.
		transform.LookAt(target);
	}
}
