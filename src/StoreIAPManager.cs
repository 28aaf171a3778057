/*
 * Coordinates in-app purchases as a singleton. An IAP value is cast to an int and used as an index
 * into StoreInventory.inventory to get the product name, and buys and restores go to the
 * UnityIAPManager on the same object. A purchase goes age gate, then AgeGateSuccess, then
 * PurchaseItem. ProcessPurchase stores a PlayerPrefs flag, reports payment analytics unless
 * restoring, refreshes buttons and raises StoreClosed. isPurchased checks the premium build, then
 * the stored flag, then the IAP manager. GetPages downloads a book's missing page images to local
 * storage.
 */
using UnityEngine;
using System.Collections;

using System.IO;

public class StoreIAPManager : MonoBehaviour {

	public delegate void StoreClosedHandler();
	/// <summary>
	/// Raised by CloseStore and after every processed purchase. OnStoreClosed skips it when there
	/// are no subscribers.
	/// </summary>
	public static event StoreClosedHandler StoreClosed;

	public static StoreIAPManager Instance;

	public GameObject storePanel;

	public GameObject ageGatePanel;

	private int savingsPercent=0;

	public UILabel savingsLabel;

	/// <summary>
	/// Each value's number is used directly as an index into StoreInventory.inventory, so the order
	/// must match that array.
	/// </summary>
	public enum IAP {
		BigHeroPages, FrozenPages, SofiaPages, DocExamRoom, 
		DocWaitRoom, MickeyKitchen, MickeyGarden, DocPages, MickeyPages, SofiaBedroom, 
		SofiaLab, BuyAllPlaysets, BuyAll6Playsets, PrincessPages, InsideOutPages, 
		PalacePetsPages, Buy8_1, Buy8_2, Buy8_3, Buy8_4, Buy8_5, 
		Buy8_6, Buy8_7, Buy8_8, GoodDinoPages, Buy9_9, Princess3Pages, 
		Buy10_10, LionGuard, Buy11_11, DoryPages, TomorrowlandPages, Buy13_13, 
		ElenaPages, CyteraJuniorBundle, AlrizoBundle, Buy14, Princess4, Roadster1, 
		Buy16, PrincessBundle, AlrizoMiniBundle, CyteraJuniorMiniBundle, CyteraJuniorBundle2, GalleniaPages,
        Roadster2, Cars, Frozen2, Happy, PuppyDog, Buy18, Buy21
	}

    /// <summary>
    /// Indexed by the inventory position that GetIndexOfStoreItemFromID finds, not by the enum.
    /// Empty entries report an empty item name. An index past the end throws, and ProcessPurchase
    /// catches that.
    /// </summary>
    string[] analyticStrings = new string[] {
        "Big Hero Pages",
        "Frozen Pages",
        "Sofia Pages",
        "Doc Checkup Room",
        "Doc Wait Room",
        "Mickey Kitchen",
        "Mickey Garden",
        "Doc Colouring Pages",
        "Mickey Colouring Pages",
        "Sofia Bedroom",
        "Sofia Cedric's Lab",
        "Buy All Playsets",
        "Buy All 6 Playsets",
        "Princess Pages",
        "InsideOut Pages",
        "PalacePets Pages",
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        "GoodDino Pages",
        string.Empty,
        "Princess3 Pages",
        string.Empty,
        "Lion Guard Pages",
        string.Empty,
        "FindingDory Pages",
        "Miles Pages",
        "Buy all 13 Books",
        "Elena Pages",
        "CyteraJunior Bundle",
        "Alrizo Bundle",
        "Buy All 14 Books",
        "Princess 4 Pages",
        "Roadster 1 Pages",
        "Buy All 16 Books",
        "Princess Bundle",
        "Alrizo Mini Bundle",
        "Cytera Junior Mini Bundle",
        "Cytera Junior Bundle 2",
        "Gallenia Pages",
        "Roadster2 Pages",
        "Cars Pages",
        "Frozen2 Pages",
        "Happy Pages",
        "PuppyDog Pages",
        "Buy18 Pages",
    };

	public void CloseStore()
	{
		OnStoreClosed();
	}
	protected virtual void OnStoreClosed()
    {
        if(StoreClosed != null)
        {
            StoreClosed();   
        }
    }

    
    string storeAccessContext = string.Empty;
    public void SetStoreAccessContext(string context)
    {
        storeAccessContext = context;
        // The context is sent as both navigation arguments.
        Analytics.DMOAnalyticsNavigationAction("Go_To_Age_Gate", context, context);
    }

