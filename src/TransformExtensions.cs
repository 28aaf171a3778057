using UnityEngine;

public static class TransformExtensions
{
    //Hides the renderer of the CameraCube (or pCube1) child of this transform.
	public static void HideChildCameraTransformNulls(this Transform t)
	{
        Transform cameraCube = t.Find("CameraCube");
        // Falls back to "pCube1" when there is no "CameraCube"; if neither exists, or it has no
        // renderer, nothing changes.
        if (cameraCube == null)
            cameraCube = t.Find("pCube1");
        if (cameraCube != null)
        {
            Renderer cameraCubeRenderer = cameraCube.GetComponent<Renderer>();
            if (cameraCubeRenderer != null)
                cameraCubeRenderer.enabled = false;
        }
	}
}
