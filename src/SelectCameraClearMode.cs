using UnityEngine;

public class SelectCameraClearMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Runs every frame. A lone camera clears to a solid colour. When other cameras exist, only
        // depth is cleared, so their output stays visible underneath.
        if(Camera.allCameras.Length == 1)
        {
            GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        }
        else
        {
            GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        }
	}
}