	public bool isPlaysetPurchase=true;

	public GameObject selectPagesScreen;
	public GameObject selectPlaysetsScreen;
	public GameObject galleryScreen;

    public void GoBack() 
    {
        string appBundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
        // Reopens the gallery for this build check. Otherwise it reopens the playsets or pages
        // screen, following isPlaysetPurchase from the last LockedItemClicked.
        if (ColouringManager.IsIxteren())
        {
                galleryScreen.SetActive(true);
        }
        else if (isPlaysetPurchase)
        {
            selectPlaysetsScreen.SetActive(true);
        }
        else
        {
            selectPagesScreen.SetActive(true);
        }
    }

    public GameObject buyPacksPrompt;
    public ARGameplayUI arGameplayUI;

    public void ShowBuyPacksPrompt()
    {
        // The prompt shows only after asset downloads finish and only when it is assigned.
        if (!AssetBundleAmpsLoader.downloadsCompleted)
            return;
        if (buyPacksPrompt != null)
        {
            buyPacksPrompt.SetActive(true);
        }
    }


	void Awake()
	{
		Instance = this;
	}

    // Controls if the full version of the app is installed or not
    public bool premiumApp=false; // Set to false for release mode


	public IAP currentBestValue;

	void Start () {

        // Overwrites the inspector value, so premiumApp reflects the build only from Start on.
        premiumApp = BuildOptionHolder.CheckIfPremium();
	
	}

	public IAP[] individualItems;

	private IAP activeIAP;

	/// <summary>
	/// Only records the item and opens the age gate. The buy happens in AgeGateSuccess, which calls
	/// PurchaseItem with activeIAP.
	/// </summary>
	public void LockedItemClicked(IAP iap, bool playsetPurchase) {
		Debug.Log ("Prompting purchase for " + iap.ToString ());
		activeIAP = iap;

		isPlaysetPurchase = playsetPurchase;

		ageGatePanel.SetActive(true);
	}

	public bool isPurchased(IAP iap)
	{
		// A premium build reports every item as owned.
		if(premiumApp)
		{
			return true;
		}

		Debug.Log("Checking purchase stare for: " + iap);
		string iapStr = GetComponent<StoreInventory>().inventory[(int)iap].name;
		// The key is the product name plus "Purchased", as written by ProcessPurchase. It matches
		// only when the inventory name equals the store product id.
		if (PlayerPrefs.GetInt(iapStr+"Purchased") == 1)
            return true;


        var iapManager = GetComponent<UnityIAPManager>();

        // Before the IAP manager is initialized, an item with no stored flag reads as not
        // purchased.
        if (iapManager.IsInitialized())
        {
    
            return iapManager.GetIsPurchased(iapStr);
        }

        return false;

	}

	public string GetItemPrice(IAP iap)
	{
        string iapStr = GetComponent<StoreInventory>().inventory[(int)iap].name;
        string price = GetComponent<UnityIAPManager>().GetProductPrice(iapStr);
        return price;
	}


	/// <summary>
	/// Cleared by PurchaseItem and set by RestorePurchases. ProcessPurchase skips payment analytics
	/// while it is true, and it stays true until the next PurchaseItem.
	/// </summary>
	private bool isRestore = false;

	public void PurchaseItem()
	{
		isRestore = false;
		Debug.Log("Purchase " + activeIAP.ToString());

		string iapStr = GetComponent<StoreInventory>().inventory[(int)activeIAP].name;

        GetComponent<UnityIAPManager>().BuyProduct(iapStr);
	}

	public void SetActiveIAP(IAP newIAP)
	{
		activeIAP = newIAP;
	}

	public void RestorePurchases(bool onStartup = false) {
        // The network check is skipped when called on startup.
        if (ShowWebsiteOnClick.isNetworkAvailable() || onStartup)
        {
            isRestore = true;
            GetComponent<UnityIAPManager>().RestorePurchases();
        }
	}

    /// <summary>
    /// Like LockedItemClicked, but leaves isPlaysetPurchase as it was.
    /// </summary>
    public void InitiatatePurchase(IAP iap)
    {
		Debug.Log ("Initiate purchase for " + iap.ToString());
		
		ageGatePanel.SetActive(true);
		
		activeIAP = iap;
	}
	
	public void AgeGateSuccess()
	{
		ageGatePanel.SetActive(false);

		PurchaseItem();
	}

	void CalculatePercentSavings()
	{

	}

