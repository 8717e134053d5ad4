/*
 * Covers the settings screen, in-app purchases, the games service login, developer shortcuts and
 * the cloud message. Tests that need a successful purchase put a PaidStore into Unibiller.store
 * and put a new Store back in a finally block, so later tests see payments declined again.
 * Settings and saved flags are checked across quit and Boot to show they persist.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Unibill;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Settings, purchases, Google Play Games, developer shortcuts, cloud.
public class SettingsTests
{
	static Auctioneer A { get { return Auctioneer.instance; } }

	// A store that takes the payment: only the tests answer paid.
	class PaidStore : Store
	{
		/// <summary>
		/// Returning true makes each purchase succeed, so the grant of every product can be
		/// checked.
		/// </summary>
		public override bool Pay(PurchasableItem item)
		{
			return true;
		}
	}

	/// <summary>
	/// Looked up on each access because each Boot builds a new settings screen.
	/// </summary>
	static GUI_AuctioneerSettings Settings { get { return Harness.Find<GUI_AuctioneerSettings>(); } }

	[Fact]
	public void SoundOffHoldsAfterARestartAndLikeForCoinsPaysOnce()
	{
		Harness.Fresh();
		Harness.Boot();
		// Turning sound off switches the icon to "audio off" and mutes every source.
		Harness.Run("wait 3", "tap Settings", "tap Sound", "wait 1");
		Assert.Equal("audio off", Settings.audioImage.sprite.name);
		Assert.True(AudioManager.instance.audioSources.All(s => s.audioSource.mute));

		// Like for coins in settings pays 10 once, then its button is gone.
		string output = Harness.Run("tap Like For Coins", "wait 2");
		Assert.Contains("[phone] opens https://social.studio.example/page", output);
		Assert.Equal(10, (int)A.coins);
		Assert.Contains("> no button Like For Coins", Harness.Run("tap Like For Coins"));
		Harness.Run("tap Close", "quit");

		// After a restart, muted sound, the coins and the hidden like button all persist.
		Harness.Boot();
		Harness.Run("wait 3", "tap Settings");
		Assert.Equal("audio off", Settings.audioImage.sprite.name);
		Assert.True(AudioManager.instance.audioSources.All(s => s.audioSource.mute));
		Assert.Equal(10, (int)A.coins);
		Assert.False(Settings.buttonLikeForCoins.gameObject.activeSelf);

		// Sound on unmutes every source again.
		Harness.Run("tap Sound", "wait 1");
		Assert.Equal("audio on", Settings.audioImage.sprite.name);
		Assert.DoesNotContain(AudioManager.instance.audioSources, s => s.audioSource.mute);
		Assert.Contains("[phone] opens http://www.studio.example/privacypolicy", Harness.Run("tap Privacy", "tap More Games"));
		Harness.Run("tap Leaderboards");
		Assert.True(Harness.Active("SocialGPG"));
		Harness.Run("tap Close", "tap No Ads");
		Assert.True(Harness.Active("Get Remove Ads"));
	}

	[Fact]
	public void UnpaidPurchasesUnlockNothingAndRestoreRestoresNothing()
	{
		Harness.Fresh();
		Harness.Boot();
		// Restore tapped within the first 0.6 s fails with a connection alert.
		Assert.Contains("[phone] alert: Failed! Please check your Internet connection", Harness.Run("wait 0.6", "tap Settings", "tap Restore"));

		// Three seconds later, restore shows its loading text, and after 1.5 s it reports 0
		// purchases and hides the text.
		Harness.Run("wait 3", "tap Restore");
		Text loading = Harness.Find<UnibillController>().loadingText;
		Assert.Equal("RESTORING PURCHASES...", loading.text);
		string output = Harness.Run("wait 1.5");
		Assert.True(output.Contains("[store] 0 purchases restored"), output);
		Assert.False(loading.gameObject.activeInHierarchy);

		Harness.Run("tap No Ads");
		Assert.Equal("$1.99", Harness.Find<GUI_GetRemoveAds>().priceText.text);
		// The default store declines, so the waiting text shows and then goes away with nothing
		// granted.
		Harness.Run("tap Buy");
		Assert.Equal("WAITING...", loading.text);
		Assert.True(loading.gameObject.activeInHierarchy);
		Assert.Contains("[store] payment declined", Harness.Run("wait 1.5"));
		Assert.False(loading.gameObject.activeInHierarchy);
		// Tries unlock all and the golden level with the same store; each must be declined.
		Harness.Run("tap Close", "tap Unlock All", "tap Buy", "wait 1.5", "tap Close", "tap Close", "tap Shop", "tap Level 4", "tap Buy", "wait 1.5");

		Assert.False(ObscuredPrefs.GetBool("AdsRemoved"));
		Assert.False(ObscuredPrefs.GetBool("UnlockAll"));
		Assert.False(A.isGoldenAuctioneerUnlocked);
		Assert.False(A.levels[1].unlocked);
		// The golden purchase popup stays open after a declined payment.
		Assert.True(Harness.Active("Get Golden Auctioneer"));
	}

	[Fact]
	public void PaidPurchasesGrantWhatEachProductSells()
	{
		Harness.Fresh();
		Harness.Boot();
		// The PaidStore is swapped in after Boot, and the finally block puts a new Store back even
		// if an assert fails.
		Unibiller.store = new PaidStore();
		try
		{
			// A paid remove-ads purchase sets AdsRemoved, closes its popup and hides the no-ads
			// button.
			Harness.Run("wait 3", "tap Settings", "tap No Ads", "tap Buy", "wait 1.5");
			Assert.True(ObscuredPrefs.GetBool("AdsRemoved"));
			Assert.False(Harness.Active("Get Remove Ads"));
			Assert.False(Settings.buttonNoAds.gameObject.activeSelf);

			// Unlock all opens every level, saves "OOO" and unlocks the golden level too.
			Harness.Run("tap Unlock All", "tap Buy", "wait 1.5");
			Assert.True(A.levels.All(l => l.unlocked));
			Assert.Equal("OOO", ObscuredPrefs.GetString("levels"));
			Assert.True(ObscuredPrefs.GetBool("UnlockAll"));
			Assert.True(A.isGoldenAuctioneerUnlocked);

			Harness.Run("tap Close", "tap Shop", "tap Level 4");
			Assert.Same(A.levelGoldenAuctioneer, GUI_Shop.instance.selectedLevel);
			// A game on the golden level ends on the golden background, with no no-ads button
			// after the earlier purchase.
			Harness.Run("tap Go", "wait 1", "tap Play", "wait 3.5");
			Harness.Run("tap " + A.bids.Select(b => b.GetComponent<BidButton>().val).Min(), "wait 7");
			GUI_GameOver gameOver = Harness.Find<GUI_GameOver>();
			Assert.True(gameOver.backgroundGolden.activeSelf);
			Assert.False(gameOver.buttonNoAds.gameObject.activeSelf);
		}
		finally
		{
			Unibiller.store = new Store();
		}
	}

	[Fact]
	public void PaidGoldenAuctioneerIsUnlockedAndSelectedInTheShop()
	{
		Harness.Fresh();
		Harness.Boot();
		Unibiller.store = new PaidStore();
		try
		{
			// Buying the golden level saves isGoldenUnlocked, closes the popup and moves the shop
			// frame to the golden button.
			Harness.Run("wait 3", "tap Shop", "tap Level 4", "tap Buy", "wait 1.5");
			Assert.True(A.isGoldenAuctioneerUnlocked);
			Assert.True(ObscuredPrefs.GetBool("isGoldenUnlocked"));
			Assert.False(Harness.Active("Get Golden Auctioneer"));
			Assert.Same(A.levelGoldenAuctioneer, GUI_Shop.instance.selectedLevel);
			Assert.Same(GUI_Shop.instance.goldenShopLevelButton.transform, GUI_Shop.instance.frame.transform.parent);
		}
		finally
		{
			Unibiller.store = new Store();
		}
	}

	[Fact]
	public void PlayGamesSignsInReportsTheBestSellAndLogsOut()
	{
		Harness.Fresh();
		Harness.Boot();
		// The player is signed in at boot. A best of 7500 with "OOXX" unlocks the 2000, 7000 and
		// HOUSE2 achievements but not the 15000 one.
		Assert.True(Social.localUser.authenticated);
		ObscuredPrefs.SetInt("highscore", 7500);
		ObscuredPrefs.SetString("levels", "OOXX");
		SocialController.GetInstance().UpdateAchievements();
		SocialController.GetInstance().UpdateLeaderboards();

		Harness.Run("wait 3", "tap Settings", "tap Leaderboards");
		Assert.Equal("LOG OUT", Harness.Find<GUI_SocialGPG>().logInText.text);
		string output = Harness.Run("tap Leaderboards", "tap Achievements");
		Assert.Contains("your best score 7500", output);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_2000, YOUR_ACHIEVEMENT_ID_7000, YOUR_ACHIEVEMENT_ID_HOUSE2", output);
		Assert.DoesNotContain("15000", output);

		// Logging out disables the leaderboards button and relabels it LOG IN; logging in signs in
		// again.
		Harness.Run("tap Log Out", "wait 0.1");
		Assert.False(Social.localUser.authenticated);
		Assert.Equal("LOG IN", Harness.Find<GUI_SocialGPG>().logInText.text);
		Assert.False(Harness.Find<GUI_SocialGPG>().leaderboards.interactable);
		Harness.Run("tap Log In", "wait 0.1");
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void ACancelledLoginIsNotAskedAgainAtBoot()
	{
		Harness.Fresh();
		// A saved CanceledLogin keeps boot from signing in; a fresh data folder signs in again.
		ObscuredPrefs.SetBool("CanceledLogin", true);
		Harness.Boot();
		Assert.False(Social.localUser.authenticated);

		Harness.Fresh();
		Harness.Boot();
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void DeveloperShortcutsAddCoinsRestartAndUnlockTheGallery()
	{
		Harness.Fresh();
		Harness.Boot();
		// Plus Coins saves 99 coins.
		Harness.Run("wait 3", "tap Plus Coins");
		Assert.Equal(99, ObscuredPrefs.GetInt("coins"));

		// Unlock Gallery leaves the first gallery at 11 of 12, one short of complete.
		Harness.Run("tap Unlock Gallery", "tap Shop", "tap Gallery", "wait 1");
		Assert.Equal("ITEMS UNLOCKED: 11/12", GUI_Gallery.instance.itemsUnlockedText.text);

		// Restart Game deletes the coins key, sets GoldenPopupNextTime to 5 and returns to
		// levels[0] on the menu.
		Harness.Run("tap Close", "tap Back", "wait 1", "tap Restart Game", "wait 1");
		Assert.Equal(0, (int)A.coins);
		Assert.False(ObscuredPrefs.HasKey("coins"));
		Assert.Equal(5, ObscuredPrefs.GetInt("GoldenPopupNextTime"));
		Assert.Same(A.levels[0], A.currentLevel);
		Assert.True(Harness.Active("Main"));

		// Skip To 30k sets round 27, and after one highest tap the next bids are above 30000.
		Harness.Run("tap Play", "wait 3.5", "tap Skip To 30k");
		Assert.Equal(27, A.round);
		Harness.TapHighestBid();
		Harness.Run("wait 2");
		Assert.True(A.bids.Select(b => b.GetComponent<BidButton>().val).Max() > 30000);
	}

	[Fact]
	public void CloudSaysItIsNotSupported()
	{
		Harness.Fresh();
		Harness.Boot();
		// Opening settings and tapping Cloud Load both report that the cloud is not supported
		// here.
		Assert.Contains("iCloud not supported on this platform", Harness.Run("wait 3", "tap Settings"));
		Assert.Contains("iCloud not supported on this platform", Harness.Run("tap Cloud Load"));
	}
}
