/*
 * Shows the unlock-all price from UnibillController on each enable, sends the purchase request on
 * button press, and closes by deactivating itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_GetUnlockAll : GUIplansza {

    public Text priceText;

    void OnEnable()
    {
        SetPriceText();
    }

    private void SetPriceText()
    {
        priceText.text = UnibillController.unlockAllPrice;
    }

    public void BuyUnlockAll()
    {
        UnibillController.GetInstance().PurchaseItem("com.ixbedor.auctioneer.unlockall");
    }

    public void HidePopUp()
    {
        gameObject.SetActive(false);
    }
}
