/*
 * Keeps one secondary panel open at a time by tweening panels in and out; Awake publishes the last
 * woken instance as Instance.
 */
using UnityEngine;

public class SecondaryPanelManager : MonoBehaviour {

    public static SecondaryPanelManager Instance;
    public GameObject[] secondaryPanels;

	void Awake () {
        Instance = this;
	}

    public enum SecondarySelection
    {
        colour = 0,
        pattern,
        sticker,
        particle,
        basicBrushes,
        background,
        specialBrushes,
        none = 99
   }

    private int prevActivePanel = (int)SecondarySelection.none;
    /// <summary>
    /// Picking the panel that is already open does nothing. Otherwise the matching index plays
    /// forward and the previous panel reverses. Because none (99) matches no index, choosing it
    /// only closes the previous panel.
    /// </summary>
    public void SetSecondarySelection(SecondarySelection selection)
    {
        for (int i = 0; i < secondaryPanels.Length; ++i)
        {
            if ((int)selection == prevActivePanel)
                return;

            if (i == (int)selection)
                secondaryPanels[i].GetComponent<TweenPosition>().PlayForward();
            else if (prevActivePanel != (int)SecondarySelection.none)
                secondaryPanels[prevActivePanel].GetComponent<TweenPosition>().PlayReverse();
        }
        prevActivePanel = (int)selection;
    }
}
