using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Level shop panel. On each showing it marks every level button as unlocked-but-unselected or
/// locked, and frames and scrolls to the current level. Selecting and buying update selectedLevel,
/// which GoToSelectedLevel then applies to Auctioneer.
/// </summary>
public class GUI_Shop : GUIplansza {

	/// <summary>
	/// Set in Awake, so it is valid only after this panel's Awake has run.
	/// </summary>
	public static GUI_Shop instance;

	public Text cashText;

	public Image frame;

	public List<ShopLevelButton> levelButtons;

	public Level selectedLevel;

	public ShopLevelButton goldenShopLevelButton;

	public ScrollRect scroll;

	public RuntimeAnimatorController animatorControllerRegular;
	public RuntimeAnimatorController animatorControllerGolden;
	public Sprite buttonNormal;
	public GameObject galleryButton;

	void Awake ()
	{		
		instance = this;
		gameObject.SetActive (false);
	}

	void OnEnable()
	{
		// The selection resets to the level currently being played whenever the shop opens.
		selectedLevel = Auctioneer.instance.currentLevel;

		foreach (ShopLevelButton slb in levelButtons) {
			if (slb.level.unlocked) {
				slb.SetInactive ();
			} else {
				slb.SetLocked ();
			}

			if (slb.level == selectedLevel) {
				// The frame is reparented to the selected button and centred on it, so it follows
				// that button as the list scrolls.
				frame.transform.SetParent (slb.transform);
				frame.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;

				scroll.GetComponent<ScrollRectEnsureVisible>().CenterOnItem(slb.GetComponent<RectTransform>());
			}
		}

		string totalCoinsText = Auctioneer.instance.TotalCoinsText ();
		// When TotalCoinsText equals the plain coin count, only the coins are shown. Any other
		// text from it is presented as the next unlock.
		if (totalCoinsText == Auctioneer.instance.coins.ToString ()) {
			cashText.text = "COINS: " + Auctioneer.instance.coins;
		} else {
			cashText.text = "NEXT UNLOCK: " + totalCoinsText;
		}
	
		HandleBlinkingButton ();
	}

	void HandleBlinkingButton()
	{
		// The gallery button blinks while NormalGamesInARow is zero or less.
		if (ObscuredPrefs.GetInt ("NormalGamesInARow") <= 0) {
			galleryButton.GetComponent <Animator>().runtimeAnimatorController = animatorControllerGolden;
		} else {
			galleryButton.GetComponent <Animator>().runtimeAnimatorController = animatorControllerRegular;
			galleryButton.GetComponent <Image>().sprite = buttonNormal;
		}
	}

	public ShopLevelButton GetLevelButton(Level level)
	{
		// Returns the first button whose level matches, or null when none does.
		foreach (ShopLevelButton slb in levelButtons) {
			if (slb.level == level) {
				return slb;
			}
		}

		return null;
	}


	public void GoToSelectedLevel()
	{		
		// The gallery flag is cleared before the level changes, so the next round is a normal one.
		Auctioneer.instance.isGalleryGame = false;
		Auctioneer.instance.currentLevel = selectedLevel;
		Auctioneer.instance.GoToMainMenu ();
	}

	public void BuyGoldenAuctioneer()
	{
		Debug.Log ("BuyGoldenAuctioneer");
		UnibillController.GetInstance ().PurchaseItem ("com.ixbedor.auctioneer.golden");
	}

	public void OnGoldenAuctioneerPaymentCompleted()
	{
		Debug.Log ("OnGoldenAuctioneerPaymentCompleted");
		// Closes the purchase popup, then moves the frame and the selection to the golden level
		// without starting it.
		GUIs.instance.SetActiveGUI ("Get Golden Auctioneer", false, GUIs.Transition.Cut, 0f);

		Auctioneer.instance.isGoldenAuctioneerUnlocked = true;
		frame.transform.SetParent (goldenShopLevelButton.transform);
		frame.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		selectedLevel = goldenShopLevelButton.level;
	}

	public void GoToGallery()
	{				
		GUIs.instance.SetActiveGUI ("Gallery", true, GUIs.Transition.Cut, 0f);

		// The welcome popup opens on top of the gallery only on the first visit, and the stored
		// flag prevents it from appearing again.
		if (!ObscuredPrefs.GetBool ("GalleryFirstVisit")) {
			GUIs.instance.SetActiveGUI ("Gallery Popup Welcome", true, GUIs.Transition.Cut, 0f);
			ObscuredPrefs.SetBool ("GalleryFirstVisit", true);
		}
	}

	public Level GetSelectedLevel()
	{
		return selectedLevel;
	}

}
