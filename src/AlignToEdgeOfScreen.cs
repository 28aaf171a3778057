/*
 * Moves the object once to the midpoint of one screen edge seen through alignCamera, keeping its
 * own z. The object's world z is passed as the depth of the screen point given to
 * ScreenToWorldPoint.
 */
using UnityEngine;

public class AlignToEdgeOfScreen : MonoBehaviour
{
    public enum Alignment
    {
        Right = 0,
        Bottom = 1,
        Left = 2,
        Top = 3,
    }

    public Camera alignCamera;
    public Alignment alignment;

    /// <summary>
    /// Cleared after the first OnEnable, so later re-enables leave the position alone even if the
    /// screen size has changed.
    /// </summary>
    private bool isInit = true;

    private void OnEnable()
    {
        if (this.isInit == true)
        {
            if (this.alignment == Alignment.Bottom)
            {
                // For example, on a 1080x1920 screen this converts screen point (540, 0), the
                // bottom-centre pixel; only x and y of the result are used.
                Vector3 worldPos = alignCamera.ScreenToWorldPoint(new Vector3((Screen.width / 2f), 0.0f, transform.position.z));
                transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
            }

            if (this.alignment == Alignment.Top)
            {
                Vector3 worldPos = alignCamera.ScreenToWorldPoint(new Vector3((Screen.width / 2f), (Screen.height), transform.position.z));
                transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
            }

            if (this.alignment == Alignment.Right)
            {
                // The right edge is sampled at x = Screen.width, e.g. (1080, 960) on a 1080x1920
                // screen.
                Vector3 worldPos = alignCamera.ScreenToWorldPoint(new Vector3(Screen.width, (Screen.height / 2f), transform.position.z));
                transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
            }

            if (this.alignment == Alignment.Left)
            {
                Vector3 worldPos = alignCamera.ScreenToWorldPoint(new Vector3(0.0f, (Screen.height / 2f), transform.position.z));
                transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
            }

            this.isInit = false;
        }
    }
}
