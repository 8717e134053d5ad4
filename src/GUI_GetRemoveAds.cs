/*
 * Fills the remove-ads popup from the AdsRemoved pref on each enable. With ads already removed it
 * shows the unlocked info, an empty price and a BACK button that only closes the popup. Otherwise
 * it shows the UnibillController price and a button that starts the purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_GetRemoveAds : GUIplansza {

    public static GUI_GetRemoveAds instance;

    public Text priceText;
    public Text buttonText;

    public GameObject infoLocked;
    public GameObject infoUnlocked;

    void Awake()
    {
        // Static reference; the last instance to wake is the one kept.
        instance = this;
    }

    void OnEnable()
    {
        SetPriceText();
        SetButtonText();
        SetInfo();
    }

    private void SetInfo()
    {
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved"))
        {
            infoLocked.SetActive(false);
            infoUnlocked.SetActive(true);
        } else
        {
            infoLocked.SetActive(true);
            infoUnlocked.SetActive(false);
        }
    }

    private void SetPriceText()
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved"))
        {
            priceText.text = string.Empty;
        } else
        {
            priceText.text = UnibillController.removeAdsPrice;
        }
        
    }

    private void SetButtonText()
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved"))
        {
            buttonText.text = "BACK";
        }
        else
        {
            buttonText.text = "YES, PLEASE!";
        }

    }

    public void BuyRemoveAds()
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved"))
        {
            HidePopUp();
        }else
        {
            // Starts the store purchase; this popup does not refresh itself until it is enabled
            // again.
            UnibillController.GetInstance().PurchaseItem("com.ixbedor.auctioneer.removeads");
        }
    }

    public void HidePopUp()
    {
        gameObject.SetActive(false);
    }


}
