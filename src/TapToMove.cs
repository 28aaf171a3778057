/*
 * Moves this object to a tapped point on the collider named Plane, but only when that point lies
 * within 7.25 units of the world origin.
 */
using UnityEngine;

public class TapToMove : MonoBehaviour {
    void OnTap(TapGesture gesture)
    {
        // find out what was hit
        if (!gesture.Hit.collider)
            return;
        Debug.Log("Tapped on collider: " + gesture.Hit.collider.name);

        if (gesture.Hit.collider.name != "Plane")
            return;

        if (Vector3.Distance(gesture.Hit.point, Vector3.zero) < 7.25f)
        {
            transform.position = gesture.Hit.point;
        }

	}
    void Start()
    {

    }
}
