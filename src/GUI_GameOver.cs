/*
 * Runs the end-of-round screen. Each time the panel is enabled it resets its widgets and lays out
 * the corner and reward buttons for the round type. It then starts the Summary coroutine, which
 * reveals earned coin slots, credits coins and re-enables input. Almost all state is read from and
 * written to the Auctioneer singleton, with coins and unlock flags persisted through
 * ObscuredPrefs. Gallery rounds skip coin rewards and instead unlock the selected gallery item
 * when the bid reaches GUI_Gallery's threshold. Each reward button (like, video, gift) credits
 * coins through AddCoins and swaps itself for a "+N" badge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public class GUI_GameOver : MonoBehaviour
{
	public Text scoreValue;
	public Text bestSellValue;
	public Text bestSellText;

	public List<GameObject> coinSlots;
	/// <summary>
	/// Scale of the first slot, captured in Awake. ClearCoinSlots applies it to every slot, so all
	/// slots are assumed to share that starting scale.
	/// </summary>
	Vector3 _coinSlotStartingScale;
	public Sprite coinSlotEmpty;
	public Sprite coinSlotCoin;
	public ParticleSystem coinFX;

	/// <summary>
	/// Handle of the running Summary coroutine. Summary sets it back to null near its end, so a
	/// non-null value means the summary is still playing.
	/// </summary>
	public Task summaryTask;

	/// <summary>
	/// Rebuilt in Awake from this object via AddChilds. SetButtons hides every entry, and Summary
	/// toggles their interactable flag.
	/// </summary>
	public List<Button> buttons;

	public Text cashText;

	public GameObject backgroundGolden;
	public GameObject doubleCoinsBadge;

	public GameObject popupNewUnlock;
	public Level newUnlockedLevel;

	public Sprite spriteBeige;
	public Sprite spriteBeigeLight;

	public RuntimeAnimatorController animatorControllerRegular;
	public RuntimeAnimatorController animatorControllerGolden;

	public GameObject bubble;
	public Text bubbleText;

	// buttons
	[Header("Srodkowy szeroki button")]
	public Button buttonVideoForCoins;
	public Button buttonGift;
	public Button buttonLikeForCoins;
	public Button buttonPlusCoins;
	public Button buttonNewLevel;
	public Image levelFace;
	public Text buttonPlusCoinsText;

	[Header("Gallery play")]
	public GameObject buttonPlayNormal;
	public GameObject buttonPlayGallery;

	[Header("Pozostale buttony")]
	public Button buttonLeaderboards;
	public Button buttonNoAds;
	public Button buttonTrophy;
	public Button buttonShareIOS;
	public Button buttonGoToMenu;

	// placeholdery do przestawiania buttonow
	[Header("Placeholery buttonow")]
	public RectTransform lewyDolny;
	public RectTransform lewyGorny;
	public RectTransform prawyDolny;
	public RectTransform prawyGorny;

	[Header("Gallery Update")]
	public GameObject normalInfo;
	public GameObject galleryInfoLocked;
	public GameObject galleryInfoUnlocked;
	public RectTransform frameToStretch;
	public Text galleryLockedInfoText;

	void Awake ()
	{
		buttons = new List<Button> ();
		ExtensionsGeneric<Button>.AddChilds (buttons, gameObject, false);

		// Requires coinSlots to have at least one entry.
		_coinSlotStartingScale = coinSlots [0].transform.localScale;

		// Starting inactive keeps the panel hidden until it is shown. OnEnable then reruns the
		// whole setup on every showing.
		gameObject.SetActive (false);
	}

	void OnEnable()
	{
		// The round's time bar is hidden while this screen is up.
		Auctioneer.instance.guiGame.timeBar.SetActive (false);

		SetGalleryUpdateInfo ();

		SetButtons ();

		bubble.SetActive (false);
		ClearCoinSlots ();
		
		// The score is written here and again in Summary after its first delay.
		scoreValue.text = "" + Auctioneer.instance.currentBid;

		// A new high score animates the score text. Otherwise the animator is disabled, which
		// leaves the colour wherever it was last set, so the colour is reset to white.
		if (Auctioneer.instance.isHighScore) {
			bestSellText.text = "NEW BEST SELL!";
			bestSellValue.text = "";
			scoreValue.GetComponent<Animator> ().enabled = true;
		} else {
			bestSellText.text = "BEST SELL:";
			bestSellValue.text = "" + Auctioneer.instance.highScore;
			scoreValue.GetComponent<Animator> ().enabled = false;
			scoreValue.color = Color.white;
		}

		cashText.text = Auctioneer.instance.TotalCoinsText ();

		// The summary coroutine starts only after slots, bubble and texts have been reset above,
		// so it begins from a clean screen.
		summaryTask = new Task (Summary (), true);
	}

	void SetGalleryUpdateInfo()
	{
		if (Auctioneer.instance.isGalleryGame) {
			normalInfo.SetActive (false);

			// Uses the same >= comparison as HandleGalleryItem, so the banner matches whether
			// Summary really unlocks the item. For example, with a threshold of 5000, a bid of
			// exactly 5000 shows the unlocked banner.
			bool unlockedItem = Auctioneer.instance.currentBid >= GUI_Gallery.instance.GetUnlockThreshold ();
			if (unlockedItem) {
				galleryInfoLocked.SetActive (false);
				galleryInfoUnlocked.SetActive (true);
			} else {
				galleryInfoLocked.SetActive (true);
				galleryInfoUnlocked.SetActive (false);
				galleryLockedInfoText.text = "TO UNLOCK ITEM REACH: " + GUI_Gallery.instance.GetUnlockThreshold ();
			}

			// The frame is taller in gallery rounds (368 vs 274) to fit the gallery info.
			frameToStretch.sizeDelta = new Vector2(521f,368f);
		} else {
			normalInfo.SetActive (true);
			galleryInfoLocked.SetActive (false);
			galleryInfoUnlocked.SetActive (false);

			frameToStretch.sizeDelta = new Vector2(521f,274f);
		}
	}

	public void SetButtons()
	{
		// Starts from everything hidden, then turns on only what this round needs. Later blocks
		// override earlier ones, so the gallery block at the end has the last word on layout.
		foreach (Button b in buttons){
			b.gameObject.SetActive(false);
		}

		buttonLeaderboards.gameObject.SetActive (true);
		buttonTrophy.gameObject.SetActive (true);
		buttonNoAds.gameObject.SetActive (true);
		buttonShareIOS.gameObject.SetActive (true);

		HideMiddleButtons ();
		MiddleButtonsBlink (false);

		popupNewUnlock.SetActive (false);
		bubble.SetActive(false);

		// At most one reward button appears in the middle, chosen in priority order: like first,
		// then rewarded video, then gift.
		if (Auctioneer.instance.ShowButtonLikeForCoins()) {
			buttonLikeForCoins.gameObject.SetActive (true);
		} else if (AdsController.GetInstance().ShouldShowRewardedVideo()) {
			buttonVideoForCoins.gameObject.SetActive (true);
		} else if (GiftController.instance.IsGiftAvailable()) {
			buttonGift.gameObject.SetActive (true);
		}

		// golden
		if (Auctioneer.instance.currentLevel == Auctioneer.instance.levelGoldenAuctioneer) {
			// The golden level keeps only leaderboards and share, placed in the two bottom
			// corners, and shows the double-coins badge.
			backgroundGolden.SetActive (true);
			doubleCoinsBadge.SetActive(true);

			buttonLeaderboards.gameObject.SetActive (true);
			buttonLeaderboards.transform.SetTransform (lewyDolny.transform);

			buttonShareIOS.gameObject.SetActive (true);
			buttonShareIOS.transform.SetTransform(prawyDolny.transform);

			buttonNoAds.gameObject.SetActive(false);

			buttonTrophy.gameObject.SetActive(false);
		} else {
			backgroundGolden.SetActive (false);
			doubleCoinsBadge.SetActive(false);

			buttonLeaderboards.gameObject.SetActive (true);
			buttonLeaderboards.transform.SetTransform(lewyGorny.transform);

			buttonShareIOS.gameObject.SetActive (true);
			buttonShareIOS.transform.SetTransform(prawyDolny.transform);

			buttonNoAds.transform.SetTransform(lewyDolny.transform);

			buttonTrophy.gameObject.SetActive(true);
			buttonTrophy.transform.SetTransform(prawyGorny.transform);

			// Regular levels fill all four corners. Once golden is unlocked or ads are removed,
			// no-ads and trophy disappear and leaderboards drops to the lower left.
			if (Auctioneer.instance.isGoldenAuctioneerUnlocked || ObscuredPrefs.GetBool("AdsRemoved")) {
				buttonNoAds.gameObject.SetActive (false);

				buttonLeaderboards.transform.SetTransform(lewyDolny.transform);

				buttonTrophy.gameObject.SetActive(false);
			} else {
				buttonNoAds.gameObject.SetActive(true);
			}
		}

		// Gallery rounds override everything above: no reward buttons, no badge, the gallery play
		// button, and only leaderboards and share in the bottom corners.
		if (Auctioneer.instance.isGalleryGame) {
			HideMiddleButtons ();
			doubleCoinsBadge.SetActive(false);

			buttonLikeForCoins.gameObject.SetActive (false);
			buttonVideoForCoins.gameObject.SetActive (false);
			buttonGift.gameObject.SetActive (false);

			buttonPlayNormal.SetActive (false);
			buttonPlayGallery.SetActive (true);

			buttonNoAds.gameObject.SetActive (false);

			buttonLeaderboards.transform.SetTransform (lewyDolny.transform);

			buttonTrophy.gameObject.SetActive (false);

			buttonShareIOS.gameObject.SetActive (true);
			buttonShareIOS.transform.SetTransform (prawyDolny.transform);
		} else {
			buttonPlayNormal.SetActive (true);
			buttonPlayGallery.SetActive (false);
			// Checks for the next-level popup one second after the screen opens. AddCoins
			// schedules the same check again after crediting coins, so it can run twice.
			Invoke ("AfterAddCoins", 1f);
		}
	}
	
	public IEnumerator Summary()
	{
		// Input stays locked for the whole reveal and is restored at the end.
		foreach (Button b in buttons){
			b.interactable = false;
		}

		yield return new WaitForSeconds(0.5f);

		scoreValue.text = Auctioneer.instance.currentBid.ToString ();

		if (!Auctioneer.instance.isGalleryGame) {
			// Each threshold is compared strictly, so a bid equal to a threshold earns no slot.
			// For example, a bid above coin1Threshold and coin2Threshold only fills slots 1 and 2,
			// and the reveal takes 0.5 + 0.8 s before coins are credited.
			if (Auctioneer.instance.currentBid > Auctioneer.instance.coin1Threshold) {
				SetCoinSlot (1);
				yield return new WaitForSeconds (0.4f);
			}
			if (Auctioneer.instance.currentBid > Auctioneer.instance.coin2Threshold) {
				SetCoinSlot (2);
				yield return new WaitForSeconds (0.4f);
			}
			if (Auctioneer.instance.currentBid > Auctioneer.instance.coin3Threshold) {
				SetCoinSlot (3);
				yield return new WaitForSeconds (0.4f);
			}

			// The round's coins are credited only in non-gallery rounds, and AddCoins ignores an
			// amount of zero.
			AddCoins (Auctioneer.instance.coinsInCurrentGame);
		}

		ShowBubble();
		// The reward buttons switch to the golden animator only now, after SetButtons had set them
		// to regular.
		MiddleButtonsBlink(true);

		// The go-to-menu button appears only once the reveal has finished.
		buttonGoToMenu.gameObject.SetActive(true); 

		if (Auctioneer.instance.ShowRatePopup()) {
			GUIs.instance.SetActiveGUI ("Rate", true, GUIs.Transition.Cut, 0f);
		}

		foreach (Button b in buttons){
			b.interactable = true;
		}

		Auctioneer.instance.currentLevel.trader.StartIdle ();

		// Cleared before the remaining bookkeeping, which runs in the same frame.
		summaryTask = null;

		HandleGalleryItem ();

		SocialController.GetInstance ().UpdateAchievements ();
		SocialController.GetInstance ().UpdateLeaderboards ();

		UnityAnalyticsController.GetInstance ().SendGameOverEvent ();
	}

	void HandleGalleryItem()
	{
		if (Auctioneer.instance.isGalleryGame) {
			if (Auctioneer.instance.currentBid >= GUI_Gallery.instance.GetUnlockThreshold()) {
				UnlockGalleryItem ();
			}
		}
	}

	void UnlockGalleryItem()
	{
		Debug.Log ("GALLERY ITEM UNLOCKED!");
		StringBuilder buf = new StringBuilder(20);
		// The key combines level number and item id. For example, level 2 with item 5 gives
		// "GalleryItem_2_5".
		buf.Append("GalleryItem_").Append(Auctioneer.instance.currentLevel.nr).Append("_").Append(GUI_Gallery.instance.GetSelectedItem().id);
		Debug.Log ("Item pref name = " + buf);
		ObscuredPrefs.SetBool (buf.ToString(), true);

		// Stores the id plus one, so item id 0 is saved as 1.
		ObscuredPrefs.SetInt ("ItemUnlockedLastGame", GUI_Gallery.instance.GetSelectedItem().id+1);
		ObscuredPrefs.SetInt ("GalleryItemsUnlocked", ObscuredPrefs.GetInt ("GalleryItemsUnlocked") + 1);

		// Counts a completed gallery when the unlocked count plus one equals
		// ITEMS_TO_COMPLETE_GALLERY. With a target of 6, this fires when GetUnlockedItemsCount
		// returns 5.
		if (GUI_Gallery.instance.GetUnlockedItemsCount () + 1 == GUI_Gallery.ITEMS_TO_COMPLETE_GALLERY){
			ObscuredPrefs.SetInt ("GalleriesCompleted", ObscuredPrefs.GetInt ("GalleriesCompleted") + 1);
		}
	}

	public void ClearCoinSlots()
	{
		foreach (GameObject go in coinSlots)
		{
			// Restores the empty sprite and the scale recorded in Awake for every slot.
			go.GetComponent<Image>().sprite = coinSlotEmpty;
			go.transform.localScale = _coinSlotStartingScale;
		}
	}

	public void SetCoinSlot(int i)
	{
		// Slots are numbered from 1. A value of 0 does nothing, and i maps to coinSlots[i-1], so i
		// must not exceed the slot count. The sound name also uses i, as in "coin_collect_2".
		if (i == 0)
			return;
		
		AudioManager.instance.Play("coin_collect_" + i, 0, false, 1f, 1f);
		coinSlots[i-1].GetComponent<Image>().sprite = coinSlotCoin;
		// Calling Stop before Play restarts the slot animation from its beginning, even if it is
		// still playing.
		coinSlots[i-1].GetComponent<Animation>().Stop();
		coinSlots[i-1].GetComponent<Animation>().Play();
		// The single particle effect is moved onto whichever slot was just filled before it plays.
		coinFX.transform.position = coinSlots[i-1].transform.position;
		coinFX.Play();
	}

	public void HideMiddleButtons()
	{
		buttonVideoForCoins.gameObject.SetActive(false);
		buttonGift.gameObject.SetActive(false);
		buttonLikeForCoins.gameObject.SetActive(false);
		buttonPlusCoins.gameObject.SetActive(false);
		buttonNewLevel.gameObject.SetActive(false);
	}

	public void MiddleButtonsBlink(bool czy)
	{
		// True gives the three reward buttons the golden animator, false the regular one.
		// SetButtons passes false and Summary passes true.
		if (czy) {
			buttonVideoForCoins.GetComponent <Animator>().runtimeAnimatorController = animatorControllerGolden;
			buttonGift.GetComponent <Animator>().runtimeAnimatorController = animatorControllerGolden;
			buttonLikeForCoins.GetComponent <Animator>().runtimeAnimatorController = animatorControllerGolden;
		} else {
			buttonVideoForCoins.GetComponent <Animator>().runtimeAnimatorController = animatorControllerRegular;
			buttonGift.GetComponent <Animator>().runtimeAnimatorController = animatorControllerRegular;
			buttonLikeForCoins.GetComponent <Animator>().runtimeAnimatorController = animatorControllerRegular;
		}
	}

	public void AddCoins(int i)
	{
		// Non-positive amounts change nothing: not the total, not the text, and not the scheduled
		// check.
		if (i > 0) {
			Auctioneer.instance.coins += i;
			ObscuredPrefs.SetInt ("coins", Auctioneer.instance.coins);
			// The new total is saved to disk right away.
			ObscuredPrefs.Save ();

			cashText.text = Auctioneer.instance.TotalCoinsText ();
			Invoke ("AfterAddCoins", 1f);
		}
	}

	public void AfterAddCoins()
	{
		// The coin text is refreshed only when ShowNextLevelPopup reports true.
		if (Auctioneer.instance.ShowNextLevelPopup()) {
			cashText.text = Auctioneer.instance.TotalCoinsText ();
		} 
	}

	public void ClosePopupNewUnlock()
	{
		Debug.Log ("ClosePopupNewUnlock");

		popupNewUnlock.SetActive(false);
		buttonPlusCoins.gameObject.SetActive(false);

		// Runs the check again right away, with no delay.
		AfterAddCoins ();
	}

	public void LikeForCoins()
	{
		Debug.Log ("LikeForCoins");
		// The like reward runs on timers: 0.2 s until the page opens, then 1 s more until 10 coins
		// are granted.
		Invoke ("LikeForCoinsInvoke", 0.2f);
	}
	public void LikeForCoinsInvoke()
	{
		Application.OpenURL( "https://m.facebook.com/ixbedor" );
		Invoke ("LikeForCoinsPost", 1f);
	}

	public void LikeForCoinsPost()
	{
		Debug.Log ("LikeForCoinsPost");
		// Marks the reward as used, both in memory and in saved prefs, before crediting the coins.
		Auctioneer.instance.likeForCoinsUsed = true;
		ObscuredPrefs.SetBool ("likeForCoinsUsed", true);
		ObscuredPrefs.Save ();
		AddCoins (10);
		buttonLikeForCoins.gameObject.SetActive (false);
		buttonPlusCoins.gameObject.SetActive (true);
		buttonPlusCoinsText.text = "+" + 10;
	}

	public void VideoForCoins()
	{
		Debug.Log ("VideoForCoins");
		AdsController.GetInstance ().ShowRewardedVideoCoins (0.2f);
	}

	public void VideoForCoinsPost(int rewardedAmount)
	{
		Debug.Log ("VideoForCoinsPost");

		// The button is hidden immediately. The coins arrive 0.4 s later in VideoForCoinsPostCor.
		buttonVideoForCoins.gameObject.SetActive(false);

		StartCoroutine (VideoForCoinsPostCor (rewardedAmount));
	}

	public IEnumerator VideoForCoinsPostCor(int rewardedAmount)
	{
		yield return new WaitForSeconds (0.4f);

		AddCoins (rewardedAmount);
		buttonPlusCoins.gameObject.SetActive (true);
		buttonPlusCoinsText.text = "+" + rewardedAmount;
	}

	public void Gift()
	{
		Debug.Log ("Gift");
		AudioManager.instance.Play("crowd ovation", 0, false, 1f, 1f);
		// The value returned by OpenGift is the coin bonus, which is passed to UseGift between the
		// two sounds.
		int bonus = GiftController.instance.OpenGift();
		AudioManager.instance.Play("coin collect_otwarcie prezentu", 0, false, 1f, 1f);
		UseGift (bonus);
	}

	public void UseGift(int bonus)
	{		
		// A bonus of zero or less adds no coins, but the badge still shows "+" followed by the
		// value.
		AddCoins (bonus);
		buttonGift.gameObject.SetActive(false);
		buttonPlusCoins.gameObject.SetActive(true);
		buttonPlusCoinsText.text = "+" + bonus;
	}

	public void ShowBubble()
	{
		// Checked from highest to lowest, so the first match wins. For example, a bid of 40000
		// fails the 100000 and 50000 tests and shows "OUTSTANDING SELL!". Below 600 the method
		// returns early and the bubble stays hidden.
		if (Auctioneer.instance.currentBid >= 100000) {
			bubbleText.text = "GODLIKE SELL!";
		} else if (Auctioneer.instance.currentBid >= 50000) {
			bubbleText.text = "LEGENDARY SELL!";
		} else if (Auctioneer.instance.currentBid >= 35000) {
			bubbleText.text = "OUTSTANDING SELL!";
		} else if (Auctioneer.instance.currentBid >= 22500) {
			bubbleText.text = "AMAZING SELL!";
		} else if (Auctioneer.instance.currentBid >= 6000) {
			bubbleText.text = "GREAT SELL!";
		} else if (Auctioneer.instance.currentBid >= 600) {
			bubbleText.text = "GOOD SELL!";
		} else {
			return;
		}

		bubble.SetActive (true);
		bubble.GetComponent<Animation> ().Play ();
	}

	public void ShowLeaderboard()
	{
		SocialController.GetInstance ().ShowLeaderboard ();
	}
}
