/*
 * Opens with the OK button hidden and the player's total coins shown, then turns the button back
 * on through a zero-delay Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopNewUnlockedLevel : GUIplansza {

	public GameObject buttonOK;
	public Image levelFace;
	public Text priceText;

	private void OnEnable ()
	{
		buttonOK.SetActive (false);
		priceText.text = "" + Auctioneer.instance.TotalCoinsText();

		// The button is enabled by a scheduled call rather than directly inside OnEnable.
		Invoke ("ButtonOKSetActive",0f);
	}

	public void ButtonOKSetActive()
	{
		buttonOK.SetActive (true);
	}

}
