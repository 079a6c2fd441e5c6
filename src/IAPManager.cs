using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component and scene reloads. Start skips
    /// initialization when a controller already exists.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
    // Gold
    public static string PRODUCT_A_GOLD = "gold_A";
    public static string PRODUCT_B_GOLD = "gold_B";
    public static string PRODUCT_C_GOLD = "gold_C";
    public static string PRODUCT_D_GOLD = "gold_D";
    public static string PRODUCT_E_GOLD = "gold_E";

    public GameObject gameController;
    public GameObject shipSelectCoinPurchaseMenu;
    public GameObject inGameCoinPurchaseMenu;

    // Event Handler Variable
    private static Action<bool> tm;
    // Returning a Singleton Instance Of This Plugin/Script.
    public static IAPManager Instance { get; set; }

    /// <summary>
    /// Instance always points at the most recently awakened IAPManager; an earlier one is not
    /// destroyed here.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        // These lower-case IDs overwrite the field initializers before Start registers products,
        // so the store must define these exact strings. ProcessPurchase compares them ordinally,
        // so case matters.
        PRODUCT_A_GOLD = "gold_a";
        PRODUCT_B_GOLD = "gold_b";
        PRODUCT_C_GOLD = "gold_c";
        PRODUCT_D_GOLD = "gold_d";
        PRODUCT_E_GOLD = "gold_e";
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Initialization is asynchronous. Both store references stay null until OnInitialized runs, so
    /// purchases attempted before then take the not-initialized path.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        // Gold
        builder.AddProduct(PRODUCT_A_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_B_GOLD, ProductType.Consumable);    
        builder.AddProduct(PRODUCT_C_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_D_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_E_GOLD, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Public parameterless wrappers, so each can be bound directly to a UI Button's OnClick in the
    /// inspector.
    /// </summary>
    public void BuyConsumable_A_Gold()
    {
        BuyProductID(PRODUCT_A_GOLD);
    }

    public void BuyConsumable_B_Gold()
    {
        BuyProductID(PRODUCT_B_GOLD);
    }

    public void BuyConsumable_C_Gold()
    {
        BuyProductID(PRODUCT_C_GOLD);
    }

    public void BuyConsumable_D_Gold()
    {
        BuyProductID(PRODUCT_D_GOLD);
    }

    public void BuyConsumable_E_Gold()
    {
        BuyProductID(PRODUCT_E_GOLD);
    }

    /// <summary>
    /// Only the not-initialized path reads gameController and the two menus. It needs a
    /// GameController component on gameController and both menu fields assigned.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // The outcome arrives later in ProcessPurchase or OnPurchaseFailed, not here.
                m_StoreController.InitiatePurchase(product);  // asynchronously
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            // When both menus are active the ship-select one wins; the error log only runs when
            // neither is.
            if (shipSelectCoinPurchaseMenu.activeInHierarchy)
            {
                GameController gc;
                gc = (GameController)gameController.GetComponent(typeof(GameController));
                gc.OpenNoConnectionAvailableShipSelect();
            }
            else if(inGameCoinPurchaseMenu.activeInHierarchy)
            {
                GameController gc;
                gc = (GameController)gameController.GetComponent(typeof(GameController));
                gc.OpenNoConnectionAvailableUI();
            }
            else
            {
                Debug.Log("ERROR!  Neither the ingame purchase menu nor the ship select menu is active.");
            }
    }
}

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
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

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The references stay null after this, so every later purchase or restore reports not
    /// initialized until InitializePurchasing is called again and succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Coins go to whichever menu is active when the store delivers the purchase, not when it was
    /// started; the ship-select menu is checked first. Restored purchases arrive here too. Every
    /// path returns Complete, including an unrecognized ID or no active menu. The store then treats
    /// the purchase as finished and will not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_A_GOLD, StringComparison.Ordinal))
        {
            if (shipSelectCoinPurchaseMenu.activeInHierarchy)
            {
                SelectorManager selectMgr;
                // SelectorManager must sit on the ship-select menu object itself. GetComponent
                // does not search children, and a missing component leaves selectMgr null.
                selectMgr = (SelectorManager) shipSelectCoinPurchaseMenu.GetComponent(typeof(SelectorManager));
                selectMgr.PurchaseConfirmed_A_Coins();
            }
            else if (inGameCoinPurchaseMenu.activeInHierarchy)
            {
                GameController gc;
                gc = (GameController)gameController.GetComponent(typeof(GameController));
                gc.CoinPurchaseConfirmed_A();
            }
            else
            {
                Debug.Log("ERROR!  Neither the ingame purchase menu nor the ship select menu is active.");
            }             
        }

        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_B_GOLD, StringComparison.Ordinal))
        {
            if (shipSelectCoinPurchaseMenu.activeInHierarchy)
            {
                SelectorManager selectMgr;
                selectMgr = (SelectorManager)shipSelectCoinPurchaseMenu.GetComponent(typeof(SelectorManager));
                selectMgr.PurchaseConfirmed_B_Coins();
            }
            else if (inGameCoinPurchaseMenu.activeInHierarchy)
            {
                GameController gc;
                gc = (GameController)gameController.GetComponent(typeof(GameController));
                gc.CoinPurchaseConfirmed_B();
            }
            else
            {
                Debug.Log("ERROR!  Neither the ingame purchase menu nor the ship select menu is active.");
            }
        }

        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_C_GOLD, StringComparison.Ordinal))
        {
            if (shipSelectCoinPurchaseMenu.activeInHierarchy)
            {
                SelectorManager selectMgr;
                selectMgr = (SelectorManager)shipSelectCoinPurchaseMenu.GetComponent(typeof(SelectorManager));
                selectMgr.PurchaseConfirmed_C_Coins();
            }
            else if (inGameCoinPurchaseMenu.activeInHierarchy)
            {
                GameController gc;
                gc = (GameController)gameController.GetComponent(typeof(GameController));
                gc.CoinPurchaseConfirmed_C();
            }
            else
            {
                Debug.Log("ERROR!  Neither the ingame purchase menu nor the ship select menu is active.");
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_D_GOLD, StringComparison.Ordinal))
        {
            if (shipSelectCoinPurchaseMenu.activeInHierarchy)
            {
                SelectorManager selectMgr;
                selectMgr = (SelectorManager)shipSelectCoinPurchaseMenu.GetComponent(typeof(SelectorManager));
                selectMgr.PurchaseConfirmed_D_Coins();
            }
            else if (inGameCoinPurchaseMenu.activeInHierarchy)
            {
                GameController gc;
                gc = (GameController)gameController.GetComponent(typeof(GameController));
                gc.CoinPurchaseConfirmed_D();
            }
            else
            {
                Debug.Log("ERROR!  Neither the ingame purchase menu nor the ship select menu is active.");
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_E_GOLD, StringComparison.Ordinal))
        {
            if (shipSelectCoinPurchaseMenu.activeInHierarchy)
            {
                SelectorManager selectMgr;
                selectMgr = (SelectorManager)shipSelectCoinPurchaseMenu.GetComponent(typeof(SelectorManager));
                selectMgr.PurchaseConfirmed_E_Coins();
            }
            else if (inGameCoinPurchaseMenu.activeInHierarchy)
            {
                GameController gc;
                gc = (GameController)gameController.GetComponent(typeof(GameController));
                gc.CoinPurchaseConfirmed_E();
            }
            else
            {
                Debug.Log("ERROR!  Neither the ingame purchase menu nor the ship select menu is active.");
            }
        }

        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Logs the store-specific ID, which can differ from the definition ID matched in
    /// ProcessPurchase.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
