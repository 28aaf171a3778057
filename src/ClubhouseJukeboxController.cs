/*
 * Responds only to taps on its own collider. It finds the first active jukebox menu, disables the
 * UI camera on layer 11, and invokes the menu's ExecuteSwitchMenu after delayForAnim seconds.
 */
using System.Linq;
using UnityEngine;

public class ClubhouseJukeboxController : MonoBehaviour
{
    public float delayForAnim = 2.0f; //needs to be set by level designer

    void OnTap(TapGesture gesture)
    {
        if (gesture.Hit.collider != GetComponent<Collider>())
        {
            return;
        }
        Debug.Log("JukeboxController");
        NGUISwitchMenuJukebox background = NGUITools.FindActive<NGUISwitchMenuJukebox>().FirstOrDefault();
        if (background != null)
        {
            UICamera camera = NGUITools.FindCameraForLayer(11).GetComponent<UICamera>();
            NGUISwitchMenuOverride.SetUICameraEnable(camera, false);
            background.Invoke("ExecuteSwitchMenu", delayForAnim);
        }
    }
}
