using UnityEngine;

public class AndroidExitOnEscape : MonoBehaviour
{
    public GameObject confirmQuitPopup;
    
    void Update ()
    {
    	// Received exit message, bring up confirm box
        if ( Input.GetKeyUp(KeyCode.Escape) )
        {
            Debug.Log("AndroidEscape received back message");
	        // The popup is parented to the first active UIPanel found, so at least one active
	        // panel must exist when back is pressed.
	        UIPanel[] panels = NGUITools.FindActive<UIPanel>();
	        GameObject popup = NGUITools.AddChild(panels[0].gameObject, confirmQuitPopup);
			
			// Small offset to pop-ups to make sure they don't clip.
	        popup.transform.localPosition -= new Vector3(0, 0, 250);
        }
    }
}