	public void RefreshIAPButtons()
	{
		// Only active objects are found. Buttons are flagged with needsRefresh, while
		// UpdateBasedOnIAP objects refresh immediately.
		BuyIAPButton[] allPurchaseableButtons = NGUITools.FindActive<BuyIAPButton>();
		
		foreach(BuyIAPButton buyButton in allPurchaseableButtons)
		{
			buyButton.needsRefresh = true;
		}

		UpdateBasedOnIAP[] theIAPObjects = NGUITools.FindActive<UpdateBasedOnIAP>();
		foreach (var item in theIAPObjects)
		{
			item.Refresh();
		}
	}

	private void onTransactionsRestored(bool success) {
        Debug.Log("Transactions restored.");
        RefreshIAPButtons();
	}

    public bool resetPurchasesForTesting = true;
    private void onPurchased() {

        RefreshIAPButtons();

        if (activeIAP.ToString().Contains("Pages"))
        {
		}
	}
    /// <summary>
    /// Unknown ids return 0, the same as the first item, so analytics would name them after the
    /// first entry.
    /// </summary>
    public int GetIndexOfStoreItemFromID(string id)
    {
        StoreInventory store = GetComponent<StoreInventory>();

        for (int i = 0; i < store.inventory.Length; i++)
        {
            if(store.inventory[i].name == id)
            {
                return i;
            }
        }

        return 0;
    }

    public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
        Debug.Log("Processing purchase");

        // Decide if purchase is good or bad. This should be optional but IAP screams if you dont provide one for consumable purchases
        if (args.purchasedProduct.hasReceipt)
        {
            // The flag is written before analytics, so a failure in analytics lookup still leaves
            // the item recorded as owned.
            PlayerPrefs.SetInt(args.purchasedProduct.definition.id + "Purchased", 1);


            // Formats with two decimals: a price of 2.5 becomes "2.50".
            string priceString = (args.purchasedProduct.metadata.localizedPrice.ToString("0.00"));
            string currencyCode = args.purchasedProduct.metadata.isoCurrencyCode;

            string language = Application.systemLanguage.ToString();
            string productId = args.purchasedProduct.definition.id;
            string name = productId;


            // Any exception from the name lookup is logged instead of propagating, so processing
            // still completes.
            try
            {
                string str = analyticStrings[GetIndexOfStoreItemFromID(productId)];

                if (!isRestore)
                {
                    Analytics.DMOAnalyticsPaymentAction(
                    currencyCode,		//	Currency code.
                language,	//	Buyer's language.
                priceString,		//	Price string.
                name,			//	Item ID.
                str,			//	Item name.
                "durable",			//	Type is consumable, subscription, or durable.
                "store"	//	Item provider.
                );
                }
            }
            catch (System.Exception)
            {
                Debug.Log("Failed to get analytics string for purchased item");
            }





            Debug.Log("price = " + priceString + " and currency " + currencyCode + " " + language);
        }


        // These run with or without a receipt.
        RefreshIAPButtons();

        OnStoreClosed();

        // Always reports Complete, so Unity IAP treats every purchase passed here as finished.
        return UnityEngine.Purchasing.PurchaseProcessingResult.Complete;
    }

    IEnumerator GetPages(IAP iap)
    {
        // Makes sure the png folder exists before any page is written.
        if (!Directory.Exists(Application.persistentDataPath + "/png"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/png");
        }

		foreach( ColouringBook.BookPages p in selectPagesScreen.GetComponent<ColouringBook>().bookPages)
        {
            if (p.iap == iap)
            {
                foreach (string pageName in p.pageSprites)
                {
                    // Pages already on disk are skipped, so a second run only fetches what is
                    // still missing.
                    if (!File.Exists(Application.persistentDataPath + "/png/" + pageName + ".png"))
                    {
                        Debug.Log("Page not found on disk, downloading from web");
                        // Try to download the image
                        WWW getTextureRequest = new WWW(urlToPngs + pageName + ".png");
                        // Downloads run one at a time, each waiting for the request to finish.
                        // Failed downloads are skipped.
                        yield return getTextureRequest;
                        if (!string.IsNullOrEmpty(getTextureRequest.error))
                            continue;
                        // The downloaded texture is re-encoded to PNG before saving.
                        byte[] png = getTextureRequest.texture.EncodeToPNG();

                        // Save it to disk
                        File.WriteAllBytes(Application.persistentDataPath + "/png/" + pageName + ".png", png);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Page names are appended directly, so the URL must end with its own separator.
    /// </summary>
    public string urlToPngs = string.Empty;
	private void onCancelled() {
	}

	private void onFailed() {
    }

	
}
