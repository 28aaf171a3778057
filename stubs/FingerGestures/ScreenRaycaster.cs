// Stand-in for FingerGestures 3's ScreenRaycaster (an outside library, not served by any registry):
// finds the collider under a screen point through its cameras.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
	public Camera[] Cameras = new Camera[0];

	// With no cameras set it uses its own object's camera, else the main camera.
	void Start()
	{
		if (Cameras.Length == 0)
		{
			var own = GetComponent<Camera>();
			Cameras = new[] { own != null ? own : Camera.main };
		}
	}

	public bool Raycast(Vector2 screenPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		foreach (var cam in Cameras)
		{
			if (cam != null && cam.isActiveAndEnabled && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity))
			{
				return true;
			}
		}
		return false;
	}
}
