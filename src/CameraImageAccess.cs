using UnityEngine;

public class CameraImageAccess : MonoBehaviour
{
    public Texture2D readbackTex = null;
    public Camera backgroundRTCamera = null;

    void OnDestroy()
    {
        // Delayed destroy gives pending users of the returned texture two seconds before it is
        // freed.
        if (readbackTex)
        {	// make sure the texture is get destroyed
            Destroy(readbackTex, 2.0f);
            readbackTex = null;
        }
    }

    public static RenderTextureFormat GetBackgroundVideoFormatRT() {
		return RenderTextureFormat.RGB565;
    }
	
	public static TextureFormat GetBackgroundVideoFormatTex() {
		return TextureFormat.RGB24;
	}

    /// <summary>
    /// Returns a shared texture reused on every call, so callers see it overwritten by the next
    /// fetch. Requires backgroundRTCamera to have a target texture.
    /// </summary>
    public Texture2D FetchCameraImage()
    {
        RenderTexture rt = backgroundRTCamera.targetTexture;

        // Calculate the aspect ratio of the device's screen
        float aspectRatio = (float)Screen.width / (float)Screen.height;

        // Calculate the scaled width and height of the render texture based on the aspect ratio of the device's screen.
        int scaledWidth = Mathf.RoundToInt(rt.height * aspectRatio);

        //create texture with same size as rt
        if (readbackTex == null)
        {
            // Created once at the first render texture size; a later size change is not picked up.
            readbackTex = new Texture2D(rt.width, rt.height, GetBackgroundVideoFormatTex(), false);
            readbackTex.name = "CameraImageAccess.readbackTex";
        }

        // ReadPixels reads from the active render texture, so swap it in and restore the previous
        // one afterwards.
        RenderTexture restoreTex = RenderTexture.active;
        RenderTexture.active = rt;
        readbackTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        RenderTexture.active = restoreTex;
        
        return readbackTex;
    }
}
