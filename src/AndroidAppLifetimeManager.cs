/*
 * Checks the Android hardware keys each frame: Menu quits at once, and Escape is handled by only
 * one active target. An active EscapeKeyResponder comes first, then an active NGUISwitchMenu with
 * goBack set. If neither exists, a quit-confirmation popup is added.
 */
using UnityEngine;

public class AndroidAppLifetimeManager : MonoBehaviour
{
    public GameObject confirmQuitPopup;

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            Debug.Log("Application received quit message");
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Application received back message");

			EscapeKeyResponder[] backbuttons = NGUITools.FindActive<EscapeKeyResponder>();
			// The return inside the loop means only the first responder found receives OnClick.
			foreach (EscapeKeyResponder backbutton in backbuttons) {
				backbutton.SendMessage("OnClick");
				return;
			}

            NGUISwitchMenu[] buttons = NGUITools.FindActive<NGUISwitchMenu>();
            foreach (NGUISwitchMenu button in buttons)
                if (button.goBack)
                {
                    button.gameObject.SendMessage("OnClick");
                    return;
                }

            UIPanel[] panels = NGUITools.FindActive<UIPanel>();
            GameObject popup = NGUITools.AddChild(panels[0].gameObject, confirmQuitPopup);
            popup.transform.localPosition -= new Vector3(0, 0, 25);
        }

        return;
    }
}
