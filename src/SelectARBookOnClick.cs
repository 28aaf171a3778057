/*
 * Handles a click on a book in the AR menu, ignoring clicks for 0.5 seconds after each enable. On
 * the helper's first init, it loads the chosen data sets plus "AlwaysLoadThese", clears firstInit
 * and hides the helper. Later clicks store the book on the next panel and run the base menu
 * switch.
 */
using UnityEngine;
using System.Collections.Generic;
using static ColouringBook;

public class SelectARBookOnClick : NGUISwitchMenu
{
    public ColouringBook.Book BookFrame;

    public List<string> dataSetNames;

    private bool isFirstInit;
    private bool readyForClick;
	
    private float firstInitTimer;
    private GameObject helperParent;
	
	void OnClick () {
        // The 0.5 second wait also gives Update time to find helperParent before OnClick reads it.
        if (readyForClick)
        {
            if (!helperParent.GetComponent<ARHelperHolderSetup>().firstInit)
            {
                nextPanel.GetComponent<ARHelperPage>().currentBook = BookFrame;
                base.OnClick();
            }
            else
            {

                GameObject.Find("AR_Root").GetComponent<PlayAudioFromList>().StartHelpTimer();

                // Always load a set that's always there to keep always that data there
                dataSetNames.Add("AlwaysLoadThese");
                nextPanel.GetComponent<ARHelperPage>().currentBook = BookFrame;

                // Switching data sets goes through the first active SCR_TestLoader, with Book.None
                // as the book argument.
                NGUITools.FindActive<SCR_TestLoader>()[0].SwitchDataSets
                    (dataSetNames, ColouringBook.Book.None, "noothing!");

                helperParent.GetComponent<ARHelperHolderSetup>().firstInit = false;
                helperParent.SetActive(false);
            }
        }
    }

    void Update()
    {
        if(helperParent == null)
        {
            helperParent = transform.GetComponentInParent<ARHelperHolderSetup>().gameObject;
        }



        if (isFirstInit)
        {
            firstInitTimer -= Time.deltaTime;
            if(firstInitTimer <= 0)
            {
                readyForClick = true;
            }
        }
    }

    /// <summary>
    /// Re-enabling restarts the 0.5 second delay, so each time the menu reappears, clicks stay
    /// blocked briefly.
    /// </summary>
    void OnEnable()
    {
        isFirstInit = true;
        firstInitTimer = 0.5f;
        readyForClick = false;
    }
}
