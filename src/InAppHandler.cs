/*
 * Bridges the game to Google Play in-app billing through the GoogleIAB plugin. It starts billing
 * once, routes the plugin's store events to its own handlers, and turns owned or newly bought
 * products into game effects. Once billing reports support, it queries the inventory for every
 * known SKU. The inventory result and each successful purchase then pass through the same product
 * checks: cash packs and bullet refills are consumed and applied, while ad removal is only
 * flagged. Effects reach other scripts through static events such as CashPurchased and
 * AirstrikePurchased, and the object persists across scenes so its subscriptions stay in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
 
 
public class InAppHandler : MonoBehaviour
{
    /// <summary>
    /// Product IDs sent to the store; the same strings are compared against productId in the
    /// purchase and inventory handlers, so each must equal the ID the store returns.
    /// </summary>
    public const string InAppID_AdRemoval = "cos.noads";
    public const string InAppID_Airstike = "costd.airstrike";
    public const string InAppID_RefillBullets = "costd.bulletrefill";
    public const string InAppID_Cash1 = "cos.50cash";
    public const string InAppID_Cash2 = "cos.250cash";
    public const string InAppID_Cash3 = "cos.500cash";
    public const string InAppID_Cash4 = "cos.1000cash";
    public const string InAppID_Cash5 = "cos.2500cash";
    public const string InAppID_Cash6 = "cos.5000cash";
 
    /// <summary>
    /// Cash credited per pack; each CashN pairs with InAppID_CashN in both handlers, e.g. a
    /// purchase of InAppID_Cash3 adds 500 through PreferenceManager.addCash and raises
    /// CashPurchased(500).
    /// </summary>
    private const int Cash1 = 50;
    private const int Cash2 = 250;
    private const int Cash3 = 500;
    private const int Cash4 = 1000;
    private const int Cash5 = 2500;
    private const int Cash6 = 5000;
 
    /// <summary>
    /// Set only when ad removal appears in an inventory result or a purchase; nothing in this class
    /// resets it, and being static it outlives scene loads.
    /// </summary>
    public static bool areAdsDisabled = false;
    /// <summary>
    /// Static events, so subscribers attach without a reference to this instance; they are invoked
    /// directly, so each needs at least one subscriber by the time its product is handled.
    /// </summary>
    public static event Action<int> CashPurchased = null;
    
    public static event Action ContinuePurchased = null;
    public static event Action<bool> AdStatusRecieved = null;
    public static event Action AirstrikePurchased = null;
    /// <summary>
    /// Looks up the HUD on every access instead of caching it, so it follows whichever scene is
    /// loaded; it yields null when no HUDScript exists.
    /// </summary>
    private HUDScript mHud { get { return FindObjectOfType<HUDScript>(); } }
 
    public void Start()
    {
        // Logs every InAppHandler present, which shows when more than one copy is in the scene.
        InAppHandler[] sceneInAppHandlers = FindObjectsOfType<InAppHandler>();
        foreach (InAppHandler handler in sceneInAppHandlers)
            print("Calling of InAppHandler : " + handler.gameObject.name);
 
        // Keeps this object, and with it the billing subscriptions made in OnEnable, alive across
        // scene loads.
        DontDestroyOnLoad(this);
        initialize();
    }
 
    /// <summary>
    /// Shared by every caller, including InAppScreenHandler.Start, so GoogleIAB.init runs only once
    /// while the app runs.
    /// </summary>
    static bool initialized = false;
    public static void initialize()
    {
        if(!initialized)
        {
            string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
 
            // pass the key into init
            GoogleIAB.init( publicKey );
            Debug.Log("after init");
            initialized = true;
        }else{
            Debug.Log("InApp Already initialized.");
        }
    }
        
    
    /// <summary>
    /// Pairing these subscriptions with the removals in OnDisable stops the plugin's static events
    /// from calling a disabled or destroyed handler.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent+=purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
 
    void AdStatus(bool status)
    {
        print("Ad Status = "+status);
    }
    
    
    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent-=purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        
    }
    
    
    /// <summary>
    /// First step after init: when the plugin reports billing support, asks for the inventory of
    /// all nine SKUs; the answer arrives in queryInventorySucceededEvent.
    /// </summary>
    void billingSupportedEvent()
    {
        Debug.Log( "billingSupportedEvent" );
        string[] skus = new string[] { InAppID_AdRemoval,
                                        InAppID_Cash1,
                                        InAppID_Cash2,
                                        InAppID_Cash3,
                                        InAppID_Cash4,
                                        InAppID_Cash5,
                                        InAppID_Cash6,
                                        InAppID_Airstike,
                                        InAppID_RefillBullets};
        GoogleIAB.queryInventory(skus );
    
    }
    
    /// <summary>
    /// Public entry for the same inventory query; any products still owned are re-applied by
    /// queryInventorySucceededEvent.
    /// </summary>
    public void restorePurchase()
    {
        string[] skus = new string[] { InAppID_AdRemoval,
                                        InAppID_Cash1,
                                        InAppID_Cash2,
                                        InAppID_Cash3,
                                        InAppID_Cash4,
                                        InAppID_Cash5,
                                        InAppID_Cash6,
                                        InAppID_Airstike,
                                        InAppID_RefillBullets
            };
        GoogleIAB.queryInventory(skus );
 
    }
 
    void billingNotSupportedEvent( string error )
    {
        Debug.Log( "billingNotSupportedEvent: " + error );
    }
 
 
    /// <summary>
    /// Applies every purchase the store still lists as owned. Consumables listed here have not been
    /// consumed yet, so each is consumed and applied now; ad removal is not consumed and is
    /// re-flagged on every query. An owned airstrike has no branch here and is handled only in
    /// purchaseSucceededEvent.
    /// </summary>
    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);
 
        // Each purchase is matched by exact ID in separate if blocks; since the IDs differ, at
        // most one block runs per purchase.
        for (int i = 0; i < purchases.Count; i++)
        {
            GooglePurchase p = purchases[i];
 
            if (p.productId.Equals(InAppID_Cash1))
            {
                // Consumption is only requested here; the cash is credited straight away without
                // waiting for consumePurchaseSucceededEvent.
                GoogleIAB.consumeProduct(InAppID_Cash1);
                PreferenceManager.addCash(Cash1);
                CashPurchased(Cash1);
            }
            
            if (p.productId.Equals(InAppID_Cash2))
            {
                GoogleIAB.consumeProduct(InAppID_Cash2);
                PreferenceManager.addCash(Cash2);
                CashPurchased(Cash2);
            }
            
            if (p.productId.Equals(InAppID_Cash3))
            {
                GoogleIAB.consumeProduct(InAppID_Cash3);
                PreferenceManager.addCash(Cash3);
                CashPurchased(Cash3);
            }
            
            if (p.productId.Equals(InAppID_Cash4))
            {
                GoogleIAB.consumeProduct(InAppID_Cash4);
                PreferenceManager.addCash(Cash4);
                CashPurchased(Cash4);
            }
            
            if (p.productId.Equals(InAppID_Cash5))
            {
                GoogleIAB.consumeProduct(InAppID_Cash5);
                PreferenceManager.addCash(Cash5);
                CashPurchased(Cash5);
            }
            
            if (p.productId.Equals(InAppID_Cash6))
            {
                GoogleIAB.consumeProduct(InAppID_Cash6);
                PreferenceManager.addCash(Cash6);
                CashPurchased(Cash6);
            }
            
            if (p.productId.Equals(InAppID_AdRemoval))
            {
                // Subscribers such as InAppScreenHandler.AdStatus hide the banner, and the static
                // flag keeps the state for code that reads it later.
                AdStatusRecieved(true);
                areAdsDisabled = true;
            }
            
            if (p.productId.Equals(InAppID_RefillBullets))
            {
                GoogleIAB.consumeProduct(InAppID_RefillBullets);
                // mHud is looked up at this moment, so a HUDScript must be present in the current
                // scene.
                mHud.refillBullets();
            }
        }
    }
 
    /// <summary>
    /// Only logs; granting happens in purchaseSucceededEvent.
    /// </summary>
    void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {
        Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
        
    }
 
    /// <summary>
    /// Handles a fresh purchase with the same product checks as the inventory handler, plus the
    /// airstrike, which unlocks an achievement and raises AirstrikePurchased but is not consumed
    /// here.
    /// </summary>
    void purchaseSucceededEvent( GooglePurchase purchase )
    {
        if (purchase.productId.Equals(InAppID_Airstike))
        {
            AchievementController.UnlockAchievement("YOUR_ACHIEVEMENT_ID");
            AirstrikePurchased();
        }

        if (purchase.productId.Equals(InAppID_Cash1))
        {
            GoogleIAB.consumeProduct(InAppID_Cash1);
            PreferenceManager.addCash(Cash1);
            CashPurchased(Cash1);
        }
        
        if (purchase.productId.Equals(InAppID_Cash2))
        {
            GoogleIAB.consumeProduct(InAppID_Cash2);
            PreferenceManager.addCash(Cash2);
            CashPurchased(Cash2);
        }
        
        if (purchase.productId.Equals(InAppID_Cash3))
        {
            GoogleIAB.consumeProduct(InAppID_Cash3);
            PreferenceManager.addCash(Cash3);
            CashPurchased(Cash3);
        }
        
        if (purchase.productId.Equals(InAppID_Cash4))
        {
            GoogleIAB.consumeProduct(InAppID_Cash4);
            PreferenceManager.addCash(Cash4);
            CashPurchased(Cash4);
        }
        
        if (purchase.productId.Equals(InAppID_Cash5))
        {
            GoogleIAB.consumeProduct(InAppID_Cash5);
            PreferenceManager.addCash(Cash5);
            CashPurchased(Cash5);
        }
        
        if (purchase.productId.Equals(InAppID_Cash6))
        {
            GoogleIAB.consumeProduct(InAppID_Cash6);
            PreferenceManager.addCash(Cash6);
            CashPurchased(Cash6);
        }
        
        if (purchase.productId.Equals(InAppID_AdRemoval))
        {
            AdStatusRecieved(true);
            areAdsDisabled = true;
        }
        
        if (purchase.productId.Equals(InAppID_RefillBullets))
        {
            GoogleIAB.consumeProduct(InAppID_RefillBullets);
            mHud.refillBullets();
        }
    }
 
    void purchaseFailedEvent( string error )
    {
        Debug.Log( "purchaseFailedEvent: " + error );
 
        // When the store rejects a purchase because the item is already owned, re-queries ad
        // removal only, so an owned ad-free state is applied through queryInventorySucceededEvent.
        if( error.Contains( "Item Already Owned" ) )
        {
            Debug.Log( "Item Already Owned, now querying" );
 
            GoogleIAB.queryInventory( new string[] { InAppID_AdRemoval} );
        }
 
    }
 
    void consumePurchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
    }
 
    void consumePurchaseFailedEvent( string error )
    {
        Debug.Log( "consumePurchaseFailedEvent: " + error );
    }
    
    /*--------------------------- * In-App Handler Calls * -----------------------------*/
    
    public void OpenStore()
    {
        // Needs an active object named tk2dCamera; SendMessage reaches its moveToStoreScreen
        // method by name.
        GameObject camera = GameObject.Find("tk2dCamera");
        camera.SendMessage("moveToStoreScreen");
    }
    
    public void Purchase_AdRemoval()
    {
        purchasItem(InAppID_AdRemoval);
    }
    
    /// <summary>
    /// Static so PauseScript can call it without an instance; the outcome comes back through
    /// purchaseSucceededEvent.
    /// </summary>
    public static void Purchase_Airstrike()
    {
        GoogleIAB.purchaseProduct(InAppID_Airstike);
    }

    /// <summary>
    /// Calls the plugin directly rather than going through purchasItem; both paths issue the same
    /// purchaseProduct request.
    /// </summary>
    public void Purchase_RestoreBullets()
    {
        GoogleIAB.purchaseProduct(InAppID_RefillBullets);
    }
    
    public void Purchase_Cash1()
    {
        purchasItem(InAppID_Cash1);
    }
    
    public void Purchase_Cash2()
    {
        purchasItem(InAppID_Cash2);
    }
    
    public void Purchase_Cash3()
    {
        purchasItem(InAppID_Cash3);
    }
    
    public void Purchase_Cash4()
    {
        purchasItem(InAppID_Cash4);
    }
    
    public void Purchase_Cash5()
    {
        purchasItem(InAppID_Cash5);
    }
    
    public void Purchase_Cash6()
    {
        purchasItem(InAppID_Cash6);
    }
    
    /// <summary>
    /// Purchase requests are asynchronous: the outcome arrives later in purchaseSucceededEvent or
    /// purchaseFailedEvent.
    /// </summary>
    public void purchasItem(string itemID)
    {
        GoogleIAB.purchaseProduct(itemID);
    }
    
    public void cosumeAdTest()
    {
        // Consumes the Android reserved test product so a test purchase can be repeated.
        GoogleIAB.consumeProduct("android.test.purchased");
    }
 
}
