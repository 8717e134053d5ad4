/*
 * Scene builds the game's scene in code under a root named Scene, which stays inactive until every
 * field is set. The managers, the GUI panels, the controllers, the auctioneer with its levels, and
 * the widgets are created as named children and wired into each other's fields and click
 * listeners. Under Unity's rules the components get no Awake or OnEnable while the root is
 * inactive, so activating the root last hands them a fully wired hierarchy. The helpers Node, Add,
 * Label, Btn and Panel each create one named child. Btn also reads the static regular controller,
 * so Controller must run before any button is made.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's scene holds, under an inactive root, then sets it going. Art is
/// blank: named sprites with no pixels.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Btn assigns regular to every button's Animator, so both fields must be set before the first
	/// Btn call. Because they are static, a second Build replaces them for buttons made after that
	/// point.
	/// </summary>
	static RuntimeAnimatorController regular, golden;

	public static GameObject Build()
	{
		GameObject root = new GameObject("Scene");
		root.SetActive(false);
		Transform r = root.transform;

		regular = Controller("regular");
		golden = Controller("golden");

		AudioManager audio = Add<AudioManager>(r, "AudioManager");
		audio.audioSourcesCount = 32;

		GUIs guis = Add<GUIs>(r, "GUIs");
		guis.guis = new List<GUIplansza>();
		Transform g = guis.transform;

		// The last argument sets whether a panel starts active: Main, Shop, Gallery and Game Over
		// start active, and every other panel starts inactive.
		GUIplansza game = Panel<GUIplansza>(g, "Game", false);
		// GUI_Game is added beside a plain GUIplansza made by Panel, so this object carries both
		// components. Game Over is built the same way.
		GUI_Game guiGame = game.gameObject.AddComponent<GUI_Game>();
		GUI_Main main = Panel<GUI_Main>(g, "Main", true);
		GUI_Start start = Panel<GUI_Start>(g, "Start", false);
		GUI_Shop shop = Panel<GUI_Shop>(g, "Shop", true);
		GUI_Gallery gallery = Panel<GUI_Gallery>(g, "Gallery", true);
		GUIplansza gameOverPanel = Panel<GUIplansza>(g, "Game Over", true);
		GUI_GameOver gameOver = gameOverPanel.gameObject.AddComponent<GUI_GameOver>();
		GUI_GalleryWelcome welcome = Panel<GUI_GalleryWelcome>(g, "Gallery Popup Welcome", false);
		PopNewUnlockedLevel newUnlock = Panel<PopNewUnlockedLevel>(g, "Popup New Unlock", false);
		GUIplansza rate = Panel<GUIplansza>(g, "Rate", false);
		GUI_Quit quit = Panel<GUI_Quit>(g, "Quit", false);
		GUI_AuctioneerSettings settings = Panel<GUI_AuctioneerSettings>(g, "Settings", false);
		GUI_SocialGPG social = Panel<GUI_SocialGPG>(g, "SocialGPG", false);
		GUI_GetGolden getGolden = Panel<GUI_GetGolden>(g, "Get Golden Auctioneer", false);
		GUI_GetUnlockAll getUnlockAll = Panel<GUI_GetUnlockAll>(g, "Get Unlock All", false);
		GUI_GetRemoveAds getRemoveAds = Panel<GUI_GetRemoveAds>(g, "Get Remove Ads", false);
		GUI_NoVideo noVideo = Panel<GUI_NoVideo>(g, "NoVideoError", false);
		GUI_RetryGalleryGame retry = Panel<GUI_RetryGalleryGame>(g, "RetryGalleryGame", false);
		// Build keeps no reference to the Black panel.
		Panel<GUIplansza>(g, "Black", false);

		Transform controllers = Node(r, "Controllers").transform;
		AdsController ads = Add<AdsController>(controllers, "AdsController");
		// The ads controller gets the Game Over component itself, not the panel's GUIplansza.
		ads.guiGameOver = gameOver;
		Add<AdsHeyzap>(controllers, "AdsHeyzap");
		Add<AdsTapdaqOnBootup>(controllers, "AdsTapdaqOnBootup");
		UnibillController unibill = Add<UnibillController>(controllers, "UnibillController");
		// Loading is a plain node under Controllers, holding one empty Text.
		unibill.loadingCanvas = Node(controllers, "Loading");
		unibill.loadingText = Label(unibill.loadingCanvas.transform, "Loading Text");
		Add<SocialController>(controllers, "SocialController");
		Add<GiftController>(controllers, "GiftController");
		Add<OfferPopupController>(controllers, "OfferPopupController");
		Add<ShareController>(controllers, "ShareController");
		Add<NotificationsController>(controllers, "NotificationsController");
		Add<UnityAnalyticsController>(controllers, "UnityAnalyticsController");

		Auctioneer auctioneer = Add<Auctioneer>(r, "Auctioneer");
		// The Auctioneer object doubles as the stage: the levels, Audience and Auction nodes are
		// all its children.
		Transform stage = auctioneer.transform;
		auctioneer.guiGame = guiGame;
		auctioneer.guiShop = shop;
		auctioneer.guiSettings = settings;
		auctioneer.timeForBid = 5f;
		// The bid time starts equal to its maximum, 5.
		auctioneer.maxTimeForBid = 5f;
		// The thresholds rise 300, 1500, 5000, and wowTh equals the highest one.
		auctioneer.coin1Threshold = 300;
		auctioneer.coin2Threshold = 1500;
		auctioneer.coin3Threshold = 5000;
		auctioneer.wowTh = 5000;
		auctioneer.goldCurtainSprite = new Sprite("curtain gold");
		var publicSprites = new List<Sprite>();
		// Twelve sprites in pairs: public_1, public_1B, public_2, public_2B, up to public_6B, in
		// that order.
		for (int i = 1; i <= 6; i++)
		{
			publicSprites.Add(new Sprite("public_" + i));
			publicSprites.Add(new Sprite("public_" + i + "B"));
		}
		auctioneer.publicSprites = publicSprites.ToArray();

		auctioneer.levels = new List<Level>();
		for (int nr = 1; nr <= 3; nr++)
		{
			// For nr 1 to 3, only level 1 is unlocked, and only level 2 gets a Shadow. Prices come
			// from (nr − 1) × 5, which gives 0, 5 and 10.
			auctioneer.levels.Add(BuildLevel(stage, nr, nr == 1, (nr - 1) * 5, nr == 2));
		}
		// The golden level is number 4: locked, price 0, no shadow, and kept out of levels.
		// currentLevel starts at level 1.
		auctioneer.levelGoldenAuctioneer = BuildLevel(stage, 4, false, 0, false);
		auctioneer.currentLevel = auctioneer.levels[0];

		Transform audience = Node(stage, "Audience").transform;
		// Chair and Buyer are ordinary, active children of Audience, not assets.
		auctioneer.chairPrefab = Add<Image>(audience, "Chair").gameObject;
		auctioneer.buyerPrefab = Add<Buyer>(audience, "Buyer");
		auctioneer.buyerPrefab.gameObject.AddComponent<Image>();

		Transform auction = Node(stage, "Auction").transform;
		auction.position = new Vector3(113.5f, 0f, 0f);
		auctioneer.priceArea = Add<Image>(auction, "Price Area").gameObject;
		BidButton bid = Add<BidButton>(auction, "Bid");
		bid.gameObject.AddComponent<Image>();
		bid.gameObject.AddComponent<Animation>();
		// The Bid button is built by hand rather than with Btn. It gets no Animator, and its only
		// Text child is named Value instead of Text.
		bid.gameObject.AddComponent<Button>().onClick.AddListener(bid.OnBidClick);
		bid.textBidValue = Label(bid.transform, "Value");
		auctioneer.bidButtonWzor = bid.gameObject;
		auctioneer.distributionCollider = Add<BoxCollider2D>(auction, "Bid Area");
		// A 4 by 3 collider on its own child, Bid Area, under Auction.
		auctioneer.distributionCollider.size = new Vector2(4f, 3f);

		// Game
		Transform t = game.transform;
		// Current Bid sits under the stage's Price Area, not under the Game panel, so its activity
		// follows the Price Area.
		guiGame.currentBidValue = Label(auctioneer.priceArea.transform, "Current Bid");
		guiGame.currentBidValue.gameObject.AddComponent<Animator>();
		guiGame.currentBidValue.gameObject.AddComponent<CurrentBidResize>();
		guiGame.timeBar = Node(t, "Time Bar");
		guiGame.timeBarFill = Add<Image>(guiGame.timeBar.transform, "Fill");
		guiGame.timeBarFlash = Add<Image>(guiGame.timeBar.transform, "Flash");
		guiGame.item = Add<Image>(t, "Item");
		guiGame.publicGradient = Add<Animation>(t, "Public Gradient").gameObject;
		guiGame.coinSlotEmpty = new Sprite("coin slot empty");
		guiGame.coinSlotCoin = new Sprite("coin slot coin");
		// Game's coin slot list starts empty, while Game Over's list below gets three slots.
		guiGame.coinSlots = new List<GameObject>();
		guiGame.hammerFX = Add<ParticleSystem>(t, "Hammer FX");
		guiGame.itemFX = Add<ParticleSystem>(t, "Item FX");
		// Unlock Particles starts inactive.
		guiGame.unlockGalleryItemParticles = Node(t, "Unlock Particles", false);
		Add<Image>(t, "Gallery Frame").gameObject.AddComponent<GalleryGameFrame>();
		// Program's tap command finds a button by its object name or by this caption, ignoring
		// case, so both "Skip To 30k" and "SKIP TO ROUND 27" reach it.
		Btn(t, "Skip To 30k", auctioneer.SkipTo30k, "SKIP TO ROUND 27");

		// Main
		t = main.transform;
		main.logo = Node(t, "Logo");
		main.animatorControllerRegular = regular;
		main.animatorControllerGolden = golden;
		main.buttonNormal = new Sprite("button normal");
		// With no caption, Btn labels the button with its name in upper case, here PLAY.
		Btn(t, "Play", auctioneer.StartGame);
		main.shopButton = Btn(t, "Shop", auctioneer.GoToShop).gameObject;
		Btn(t, "Settings", auctioneer.GoToSettings);
		Btn(t, "Plus Coins", main.PlusCoins, "+99 COINS");
		Btn(t, "Restart Game", auctioneer.RestartGame, "RESTART PROGRESS");
		Btn(t, "Unlock Gallery", auctioneer.UnlockAllGalleryItems, "UNLOCK GALLERY ITEMS");

		// Start
		t = start.transform;
		start.info = Label(t, "Info");
		start.counter = Label(t, "Counter");
		start.animation = start.gameObject.AddComponent<Animation>();

		// Shop
		t = shop.transform;
		shop.cashText = Label(t, "Cash");
		shop.animatorControllerRegular = regular;
		shop.animatorControllerGolden = golden;
		shop.buttonNormal = new Sprite("button normal");
		shop.scroll = Add<ScrollRect>(t, "Scroll");
		shop.scroll.gameObject.AddComponent<ScrollRectEnsureVisible>();
		shop.scroll.viewport = Node(shop.scroll.transform, "Viewport").transform as RectTransform;
		shop.scroll.content = Node(shop.scroll.viewport, "Content").transform as RectTransform;
		shop.frame = Add<Image>(shop.scroll.content, "Frame");
		shop.levelButtons = new List<ShopLevelButton>();
		// The shop works on a copy of levels with the golden level appended. The shop gets four
		// buttons, while auctioneer.levels keeps three.
		List<Level> shopLevels = new List<Level>(auctioneer.levels);
		shopLevels.Add(auctioneer.levelGoldenAuctioneer);
		foreach (Level level in shopLevels)
		{
			// The listener is null here because slb doesn't exist yet; SelectLevel is added below.
			// Level 4 is captioned GOLDEN and the others LEVEL 1 to LEVEL 3.
			Button b = Btn(shop.scroll.content, "Level " + level.nr, null, level.nr == 4 ? "GOLDEN" : "LEVEL " + level.nr);
			// The buttons are spaced 200 apart downward: level 1 at −200 through the golden level
			// at −800.
			b.transform.localPosition = new Vector3(0f, -200f * level.nr, 0f);
			ShopLevelButton slb = b.gameObject.AddComponent<ShopLevelButton>();
			slb.level = level;
			slb.icon = b.GetComponent<Image>();
			slb.spriteActive = new Sprite("level " + level.nr);
			slb.spriteLocked = new Sprite("level locked");
			b.onClick.AddListener(slb.SelectLevel);
			shop.levelButtons.Add(slb);
		}
		// Index 3 is the golden level's button, because that level was appended last.
		shop.goldenShopLevelButton = shop.levelButtons[3];
		Btn(t, "Go", shop.GoToSelectedLevel, "GO!");
		Btn(t, "Buy Golden", shop.BuyGoldenAuctioneer, "GOLDEN AUCTIONEER");
		shop.galleryButton = Btn(t, "Gallery", shop.GoToGallery).gameObject;
		Btn(t, "Back", auctioneer.GoToMainMenu);

		// Gallery
		t = gallery.transform;
		gallery.itemsUnlockedText = Label(t, "Items Unlocked");
		gallery.slotsGO = Node(t, "Slots");
		for (int i = 0; i < 12; i++)
		{
			// Each listener captures its own copy of the slot. The for variable i is shared by all
			// iterations, so it would read 12 by the time any slot is clicked.
			int slot = i;
			Btn(gallery.slotsGO.transform, "Slot " + (i + 1), () => gallery.SelectItem(slot), "ITEM " + (i + 1)).gameObject.AddComponent<GallerySlot>();
		}
		// Frame is added after the twelve slots, so it is the last child of Slots.
		gallery.frame = Add<Image>(gallery.slotsGO.transform, "Frame").rectTransform;
		gallery.play = Btn(t, "Play", gallery.PlayButton, "SELL IT!").gameObject;
		gallery.allUnlocked = Label(t, "All Unlocked", "GALLERY COMPLETED!").gameObject;
		gallery.popUpReward = Node(t, "Reward");
		gallery.rewardText = Label(gallery.popUpReward.transform, "Reward Text");
		gallery.giftButton = Btn(gallery.popUpReward.transform, "Open Gift", gallery.OpenGift).gameObject;
		gallery.giftCloseButton = Btn(gallery.popUpReward.transform, "Close Gift", gallery.CloseGiftPopUp, "OK").gameObject;
		gallery.lockedSprites = new Sprite[4];
		// Four locked sprites, named locked 1 to locked 4.
		for (int i = 0; i < 4; i++) gallery.lockedSprites[i] = new Sprite("locked " + (i + 1));
		gallery.unlockParticles = Add<ParticleSystem>(t, "Unlock Particles");
		gallery.frames = new[] { Add<Image>(t, "Gold Frame") };
		gallery.frameColorUnlocked = new Color(0.917f, 0.764f, 0.267f);
		gallery.giftParticle = Add<ParticleSystem>(t, "Gift Particle").gameObject;
		gallery.completedParticles = Node(t, "Completed Particles");
		Btn(t, "Info", gallery.InfoButton, "?");
		// Share's ShareIcon is added after Btn, so it sits beside the button's Image and Animator.
		Btn(t, "Share", gallery.ShareButton).gameObject.AddComponent<ShareIcon>().shareAndroid = new Sprite("share android");
		Btn(t, "Close", gallery.CloseGallery);

		// Gallery Popup Welcome
		t = welcome.transform;
		welcome.auctioneerImage = Add<Image>(t, "Auctioneer");
		welcome.lockedInfo = Label(t, "Locked Info", "SELL ITEMS TO FILL THE GALLERY!").gameObject;
		welcome.unlockedInfo = Label(t, "Unlocked Info", "YOUR GALLERY IS COMPLETE!").gameObject;
		Btn(t, "Close", welcome.CloseWelcome, "OK");

		// Game Over
		t = gameOverPanel.transform;
		gameOver.scoreValue = Label(t, "Score");
		gameOver.scoreValue.gameObject.AddComponent<Animator>();
		gameOver.bestSellText = Label(t, "Best Sell Text");
		gameOver.bestSellValue = Label(t, "Best Sell");
		gameOver.coinSlots = new List<GameObject>();
		for (int i = 1; i <= 3; i++)
		{
			Image slot = Add<Image>(t, "Coin Slot " + i);
			slot.gameObject.AddComponent<Animation>();
			gameOver.coinSlots.Add(slot.gameObject);
		}
		gameOver.coinSlotEmpty = new Sprite("coin slot empty");
		gameOver.coinSlotCoin = new Sprite("coin slot coin");
		gameOver.coinFX = Add<ParticleSystem>(t, "Coin FX");
		gameOver.cashText = Label(t, "Cash");
		gameOver.backgroundGolden = Node(t, "Background Golden");
		gameOver.doubleCoinsBadge = Label(t, "Double Coins", "x2 COINS").gameObject;
		gameOver.popupNewUnlock = newUnlock.gameObject;
		gameOver.spriteBeige = new Sprite("beige");
		gameOver.spriteBeigeLight = new Sprite("beige light");
		gameOver.animatorControllerRegular = regular;
		gameOver.animatorControllerGolden = golden;
		gameOver.bubble = Node(t, "Bubble");
		gameOver.bubble.AddComponent<Animation>();
		gameOver.bubbleText = Label(gameOver.bubble.transform, "Bubble Text");
		gameOver.buttonVideoForCoins = Btn(t, "Video For Coins", gameOver.VideoForCoins, "WATCH VIDEO FOR COINS");
		gameOver.buttonGift = Btn(t, "Gift", gameOver.Gift, "OPEN GIFT");
		gameOver.buttonLikeForCoins = Btn(t, "Like For Coins", gameOver.LikeForCoins, "LIKE FOR COINS");
		// The caption is "" rather than null, and ?? replaces only null. Btn therefore still makes
		// an empty Text child instead of writing PLUS COINS, and the next line reads that child.
		gameOver.buttonPlusCoins = Btn(t, "Plus Coins", null, "");
		// Passing true includes inactive Text. Index 0 is the child named Text that Btn made.
		gameOver.buttonPlusCoinsText = gameOver.buttonPlusCoins.GetComponentsInChildren<Text>(true)[0];
		gameOver.buttonNewLevel = Btn(t, "New Level", null, "NEW LEVEL");
		gameOver.levelFace = Add<Image>(gameOver.buttonNewLevel.transform, "Face");
		// Play Again shares Main's StartGame handler, and Play Gallery shares the gallery's
		// PlayButton handler.
		gameOver.buttonPlayNormal = Btn(t, "Play Again", auctioneer.StartGame, "PLAY").gameObject;
		gameOver.buttonPlayGallery = Btn(t, "Play Gallery", gallery.PlayButton, "PLAY").gameObject;
		gameOver.buttonLeaderboards = Btn(t, "Leaderboard", gameOver.ShowLeaderboard);
		// These Game Over buttons call handlers on the Settings panel, so they depend on settings
		// being built above.
		gameOver.buttonNoAds = Btn(t, "No Ads", settings.NoAds);
		gameOver.buttonTrophy = Btn(t, "Trophy", settings.Trophy);
		gameOver.buttonShareIOS = Btn(t, "Share", settings.ShareIOS);
		gameOver.buttonShareIOS.gameObject.AddComponent<ShareIcon>().shareAndroid = new Sprite("share android");
		gameOver.buttonGoToMenu = Btn(t, "Menu", auctioneer.GoToMainMenu);
		gameOver.lewyDolny = Node(t, "Bottom Left").transform as RectTransform;
		gameOver.lewyGorny = Node(t, "Top Left").transform as RectTransform;
		gameOver.prawyDolny = Node(t, "Bottom Right").transform as RectTransform;
		gameOver.prawyGorny = Node(t, "Top Right").transform as RectTransform;
		gameOver.normalInfo = Node(t, "Normal Info");
		gameOver.galleryInfoLocked = Node(t, "Gallery Info Locked");
		gameOver.galleryLockedInfoText = Label(gameOver.galleryInfoLocked.transform, "Gallery Locked Text");
		gameOver.galleryInfoUnlocked = Label(t, "Gallery Info Unlocked", "ITEM UNLOCKED IN GALLERY!").gameObject;
		gameOver.frameToStretch = Node(t, "Frame").transform as RectTransform;

		// Popup New Unlock
		t = newUnlock.transform;
		Label(t, "Title", "NEW AUCTION HOUSE UNLOCKED!");
		newUnlock.levelFace = Add<Image>(t, "Face");
		newUnlock.priceText = Label(t, "Price");
		// The popup and Game Over refer to each other: gameOver.popupNewUnlock points at this
		// panel, and its OK button calls back into gameOver.
		newUnlock.buttonOK = Btn(t, "OK", gameOver.ClosePopupNewUnlock).gameObject;

		// Rate
		t = rate.transform;
		Label(t, "Title", "ENJOYING THE AUCTION? RATE US!");
		Btn(t, "Rate", auctioneer.Rate);
		Btn(t, "Close", auctioneer.HideRatePopUp, "LATER");

		// Quit
		t = quit.transform;
		Label(t, "Title", "DO YOU WANT TO QUIT?");
		Btn(t, "Quit", quit.QuitGame);

		// Settings
		t = settings.transform;
		settings.audioOn = new Sprite("audio on");
		settings.audioOff = new Sprite("audio off");
		// The Sound button's own Image is what settings swaps between audioOn and audioOff.
		settings.audioImage = Btn(t, "Sound", settings.AudioToggle).GetComponent<Image>();
		settings.buttonNoAds = Btn(t, "No Ads", settings.NoAds);
		settings.buttonLikeForCoins = Btn(t, "Like For Coins", settings.LikeForCoins, "LIKE FOR COINS");
		settings.buttonPlusCoins = Btn(t, "Plus Coins", null, "");
		settings.buttonPlusCoinsText = settings.buttonPlusCoins.GetComponentsInChildren<Text>(true)[0];
		settings.unlockAll = Btn(t, "Unlock All", settings.ButtonUnlockAll).gameObject;
		settings.icloud = Label(t, "iCloud", "ICLOUD").gameObject;
		Btn(t, "Cloud Load", settings.CloudLoad, "LOAD FROM CLOUD");
		settings.privacy = Btn(t, "Privacy", settings.ButtonPrivacy).gameObject;
		// The empty caption gives an empty Text child, which becomes the platform subtitle below.
		Button leaderboards = Btn(t, "Leaderboards", settings.Leaderboards, "");
		SocialButtonPlatform platform = leaderboards.gameObject.AddComponent<SocialButtonPlatform>();
		platform.subtitle = leaderboards.GetComponentsInChildren<Text>(true)[0];
		platform.icon = leaderboards.GetComponent<Image>();
		platform.iconGoogle = new Sprite("google play games");
		Btn(t, "Restore", settings.Restore, "RESTORE PURCHASES");
		Btn(t, "More Games", settings.MoreGames);
		Btn(t, "Close", settings.CloseSettings);

		// SocialGPG
		t = social.transform;
		// As with Plus Coins, the empty caption leaves an empty Text for logInText to fill.
		social.logIn = Btn(t, "Log In", social.LogInOut, "");
		social.logInImage = social.logIn.GetComponent<Image>();
		social.logInText = social.logIn.GetComponentsInChildren<Text>(true)[0];
		social.leaderboards = Btn(t, "Leaderboards", social.ShowLeaderboards);
		social.achievements = Btn(t, "Achievements", social.ShowAchievements);
		social.pressedSprite = new Sprite("pressed");
		social.normalSprite = new Sprite("normal");
		Btn(t, "Close", social.CloseSocialPopUp);

		// Offers
		getGolden.priceText = Label(getGolden.transform, "Price");
		Btn(getGolden.transform, "Buy", getGolden.BuyGoldenAuctioneer);
		Btn(getGolden.transform, "Close", getGolden.HidePopUp);
		getUnlockAll.priceText = Label(getUnlockAll.transform, "Price");
		Btn(getUnlockAll.transform, "Buy", getUnlockAll.BuyUnlockAll);
		Btn(getUnlockAll.transform, "Close", getUnlockAll.HidePopUp);
		getRemoveAds.priceText = Label(getRemoveAds.transform, "Price");
		getRemoveAds.infoLocked = Label(getRemoveAds.transform, "Info Locked", "REMOVE ADS?").gameObject;
		getRemoveAds.infoUnlocked = Label(getRemoveAds.transform, "Info Unlocked", "ADS REMOVED").gameObject;
		getRemoveAds.buttonText = Btn(getRemoveAds.transform, "Buy", getRemoveAds.BuyRemoveAds).GetComponentsInChildren<Text>(true)[0];
		Btn(getRemoveAds.transform, "Close", getRemoveAds.HidePopUp);

		// NoVideoError
		Label(noVideo.transform, "Info", "NO VIDEO AVAILABLE, TRY AGAIN LATER");
		Btn(noVideo.transform, "OK", noVideo.CloseNoVideo);

		// RetryGalleryGame
		t = retry.transform;
		Label(t, "Title", "RETRY TO REACH");
		retry.ptsToUnlockText = Label(t, "Points");
		retry.retryFree = Btn(t, "Retry Free", retry.FreeRetryButton, "RETRY").gameObject;
		retry.retryVideo = Btn(t, "Retry Video", retry.WatchAdButton, "WATCH VIDEO TO RETRY").gameObject;
		Btn(t, "Close", retry.CloseButton);

		// Activating the root last switches on every child that was created active, all at once
		// and already wired.
		root.SetActive(true);
		return root;
	}

	/// <summary>
	/// Builds one level as an inactive child of the stage. It holds a curtain, twelve items, a
	/// gallery indicator and a trader with ten body frames, ten mouth anchors and four effect
	/// images, plus a Shadow when withShadow is set. Sprite names are built from nr, so level 2's
	/// first item uses "item 2-1" and "gallery 2-1".
	/// </summary>
	static Level BuildLevel(Transform stage, int nr, bool unlocked, int price, bool withShadow)
	{
		// Number 4 is named Golden Level; the others are Level 1 to Level 3.
		Level level = Add<Level>(stage, nr == 4 ? "Golden Level" : "Level " + nr, false);
		Transform t = level.transform;
		level.nr = nr;
		level.unlocked = unlocked;
		level.price = price;
		level.chair = new Sprite("chair " + nr);
		level.face = new Sprite("face " + nr);
		level.curtain = Add<Image>(t, "Curtain");
		level.curtain.sprite = new Sprite("curtain " + nr);
		level.curtain.gameObject.AddComponent<Animation>();

		level.itemsNew = new List<GameObject>();
		for (int i = 0; i < 12; i++)
		{
			// Names count from 1 but id counts from 0, so "Item 1" has id 0 and "Item 12" has id
			// 11.
			Item item = Add<Item>(t, "Item " + (i + 1));
			item.gameObject.AddComponent<Image>().sprite = new Sprite("item " + nr + "-" + (i + 1));
			item.levelNr = nr;
			item.id = i;
			item.gallerySprite = new Sprite("gallery " + nr + "-" + (i + 1));
			level.itemsNew.Add(item.gameObject);
		}

		level.galleryIndicator = Add<GalleryGameIndicator>(t, "Gallery Indicator");
		level.galleryIndicator.img = level.galleryIndicator.gameObject.AddComponent<Image>();
		level.galleryIndicator.locked = new Sprite("indicator locked");
		level.galleryIndicator.unlocked = new Sprite("indicator unlocked");
		level.galleryIndicator.particles = level.galleryIndicator.gameObject.AddComponent<ParticleSystem>();

		Trader trader = Add<Trader>(t, "Trader");
		level.trader = trader;
		trader.body = trader.gameObject.AddComponent<Image>();
		trader.sprites = new List<Sprite>();
		trader.mouthPlaceholders = new List<RectTransform>();
		// Each body frame index 0 to 9 has a mouth anchor with the same index.
		for (int i = 0; i < 10; i++)
		{
			trader.sprites.Add(new Sprite("auctioneer " + nr + " frame " + i));
			trader.mouthPlaceholders.Add(Node(trader.transform, "Mouth Anchor " + i).transform as RectTransform);
		}
		trader.mouth = Add<Image>(trader.transform, "Mouth");
		trader.effect1 = Add<Image>(trader.transform, "Effect 1");
		trader.effect2 = Add<Image>(trader.transform, "Effect 2");
		trader.effect3 = Add<Image>(trader.transform, "Effect 3");
		trader.effect4 = Add<Image>(trader.transform, "Effect 4");
		trader.tasks = new List<Trader.TraderTask>();
		trader.voiceAChantCount = 2;
		trader.voiceBChantCount = 2;
		trader.voicePresentationCount = 1;
		trader.voiceSoldCount = 1;
		trader.voiceStartCount = 1;

		if (withShadow)
		{
			level.shadow = Add<Shadow>(t, "Shadow");
			level.shadow.body = Add<Image>(level.shadow.transform, "Body");
			level.shadow.item = Add<Image>(level.shadow.transform, "Item");
			level.shadow.item.gameObject.AddComponent<Animator>();
		}
		return level;
	}

	/// <summary>
	/// Each call makes a separate controller carrying one ButtonClick behaviour, so regular and
	/// golden never share behaviour objects.
	/// </summary>
	static RuntimeAnimatorController Controller(string name)
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		c.name = name;
		c.behaviours.Add(new ButtonClick());
		return c;
	}

	/// <summary>
	/// Panel is Add plus a CanvasGroup on the same object.
	/// </summary>
	static T Panel<T>(Transform parent, string name, bool active) where T : GUIplansza
	{
		T panel = Add<T>(parent, name, active);
		panel.gameObject.AddComponent<CanvasGroup>();
		return panel;
	}

	/// <summary>
	/// SetParent with false keeps the new object's local position at zero under the parent. The
	/// active flag is applied only after parenting.
	/// </summary>
	static GameObject Node(Transform parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(Transform parent, string name, bool active = true) where T : Component
	{
		return Node(parent, name, active).AddComponent<T>();
	}

	/// <summary>
	/// The default text is "", so Label(t, "Price") shows nothing until code sets it.
	/// </summary>
	static Text Label(Transform parent, string name, string text = "")
	{
		Text label = Add<Text>(parent, name);
		label.text = text;
		return label;
	}

	static Button Btn(Transform parent, string name, UnityAction onClick, string caption = null)
	{
		Button button = Add<Button>(parent, name);
		button.gameObject.AddComponent<Image>();
		button.gameObject.AddComponent<Animator>().runtimeAnimatorController = regular;
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		// A null caption becomes the upper-cased name, so "Settings" reads SETTINGS. An empty
		// caption stays empty.
		Label(button.transform, "Text", caption ?? name.ToUpper());
		return button;
	}
}
