/*
 * Once at start, picks a camera root and field of view for the nearest listed screen aspect,
 * parents the camera to that root and then removes itself.
 */
using UnityEngine;

public class SelectCameraNodeFromAspect : MonoBehaviour {

    public GameObject mayaCamera;
    public GameObject[] mayaCameraRoots;
    public float[] fovs;

	// Use this for initialization
	void Start () {
        float[] aspectRatios = new float[] { 4.0f / 3.0f, 3.0f / 2.0f, 16.0f / 9.0f };

        int idx = aspectRatios.Length - 1;

        for (int i = 0; i < aspectRatios.Length; ++i)
        {
            float tolerance = 1.0f * 1.0f / 100.0f;

            float aspectSize = Screen.width * 1.0f / Screen.height;

            // The first ratio the screen falls below, within 0.01, wins; wider screens keep 16:9.
            // A 1920×1200 screen (1.6) skips 4:3 and 3:2 and takes index 2.
            if (aspectSize < aspectRatios[i] + tolerance)
            {
                idx = i;
                break;
            }
        }
        mayaCamera.transform.parent = mayaCameraRoots[idx].transform;
        mayaCamera.transform.localPosition = Vector3.zero;
        mayaCamera.transform.localEulerAngles = new Vector3(0, 270f, 0);
        mayaCamera.GetComponentInChildren<Camera>().fieldOfView = fovs[idx];
        Destroy(this);

    }
}
