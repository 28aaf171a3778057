using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;

public class ScreenshotCameraButton : MonoBehaviour
{
    public GameObject errorPopup;

    private bool isCurrentlyTakingScreenshot;

    void OnClick()
    {
        // Ensures permissions are checked before taking screenshot
        if (PermissionsRequester.Instance != null && !PermissionsRequester.Instance.CheckStorage (OnClick))
        {
            return;
        }

        StartCoroutine("TakeScreenshot");
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

#if UNITY_ANDROID
    private static System.IntPtr getDirectoryDCIMMethodID = System.IntPtr.Zero;
#endif


    IEnumerator TakeScreenshot()
    {
        if (!isCurrentlyTakingScreenshot)
        {
            isCurrentlyTakingScreenshot = true;

            // Take screenshot of the camera and save it locally, then pass the image to the Android native plugin.

            RenderTexture rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
            Camera ARCamera = Camera.main;
            Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            ARCamera.targetTexture = rt;
            ARCamera.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            yield return null;
            ARCamera.targetTexture = null;
            RenderTexture.active = null;
			yield return null;

			// Actually save the screenshot
			byte[] bytes = screenShot.EncodeToPNG ();
            
            string filename;
            if (UnProject.Instance.currentTarget != null) {
				filename = ("Screenshot_" + Guid.NewGuid ().ToString () + "_(" + UnProject.Instance.currentTarget.Name + ")" + "_full.png");
			} else {
                filename = ("Screenshot_" + Guid.NewGuid().ToString() + "_full.png");
			}

           
			string filePath = Application.persistentDataPath + "/ARThumbnails/" + filename;

			// Create any required paths that haven't been created
			System.IO.Directory.CreateDirectory (Path.GetDirectoryName(filePath));
			System.IO.File.WriteAllBytes (filePath, bytes);
			// The child's colouring of the page, for the gallery to put back on the character.
			if (UnProject.Instance.currentTarget != null)
				System.IO.File.WriteAllBytes (filePath.Replace("_full", "_project"), UnProject.Instance.unprojectedTexture.EncodeToPNG ());
			Debug.Log ("Screenshot saved to: " + filePath);

            Debug.Log("Save screenshot to android gallery");

            string fileName = "Screenshot_" + Guid.NewGuid().ToString();
            Debug.Log("Save filename: " + fileName);

            AndroidCamera.instance.SaveImageToGallery(screenShot, fileName);
            AndroidMessage.Create(Localization.Get("ID_CNP_CLICK"), Localization.Get("ID_CNP_CAMERASAVE"), Localization.Get("ID_CNP_OK"));

            RenderTexture.ReleaseTemporary(rt);
            Destroy(screenShot);

            yield return new WaitForSeconds(1f);

            isCurrentlyTakingScreenshot = false;
        }        
    }

    void HandlesaveImageToPhotoAlbumFailedEvent (string obj) {

        Debug.Log("Image save failed with error: " + obj);

        if(obj=="Data unavailable")
        {
            errorPopup.SetActive(true);
        }
    }

    void HandlesaveImageToPhotoAlbumSucceededEvent ()
    {

    }
}
