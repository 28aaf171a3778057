using UnityEngine;

public class RotateAroundY : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Scaling by deltaTime gives a frame-rate-independent spin of 40 degrees per second about
		// local Y, one turn every 9 seconds.
		transform.Rotate(new Vector3(0,Time.deltaTime*40,0));
	}
}
