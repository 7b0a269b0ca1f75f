/*
 * Drives the buy-cash screen. Each OfferN method asks the persistent InAppHandler for the matching
 * cash pack, and the handler's static events report back so the screen refreshes the balance or
 * hides ads. Start finds the handler by object name and calls initialize, which does nothing if
 * billing is already set up.
 */
using UnityEngine;
 
public class InAppScreenHandler : MonoBehaviour {
 
	
    // Use this for initialization

    [SerializeField] GameObject MainContainer = null;
    InAppHandler inapp;
    public TextMesh currentCurrency;
    public TextMesh containerCurrency;
	void Start () 
    {   inapp = GameObject.Find("InAppHandler").GetComponent<InAppHandler>();
        Constant.Current_Scene = Constant.Scenes.BuyCoin;
        InAppHandler.initialize();
        reloadCash();
	}
    
    /// <summary>
    /// Subscribed only while the screen is active, so the balance labels refresh only for purchases
    /// completed while it is shown.
    /// </summary>
    void OnEnable()
    {
        InAppHandler.AdStatusRecieved += AdStatus;
        InAppHandler.CashPurchased += updateCash;
    }
    
    void OnDisable()
    {
        InAppHandler.AdStatusRecieved -= AdStatus;
        InAppHandler.CashPurchased -= updateCash;
    }
    
    void updateCash(int c)
    {
        print("cash bought"+c);
        reloadCash();
    }
    
    void reloadCash()
    {
        // Both labels show the stored total from PreferenceManager, not the amount passed to
        // updateCash.
        TextMesh[] cashScreens = {currentCurrency,containerCurrency};
        
        foreach(TextMesh cash in cashScreens)
        {
                cash.text = PreferenceManager.GetCash().ToString();
        }
    }
    
    void AdStatus(bool status)
    {
        print("Ad Status = "+status);
        if (status)
        {
            AdManager.AdsRemoved = true;
            AdManager.hideAdmob();
        }
    }

    void Offer1Selected()
    {
        inapp.Purchase_Cash1();
    }

    void Offer2Selected()
    {
        inapp.Purchase_Cash2();
    }

    void Offer3Selected()
    {
        inapp.Purchase_Cash3();
    }

    void Offer4Selected()
    {

        inapp.Purchase_Cash4();
    }

    void Offer5Selected()
    {
        inapp.Purchase_Cash5();
    }

    void Offer6Selected()
    {
        inapp.Purchase_Cash6();
    }

    void resetAds()
    {
        return;
    }
    
    /// <summary>
    /// Hides this screen, shows the banner again and returns to MainContainer when one is assigned.
    /// </summary>
    public void BackButtonPressed() 
    {
        Constant.Current_Scene = Constant.Scenes.Store;
        
        if(gameObject != null)
        gameObject.SetActive(false);
        AdManager.showAdmob();
        if(MainContainer != null)
        MainContainer.SetActive(true);
        
        
    }
}
