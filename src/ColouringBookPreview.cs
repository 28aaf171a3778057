/*
 * Previews a colouring book's pages with its logo, prices the buy button for the linked IAP, and
 * sorts book entries into locked and unlocked groups. SetBook stores the book, IAP and optional
 * upsell panel, then rebuilds the page grid from the page lists held on colouringBook.
 * PurchaseTapped opens the upsell panel if one was given. Otherwise it sends the purchase straight
 * to StoreIAPManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ColouringBookPreview : MonoBehaviour
{
    public GameObject pagesPreview;

    public UIGrid pagesGrid;
    public Transform lockedProperties;
    public Transform unlockedProperties;
    public Transform divider;
    public UITable container;

    public string pageTemplatePath;


    public GameObject[] logos;

    public ColouringBook.Book currentBook = ColouringBook.Book.Mickey1;

    public ColouringBook colouringBook;

    public GameObject upsellPanelToUse;

    StoreIAPManager.IAP currentIAP;

    private bool isLocked = true;

    private bool sortPurchasedFirst;

    public void SortPurchasedFirst()
    {
        sortPurchasedFirst = true;
        StartCoroutine(SortBooks());
    }

    public void SortLockedFirst()
    {
        sortPurchasedFirst = false;
        StartCoroutine(SortBooks());
    }

    /// <summary>
    /// Waits a frame, then moves each BookSelection under lockedProperties, inactive ones included,
    /// to unlockedProperties if its UpdateBasedOnIAP reports unlocked. Both grids are repositioned
    /// after each entry.
    /// </summary>
    IEnumerator SortBooks()
    {
        yield return null; //call it on the next frame
        //shift all the unlocked items onto the purchased parent
        foreach (var item in lockedProperties.GetComponentsInChildren<BookSelection>(true))
        {
            if (!item.GetComponent<UpdateBasedOnIAP>().isLocked)
            {
                item.transform.parent = unlockedProperties;
            }

            lockedProperties.GetComponent<UIGrid>().Reposition();
            unlockedProperties.GetComponent<UIGrid>().Reposition();
        }

        //set where they should go
        if (sortPurchasedFirst)
        {
            // Setting unlockedProperties first after the divider gives the order unlocked,
            // divider, rest. The else branch gives the mirror order: rest, divider, unlocked.
            divider.SetAsFirstSibling();
            unlockedProperties.SetAsFirstSibling();
        }
        else
        {
            divider.SetAsLastSibling();
            unlockedProperties.SetAsLastSibling();
        }

        container.repositionNow = true;

        // Gives the table a frame to act on repositionNow before the scroll views reset.
        yield return null;
        foreach (UIScrollView sv in GetComponentsInChildren<UIScrollView>())
        {
            sv.ResetPosition();
        }
    }

    public GameObject buyButton;

    /// <summary>
    /// Passing no upsell clears any panel set earlier, so PurchaseTapped then falls back to the
    /// direct purchase.
    /// </summary>
    public void SetBook(ColouringBook.Book book, StoreIAPManager.IAP linkedIAP, GameObject upsellPanel = null)
    {
        upsellPanelToUse = upsellPanel;
        currentBook = book;
        currentIAP = linkedIAP;
        buyButton.GetComponentInChildren<UILabel>().text = StoreIAPManager.Instance.GetItemPrice(linkedIAP);
        pagesPreview.SetActive(true);
        SetupPages();
    }

    private void ClearPages()
    {
        foreach (Transform child in pagesGrid.transform)
        {
            Destroy(child.gameObject);
        }
    }

    bool SetupPages()
    {
        if (currentBook == ColouringBook.Book.None)
        {
            return false;
        }

        ClearPages();

        pagesGrid.Reposition();

        //turn off all logos first
        foreach (var tempLogo in logos)
        {
            tempLogo.SetActive(false);
        }

        Debug.Log("Setting up logos for: " + currentBook);

        // For example, with 5 logos and a book index of 5, this logs an error, and the loop below
        // shows no logo and creates no pages.
        if (logos.Length < (int)currentBook + 1)
        {
            Debug.LogError("You haven't set up a logo for this book.");
        }

        for (int i = 0; i < logos.Length; i++)
        {
            if (i == (int)currentBook)
            {
                logos[i].SetActive(true);
                // Pages come from colouringBook.bookPages, so that reference must be set and have
                // an entry at the book index.
                foreach (string pageName in colouringBook.bookPages[i].GetPageSprites(BuildOptionHolder.GetSKU() != BuildOptionData.SKU.AmazonFTU))
                {
                    Debug.Log("Creating page: " + pageName);
                    GameObject pageInst = NGUITools.AddChild(pagesGrid.gameObject, Resources.Load(pageTemplatePath) as GameObject);
                    pageInst.GetComponent<UISprite>().spriteName = pageName;
                    pageInst.name = pageName;
                }
            }
        }

        StartCoroutine(RepositionGrid());

        pagesGrid.repositionNow = true;

		return true;
    }

    IEnumerator RepositionGrid()
    {
        yield return new WaitForSeconds(0.1f);
        pagesGrid.Reposition();
    }

    public void PurchaseTapped()
    {
        if (upsellPanelToUse != null)
        {
            //if an upsell has been assigned, launch it now
            upsellPanelToUse.SetActive(true);
        }
        else
        {
            PurchaseTappedNoUpsell();
        }
    }

    /// <summary>
    /// Changes which IAP PurchaseTappedNoUpsell sends, without updating the price label.
    /// </summary>
    public void SetCurrentIAP(StoreIAPManager.IAP iap)
    {
        currentIAP = iap;
    }

    public void PurchaseTappedNoUpsell()
    {
        StoreIAPManager.Instance.LockedItemClicked(currentIAP, false);
    }
}
