using UnityEngine;

public class IronmanTrailMover : MonoBehaviour {

    public Vector3 direction;
    Vector3 startPos;
    float maxDistance = 5f;
    float speed = 100f;

	// Use this for initialization
	void Start () {
        startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Movement stops after 5 units but can overshoot by one step, about 1.6 at 60 fps. The
        // length of direction also scales the speed.
        if (Vector3.Distance(startPos, transform.position) < maxDistance)
        {
            transform.position += speed * direction * Time.deltaTime;
        }
	}
}
