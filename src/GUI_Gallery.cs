/*
 * Runs the gallery screen for the level chosen in the shop. Each opening fills the slots from that
 * level's itemsNew list, counts items unlocked through GalleryItem_<level>_<id> prefs, picks a
 * locked item to play for, and plays a reveal for any item won last game. Reaching
 * ITEMS_TO_COMPLETE_GALLERY unlocked items marks the gallery done once and pays coins. GUI_Game
 * reads GetUnlockThreshold through the static instance, and PlayButton sets Auctioneer flags so
 * the shop starts a gallery game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Gallery : GUIplansza {

	public static GUI_Gallery instance;
	public RectTransform frame;
	public GameObject slotsGO;
	public List<GallerySlot> slots;
	public Text itemsUnlockedText;
	private Level lastSelectedLevel;
	private bool isItemSelected;
	private Item selectedItem;
	private int unlockedItems;
	public GameObject play;
	public GameObject allUnlocked;
	public GameObject popUpReward;
	public Text rewardText;
	public GameObject giftButton;
	public GameObject giftCloseButton;
	public const int ITEMS_TO_COMPLETE_GALLERY = 12;
	public Sprite[] lockedSprites;
	public ParticleSystem unlockParticles;
	public Image[] frames;
	public Color frameColorUnlocked;
	public GameObject giftParticle;
	public GameObject completedParticles;
	private bool canPlaySelectSound;

	/// <summary>
	/// Sets the static instance, hides the panel at load and collects the GallerySlot children of
	/// slotsGO. Slot order must match itemsNew order, since SetUpGallery pairs them by index.
	/// </summary>
	void Awake () {
		instance = this;
		gameObject.SetActive(false);
		slots = new List<GallerySlot>();
		ExtensionsGeneric<GallerySlot>.AddChilds( slots, slotsGO, false );
	}

	/// <summary>
	/// The order matters. Deselecting first lets CheckLastSelection or SetUpGallery choose an item,
	/// and SetUpGallery must count unlockedItems before the text and the completion check read it.
	/// </summary>
	void OnEnable () {
		DeselectAllItems();
		CheckLastSelection();
		SetUpGallery();
		SetUnlockedText();
		CheckForGalleryUnlock();
		SetFramesColor();
	}

	void SetFramesColor () {
		if ( ObscuredPrefs.GetBool("Gallery_" + Auctioneer.instance.guiShop.selectedLevel.nr ) ) {
			for ( int i = 0; i < frames.Length; i++) {
				frames[i].color = frameColorUnlocked;
			}
		} else {
			for ( int i = 0; i < frames.Length; i++) {
				frames[i].color = Color.white;
			}
		}
	}

	/// <summary>
	/// Keeps the previous choice if it is still locked, reselecting it without the click sound so
	/// SetUpGallery will not pick a different item.
	/// </summary>
	void CheckLastSelection () {
		if ( selectedItem != null && !IsItemUnlocked(Auctioneer.instance.guiShop.selectedLevel.nr, selectedItem.id) ) {
			canPlaySelectSound = false;
			SelectItem(selectedItem.id);
			canPlaySelectSound = true;
		}
	}

	void SetUpGallery () {
		unlockedItems = 0;
		for ( int i = 0; i < Auctioneer.instance.guiShop.selectedLevel.itemsNew.Count; i++) {
			GameObject go = Auctioneer.instance.guiShop.selectedLevel.itemsNew[i];
			Item item = go.GetComponent<Item>();
			if ( item ) {
				Image image = slots[i].GetComponent<Image>();
				slots[i].item = item;
				image.sprite = item.gallerySprite;
				
				if ( IsItemUnlocked(item.levelNr, item.id) ) {
					unlockedItems++;
					slots[i].GetComponent<Button>().interactable = false;
				} else {
					// Select locked item by default
					if ( !isItemSelected == true ) {
						// Only the first locked item is auto-selected, because SelectItem sets
						// isItemSelected. SelectItem indexes itemsNew and slots by this id, so
						// item ids must equal their list positions.
						canPlaySelectSound = false;
						SelectItem(item.id);
						canPlaySelectSound = true;
					} else {
						Debug.Log ("Item already selected");
					}
					// lockedSprites is indexed by a one-based level number, so level 1 uses entry
					// 0.
					image.sprite = lockedSprites[item.levelNr - 1];
					slots[i].GetComponent<Button>().interactable = true;
				}
			} else {
				// An entry without an Item component leaves its slot blank and is not counted.
				slots[i].GetComponent<Image>().sprite = null;
			}
		}

		CheckGalleryComplete();
		// The coroutine runs synchronously up to its first yield. So the reward popup is set up
		// after CheckGalleryComplete hides it, and before CheckForGalleryUnlock in OnEnable raises
		// CompletedGalleries.
		StartCoroutine(UnlockItemAnimation());
	}

	void CheckGalleryComplete () {
		if ( unlockedItems >= ITEMS_TO_COMPLETE_GALLERY ) {
			play.SetActive(false);
			popUpReward.SetActive(false);
			allUnlocked.SetActive(true);
			completedParticles.SetActive(true);
		} else {
			play.SetActive(true);
			popUpReward.SetActive(false);
			allUnlocked.SetActive(false);
			completedParticles.SetActive(false);
		}
	}

	IEnumerator UnlockItemAnimation () {
		Debug.Log("Unlock item animation");
		// Holds a one-based slot position for the item won last game, with 0 meaning none. It is
		// reset at once so the reveal plays only once.
		int id = ObscuredPrefs.GetInt("ItemUnlockedLastGame");
		if ( id > 0 ) {
			// Set pref
			ObscuredPrefs.SetInt("ItemUnlockedLastGame", 0);
			// Audio
			AudioManager.instance.Play("crowd upon start and on end screen");
			AudioManager.instance.Play("sfx_IxbeDor_Auctioneer_unlock");
			slots[id-1].GetComponent<Image>().sprite = lockedSprites[(slots[id-1].item.levelNr - 1)];

			// The reward popup appears only when last game's item completed the gallery. A count
			// below 1 means a first completion, which matches the 75 coins CheckForGalleryUnlock
			// pays right after.
			if ( unlockedItems == ITEMS_TO_COMPLETE_GALLERY ) {
				play.SetActive(false);
				giftCloseButton.SetActive(false);
				popUpReward.SetActive(true);
				completedParticles.SetActive(false);
				allUnlocked.SetActive(true);
				if ( ObscuredPrefs.GetInt("CompletedGalleries") < 1 ) {
					rewardText.text = "+" + 75;
				} else {
					rewardText.text = "+" + 50;
				}
			}

			yield return new WaitForSeconds(0.5f);

			yield return new WaitForSeconds(0.15f);
			// After 0.65 s in total the locked image is replaced by the real gallery sprite, which
			// forms the reveal.
			slots[id-1].GetComponent<Image>().sprite = slots[id-1].item.gallerySprite;
		}
	}

	bool IsItemUnlocked (int levelNr, int id) {
		StringBuilder name = new StringBuilder(20);
		name.Append("GalleryItem_").Append(levelNr).Append("_").Append(id);
		if ( ObscuredPrefs.GetBool(name.ToString()) ) {
			return true;
		} else {
			return false;
		}
	}

	void SetUnlockedText () {
		itemsUnlockedText.text = "ITEMS UNLOCKED: " + unlockedItems + "/" + ITEMS_TO_COMPLETE_GALLERY;
	}

	/// <summary>
	/// The Gallery_&lt;level&gt; flag limits the payout to once per level. The first gallery ever
	/// completed raises the counter to 1 and pays 75 coins; later ones pay 50.
	/// </summary>
	void CheckForGalleryUnlock () {
		if ( unlockedItems >= ITEMS_TO_COMPLETE_GALLERY ) {
			if ( ObscuredPrefs.GetBool("Gallery_" + Auctioneer.instance.guiShop.selectedLevel.nr ) == false ) {
				ObscuredPrefs.SetBool("Gallery_" + Auctioneer.instance.guiShop.selectedLevel.nr, true);
				int completedGalleries = ObscuredPrefs.GetInt("CompletedGalleries");
				completedGalleries++;
				ObscuredPrefs.SetInt("CompletedGalleries", completedGalleries);
				if ( completedGalleries <= 1 ) {
					Auctioneer.instance.coins += 75;
				} else {
					Auctioneer.instance.coins += 50;
				}
				ObscuredPrefs.SetInt("coins", Auctioneer.instance.coins );

				Debug.Log("Unlocking gallery  + COINS");
			}
		}
	}

	void DeselectAllItems () {
		isItemSelected = false;
		frame.gameObject.SetActive(false);
	}

	/// <summary>
	/// nr indexes both itemsNew and slots. The frame is moved into that slot and centred, and
	/// GalleryGameItemNr is saved for the game to read.
	/// </summary>
	public void SelectItem (int nr) {
		Debug.Log ("Selectin item: " + nr);
		selectedItem = Auctioneer.instance.guiShop.selectedLevel.itemsNew[nr].GetComponent<Item>();

		frame.gameObject.SetActive(true);
		frame.transform.SetParent(slots[nr].transform);
		frame.anchoredPosition = Vector2.zero;

		ObscuredPrefs.SetInt("GalleryGameItemNr", nr);

		lastSelectedLevel = GUI_Shop.instance.GetSelectedLevel();

		isItemSelected = true;

		if ( canPlaySelectSound ) {
			AudioManager.instance.Play("button_click");
		}
	}

	/// <summary>
	/// Marks the next game as a gallery game on Auctioneer, and galleryCloseTime records when the
	/// gallery was left.
	/// </summary>
	public void PlayButton () {
		Debug.Log ("Selling gallery item!");
		GUI_Shop.instance.GoToSelectedLevel();
		Auctioneer.instance.galleryCloseTime = Time.time;
		Auctioneer.instance.isGalleryGame = true;
		Auctioneer.instance.shouldStartGalleryGame = true;
	}

	public void InfoButton () {
		GUIs.instance.SetActiveGUI("Gallery Popup Welcome", true, GUIs.Transition.Cut, 0f);
	}

	public void ShareButton () {
		ShareController.GetInstance().ShareGallery();
	}

	public Item GetSelectedItem () {
		return selectedItem;
	}

	public int GetUnlockedItemsCount () {
		return unlockedItems;
	}

	/// <summary>
	/// The bid needed in a gallery game grows by 1000 per unlocked item: with 3 unlocked it is
	/// 13000.
	/// </summary>
	public int GetUnlockThreshold () {
		return 10000 + (unlockedItems * 1000);
	}

	public void CloseGallery () {
		Auctioneer.instance.isGalleryGame = false;
		gameObject.SetActive(false);
		AdsController.GetInstance().HandleGalleryInterstitials();
		giftParticle.SetActive(false);
	}

	/// <summary>
	/// Starts the gift effects now and swaps the gift and close buttons 0.1 s later in DelayedOpen.
	/// </summary>
	public void OpenGift () {
		giftParticle.SetActive(true);
		giftParticle.GetComponent<ParticleSystem>().Play();
		AudioManager.instance.Play("crowd upon start and on end screen");
		AudioManager.instance.Play("sfx_IxbeDor_Auctioneer_unlock");
		Invoke("DelayedOpen", 0.1f);
	}

	// Hide open gift button in next frame because it's animated
	void DelayedOpen () {
		giftButton.SetActive(false);
		giftCloseButton.SetActive(true);
		AudioManager.instance.Play("coin collect_otwarcie prezentu");
	}

	/// <summary>
	/// Closing the gift leaves allUnlocked shown and turns the completed particles back on.
	/// </summary>
	public void CloseGiftPopUp () {
		popUpReward.SetActive(false);
		completedParticles.SetActive(true);
	}
}
