/*
 * Toggles a page in or out of the ColouringBook selection when clicked, and shows the selected
 * icon while the page is in.
 */
using UnityEngine;

/// <summary>
/// Script that tells the book control to add to the pages that will show in the book
/// </summary>
public class PageSelection : MonoBehaviour
{
    private bool isSelected;
    public UISprite selectedIcon;
    private bool isLocked;
    public bool isArScene;
    public ColouringBook bookControl;
    public GameObject buyButton;
    public bool autoSelect;

    void OnEnable()
    {
        if (autoSelect)
        {
            AutoSelect();
        }
    }

    /// <summary>
    /// Selects the page without the checks OnClick makes; OnEnable calls it when autoSelect is set.
    /// </summary>
    public void AutoSelect()
    {
        isSelected = true;
        selectedIcon.enabled = isSelected;
        ColouringBook.Instance.AddPageToSelection(this.gameObject);
    }

    public void SetLocked()
    {
        isLocked = true;
    }

    /// <summary>
    /// AR scene pages ignore clicks, and locked pages forward the click to the book's buy button.
    /// The last selected page cannot be deselected, so clicking never empties the selection.
    /// </summary>
    void OnClick()
    {
        if (isArScene)
        {
            return;
        }
        if (isLocked)
        {
            ColouringBook.Instance.buyButton.SendMessage("OnClick");
            return;
        }
        if (ColouringBook.Instance.selectedPages.Count == 1 && isSelected)
        {
            return;
        }
        isSelected = !isSelected;
        selectedIcon.enabled = isSelected;

        if (isSelected)
        {
            ColouringBook.Instance.AddPageToSelection(this.gameObject);
        }
        if (!isSelected)
        {
            ColouringBook.Instance.RemovePageFromSelection(this.gameObject);
        }
    }
}
