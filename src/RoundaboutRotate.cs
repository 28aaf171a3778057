using UnityEngine;

public class RoundaboutRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // 100 degrees per second about local Z, whatever the frame rate.
        float rotAmount = 100 * Time.deltaTime;
        transform.Rotate(new Vector3(0, 0, rotAmount), Space.Self);
	}
}
