using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class UnityIAPManager : MonoBehaviour, IStoreListener
{
    // Unity IAP objects 
    private static IStoreController m_StoreController; //Unity's standard store controller interface that exposes Store-specific purchasing methods.
    private static IExtensionProvider m_StoreExtensionProvider; //platform specific store extensions

	private static Action<bool> acr;
	
    // Product identifiers for all products that can be purchased. Must match the product IDs registered in the Developer Dashboard.
    // Note: Unity IAP currently only supports one identifier per product.
	private static string kProductIDConsumable =	 "consumable";
    private static string kProductIDNonConsumable =  "nonconsumable";
    private static string kProductIDSubscription =  "subscription";
	
    // Apple App Store-specific product identifiers.
    private static string kProductNameAppleConsumable =  "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameAppleNonConsumable =   "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameAppleSubscription =    "com.unity3d.test.services.purchasing.subscription";

    // Google Play Store-specific product identifiers.
    private static string kProductNameGooglePlayConsumable =  "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameGooglePlayNonConsumable =   "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameGooglePlaySubscription =    "com.unity3d.test.services.purchasing.subscription";
	
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }
	
    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized()) {
            // ... we are done here.
            return;
        }
		
        // Create a builder, first passing in a suite of Unity provided stores. 
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (StoreInventory.IAPInventoryItem iai in GetComponent<StoreInventory>().inventory )
		{	builder.AddProduct(iai.name, ProductType.NonConsumable, new IDs {
				{iai.googleplayName, GooglePlay.Name },
				{iai.iosName, AppleAppStore.Name }
			});
		}

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
	
	
    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
	
	public void BuyProduct(string productID)
	{	BuyProductID(productID);
	}
	public void BuySubscription()
	{	BuyProductID(kProductIDSubscription);
	}
	
	public string GetProductPrice(string productID)
	{	try
		{
		#if UNITY_ANDROID 
			return m_StoreController.products.WithID(productID).metadata.localizedPriceString;
		#else
			return m_StoreController.products.WithID(productID).metadata.localizedPriceString;
		#endif
		}
		catch (Exception)
		{
			print ("Failed to get product price for: ");
			print(productID);
			return string.Empty;
		}
	}
	public bool GetIsPurchased(string productID)
	{	return m_StoreController.products.WithID(productID).hasReceipt;
	}
	
	private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try {
            if (IsInitialized()) {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);
				
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase) {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retry initialization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e) {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }
	
    // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
		
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");
			Analytics.DMOAnalyticsGameAction("StoreScreen", "restore_purchases", "", "");
			
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			apple.RestoreTransactions(result => {	
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
			
        }
        // Otherwise ...
        else {
            // ... we are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");
		
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		
		StoreIAPManager.Instance.RefreshIAPButtons();
		StoreIAPManager.Instance.ProcessPurchase(args);
		
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing this reason with the user.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
