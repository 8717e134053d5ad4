/*
 * Popup offering the golden purchase. It refreshes the price label from UnibillController on each
 * showing and starts or closes the purchase on button presses.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUI_GetGolden : GUIplansza {

	public Text priceText;

	void OnEnable()
	{
		SetPriceText ();
	}

	void SetPriceText()
	{
		// Re-read on every enable, so a price that arrives later shows the next time the popup
		// opens.
		priceText.text = UnibillController.unlockGoldenPrice;
	}

	public void BuyGoldenAuctioneer()
	{
		Debug.Log ("BuyGoldenAuctioneer Pop Up");
		UnibillController.GetInstance ().PurchaseItem ("com.ixbedor.auctioneer.golden");
	}

	public void HidePopUp()
	{
		gameObject.SetActive (false);
	}

}
