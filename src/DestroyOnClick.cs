/*
 * Clicking destroys this object's grandparent, along with everything under it.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour {

    void OnClick() {
        Destroy(transform.parent.parent.gameObject);
    }
}
