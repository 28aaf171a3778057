/*
 * On enable, hides the popup once it has been viewed and scanSuccess is set, then marks it viewed.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour {

    public static bool tutorialViewed = false;
    public static bool scanSuccess = false;
    
    void OnEnable()
    {
        if (tutorialViewed && scanSuccess)
            gameObject.SetActive(false);
        tutorialViewed = true;
    }
}
