/*
 * Keeps this button's collider off until the asset downloads finish. A click after such a wait
 * reloads the home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisableForDownloadWait : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by every instance and survives scene loads until a click clears it.
    /// </summary>
    public static bool followingDownload = false;
    // Use this for initialization
    void OnEnable()
    {
        if (!AssetBundleAmpsLoader.downloadsCompleted)
        {
            gameObject.GetComponent<Collider>().enabled = false;
            followingDownload = true;
        }
    }

    void Update()
    {
        // Checked every frame, so the button becomes clickable in the first frame after the
        // downloads complete.
        if (AssetBundleAmpsLoader.downloadsCompleted)
        {
            gameObject.GetComponent<Collider>().enabled = true;

        }
    }

    void OnClick()
    {
        // Reloads only when this object saw the downloads pending at enable time. Otherwise the
        // click does nothing here.
        if (followingDownload)
        {
            Debug.Log("Downloads were completed... reloading home scene");
            UnityEngine.SceneManagement.SceneManager.LoadScene("MMCHPaintAndPlay");

            followingDownload = false;
        }
    }
}
