using UnityEngine;

/// <summary>
/// override the rotation of the transform to a certain rotation
/// </summary>
public class OverrideRotation : MonoBehaviour {

    public Vector3 rotation;
	void Update () {
        // Setting the world rotation every frame overrides any rotation from the parent or from
        // animation.
        transform.rotation = Quaternion.Euler(rotation);
	}
}
