/*
 * Builds the page grid for the chosen colouring book and tracks which page objects are selected.
 * SetBook stores the book and its IAP list, then recomputes the lock state. Enabling subscribes to
 * StoreIAPManager.StoreClosed and fills the grid; disabling unsubscribes and destroys the pages.
 * When the store closes, the lock state and pages are rebuilt, so a purchase shows at once. Each
 * page is an instance of a Resources template named after its sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ColouringBook : MonoBehaviour 
{

    /// <summary>
    /// Values are used as indices into bookPages and logos. None (-1) sends the user back to the
    /// gallery panel instead of building pages.
    /// </summary>
    public enum Book
    {
        None = -1,
        Mickey1,
        Mickey2,
        Doc1,
        Sofia1,
        Frozen1,
        BigHero1,
        Princess,
        InsideOut,
        PalacePets,
        GoodDino,
        Princess3,
        LionGuard,
        FindingDory,
        Miles,
        Elena,
        Princess4,
        Roadster1,
        Gallenia,
        Roadster2,
        Cars,
        Frozen2,
        Happy,
        PuppyDog,

        BOOKCOUNT,
        A_Dream_is_a_Wish_Your_Heart_Makes,
    }

    public GameObject GallerySelectPanel;

    [HideInInspector]
    public List<GameObject> selectedPages = new List<GameObject>();
    /// <summary>
    /// Set in Awake, so the last ColouringBook to wake becomes Instance.
    /// </summary>
    public static ColouringBook Instance;

    public UIGrid pagesGrid;

    public string pageTemplatePath;
    StoreIAPManager.IAP[] validIAPs;

    public GameObject connectionWarning;
    public GameObject downloadWaitOverlay;

    [System.Serializable]
    public class BookPages
    {
        public StoreIAPManager.IAP iap;
        public string[] pageSprites;
        public string[] freePageSprites;
        public string[] GetPageSprites(bool allAvailable)
        {
            if (allAvailable)
                return pageSprites;
            return freePageSprites;
        }
    }

    public BookPages[] bookPages;
    public GameObject[] logos;

    public Book currentBook = Book.Mickey1;

    /// <summary>
    /// Starts locked and is recomputed by UpdateStatus.
    /// </summary>
    private bool isLocked = true;
    public GameObject buyButton;

    public void SetBook(Book book, StoreIAPManager.IAP[] iaps)
    {
        currentBook = book;
        validIAPs = iaps;

        UpdateStatus();
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The book is unlocked if any IAP in validIAPs is purchased. validIAPs must already be set by
    /// SetBook, since foreach over a null array throws.
    /// </summary>
    void UpdateStatus()
    {
        Debug.Log(currentBook);

        isLocked = true;

        foreach (StoreIAPManager.IAP iap in validIAPs)
        {
            if (StoreIAPManager.Instance.isPurchased(iap))
            {
                isLocked = false;

                break;
            }
        }        

        // An empty IAP list is passed through as an empty array, and the book is unlocked.
        if (validIAPs.Length > 0)
        {
            GetComponent<UpdateBasedOnIAP>().validIAPs = validIAPs;
        }
        else
        {
            Debug.Log("There are no iaps for this book, unlocking automatically");
            isLocked = false;
            GetComponent<UpdateBasedOnIAP>().validIAPs = new StoreIAPManager.IAP[0];
        }
    }

    public void AddPageToSelection(GameObject newPage)
    {
        selectedPages.Add(newPage);
    }

    public void RemovePageFromSelection(GameObject oldPage)
    {
        selectedPages.Remove(oldPage);
    }

    void OnEnable()
    {
        StoreIAPManager.Instance.isPlaysetPurchase = false;
        // Subscribing here and unsubscribing in OnDisable keeps one handler per enable.
        StoreIAPManager.StoreClosed += HandleStoreClosed;
        SetupPages();
    }

    void OnDisable()
    {
        StoreIAPManager.StoreClosed -= HandleStoreClosed;
        ClearPages();
    }

    /// <summary>
    /// Destroy takes effect after the current frame's update. The old children therefore stay under
    /// pagesGrid while SetupPages adds the new ones.
    /// </summary>
    private void ClearPages()
    {
        selectedPages.Clear();
        foreach (Transform child in pagesGrid.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void HandleStoreClosed()
    {
        UpdateStatus();
        SetupPages();
    }

    bool SetupPages()
    {
        // With no book chosen, control goes back to GallerySelectPanel and this object turns
        // itself off.
        if (currentBook == Book.None)
        {
            GallerySelectPanel.SetActive(true);
            gameObject.SetActive(false);
            return false;
        }

        ClearPages();

        pagesGrid.Reposition();

        //turn off all logos first
        foreach (var tempLogo in logos)
        {
            tempLogo.SetActive(false);
        }

        Debug.Log("Setup Pages");
        // Only the logo at index (int)currentBook is shown, and only its bookPages entry is used.
        // If logos is shorter than that index, no pages are created.
        for (int i = 0; i < logos.Length; i++)
        {
            if (i == (int)currentBook)
            {
                logos[i].SetActive(true);
                // Every SKU except the one compared against gets the full pageSprites list; that
                // SKU gets only freePageSprites.
                foreach (string pageName in bookPages[i].GetPageSprites(BuildOptionHolder.GetSKU() != BuildOptionData.SKU.AmazonFTU))
                {
                    GameObject pageInst = NGUITools.AddChild(pagesGrid.gameObject, Resources.Load(pageTemplatePath) as GameObject);
                    pageInst.GetComponent<UISprite>().spriteName = pageName;
                    pageInst.name = pageName;

                    // Auto-selection runs only for unlocked books while selectedPages is empty.
                    // The list is empty at the start of each rebuild because ClearPages cleared
                    // it.
                    if (selectedPages.Count == 0 && !isLocked)
                    {
                        pageInst.GetComponent<PageSelection>().AutoSelect();
                    }

                    if (isLocked)
                    {
                        pageInst.GetComponent<PageSelection>().SetLocked();
                    }
                }
            }
        }

        // A second Reposition runs 0.1 s later, after the deferred destroys of old pages, in
        // addition to the repositionNow flag set below.
        StartCoroutine(RepositionGrid());
        
        pagesGrid.repositionNow = true;

		return true;
    }

    IEnumerator RepositionGrid()
    {
        yield return new WaitForSeconds(0.1f);
        pagesGrid.Reposition();
    }

    public void SaveImagesToDevice()
    {
    }
}
