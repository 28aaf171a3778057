/*
 * Runs one toolbar option, whose UIToggle picks a set of wheel tools. When this toggle becomes the
 * active one in its group, the wheel selector is told to show optionSet, and the checked sprite
 * replaces the base sprite. Start builds the checked sprite as a copy of the first child UISprite.
 * OnEnable subscribes to the toggle's change event and OnDisable unsubscribes. The first Update
 * after each enable applies the toggle's current value once more.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ToolbarOption : MonoBehaviour {

    public UISprite baseSprite;
    public UISprite checkedSprite;

    public WheelSelectorRotate.WheelToolOptionSet optionSet = WheelSelectorRotate.WheelToolOptionSet.Colours;

    public WheelSelectorRotate wheelSelector; 
    
    UIToggle toggle;
    bool isInitialUpdate = false;

    void OnEnable()
    {
        isInitialUpdate = true;
        toggle = gameObject.GetComponent<UIToggle>();
        EventDelegate.Add(toggle.onChange, OnChange);
    }
    void OnDisable()
    {
        EventDelegate.Remove(toggle.onChange, OnChange);
    }

    void Update()
    {
        if (isInitialUpdate)
        {
            OnActivate(GetComponent<UIToggle>().value);
            isInitialUpdate = false;
        }
    }
    void OnClick()
    {
        Analytics.DMOAnalyticsGameAction("tools", name + "_select", string.Empty, string.Empty);
    }
    void OnChange()
    {
        // This runs on any change in the group, so a toggle that was just turned off also shows as
        // deactivated.
        if (UIToggle.GetActiveToggle(toggle.group) == toggle)
            OnActivate(true);
        else
            OnActivate(false);
    }

    public void OnActivate(bool isActive)
    {
        if (isActive)
            wheelSelector.OnToolOptionActivate(optionSet);

        if (baseSprite) NGUITools.SetActive(baseSprite.gameObject, !isActive);
        if (checkedSprite) NGUITools.SetActive(checkedSprite.gameObject, isActive);

        // Refreshes the panel above this object so that it redraws the sprite swap.
        NGUITools.FindInParents<UIPanel>(gameObject).Refresh();
    }


    // Use this for initialization
    void Start()
    {
        baseSprite = GetComponentInChildren<UISprite>();
        
        GameObject gObject = NGUITools.AddChild(gameObject, baseSprite.gameObject);
        gObject.name = "checkedBackground";
        gObject.transform.localScale = baseSprite.transform.localScale;
        string baseName = baseSprite.spriteName;
        // Derives the checked sprite's name by removing "_0001s". For example, "tool_0001s_red"
        // becomes "tool_red".
        string checkName = baseName.Replace("_0001s", string.Empty);
        checkedSprite = gObject.GetComponent<UISprite>();
        checkedSprite.spriteName = checkName;

        NGUITools.SetActive(gObject, GetComponent<UIToggle>().value);
        OnActivate(GetComponent<UIToggle>().value);
    }
}
