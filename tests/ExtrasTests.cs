/*
 * Covers what game over and the menu offer beyond the auction: the gift, like for coins, rewarded
 * video, rating, ads, sharing and reminders. Each test seeds counters in ObscuredPrefs before Boot
 * or between games, then plays QuickGame to reach game over and checks buttons, coins and printed
 * lines.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Game-over extras, ads, share and reminders.
public class ExtrasTests
{
	static Auctioneer A { get { return Auctioneer.instance; } }

	/// <summary>
	/// Looked up on each access, since the game-over screen object can change between games and
	/// boots.
	/// </summary>
	static GUI_GameOver GameOver { get { return Harness.Find<GUI_GameOver>(); } }

	// From the menu: a game that sells at once, then its game-over screen.
	static string QuickGame()
	{
		string output = Harness.Run("tap Play", "wait 3.5");
		// Tapping the lowest bid of the first round is a wrong tap, so the item sells at once.
		return output + Harness.Run("tap " + A.bids.Select(b => b.GetComponent<BidButton>().val).Min(), "wait 7");
	}

	[Fact]
	public void GiftPaysFiftyFirstAndComesBackAfterThirtyMinutes()
	{
		Harness.Fresh();
		Harness.Boot();
		Harness.Run("wait 3");
		QuickGame();
		Assert.True(GameOver.buttonGift.gameObject.activeSelf);
		Harness.Run("tap Gift", "wait 1.5");
		// The first gift shows +50. The test expects 45 coins with levels[1] unlocked, which fits
		// 50 less an unlock of 5.
		Assert.Equal("+50", GameOver.buttonPlusCoinsText.text);
		Assert.True(A.levels[1].unlocked);
		Assert.Equal(45, (int)A.coins);
		Assert.Equal(45, ObscuredPrefs.GetInt("coins"));

		DateTime last = DateTime.Parse(ObscuredPrefs.GetString("LastGiftDate"));
		// NextGiftDate is exactly 30 minutes after LastGiftDate.
		Assert.Equal(last.AddMinutes(30), DateTime.Parse(ObscuredPrefs.GetString("NextGiftDate")));
		Harness.Run("tap Menu", "wait 1");
		QuickGame();
		// In the next game the 30 minutes have not passed, so the gift button stays hidden.
		Assert.False(GameOver.buttonGift.gameObject.activeSelf);
	}

	[Fact]
	public void LaterGiftsPayFifteenToTwentyFiveAfterLongerDelays()
	{
		Harness.Fresh();
		// With one gift already opened, each OpenGift is a later gift paying 15 to 25. The delays
		// grow 120, 300, 420 minutes and then stay at 420.
		ObscuredPrefs.SetInt("GiftsOpened", 1);
		Harness.Boot();
		int[] delays = Enumerable.Range(0, 4).Select(i =>
		{
			int bonus = GiftController.instance.OpenGift();
			Assert.InRange(bonus, 15, 25);
			return (int)(DateTime.Parse(ObscuredPrefs.GetString("NextGiftDate")) - DateTime.Parse(ObscuredPrefs.GetString("LastGiftDate"))).TotalMinutes;
		}).ToArray();
		Assert.Equal(new[] { 120, 300, 420, 420 }, delays);
	}

	[Fact]
	public void TheThirteenthGameOffersLikeForCoinsAndOthersTheRewardedVideo()
	{
		Harness.Fresh();
		// 12 games already played make this game the 13th, which offers like for coins.
		ObscuredPrefs.SetInt("GamesPlayed", 12);
		Harness.Boot();
		Harness.Run("wait 3");
		QuickGame();
		Assert.True(GameOver.buttonLikeForCoins.gameObject.activeSelf);
		Assert.Contains("[phone] opens https://m.facebook.com/ixbedor", Harness.Run("tap Like For Coins", "wait 2.5"));
		Assert.Equal("+10", GameOver.buttonPlusCoinsText.text);
		Assert.Equal(5, (int)A.coins);
		// Like for coins pays 10 once; the button is then gone and likeForCoinsUsed is saved.
		Assert.Contains("> no button Like For Coins", Harness.Run("tap Like For Coins"));
		Assert.True(ObscuredPrefs.GetBool("likeForCoinsUsed"));

		// Seeding GamesSinceRewardedVideo to 10 makes the next game-over offer the video; it pays
		// +20, and the game's time scale must be back to 1 afterwards.
		ObscuredPrefs.SetInt("GamesSinceRewardedVideo", 10);
		Harness.Run("tap Menu", "wait 1");
		QuickGame();
		Assert.True(GameOver.buttonVideoForCoins.gameObject.activeSelf);
		string output = Harness.Run("tap Video For Coins", "wait 2");
		Assert.Contains("[ads] rewarded video ad", output);
		Assert.Contains("[analytics] Rewarded Video", output);
		Assert.Equal(15, (int)A.coins);
		Assert.Equal("+20", GameOver.buttonPlusCoinsText.text);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RatePopupComesEveryTwentyFourthGameUntilRated()
	{
		Harness.Fresh();
		// 23 games played make this the 24th, which shows the rate popup; tapping Rate closes it
		// and saves rateClicked.
		ObscuredPrefs.SetInt("GamesPlayed", 23);
		Harness.Boot();
		Harness.Run("wait 3");
		QuickGame();
		Assert.True(Harness.Active("Rate"));
		Assert.Contains("[phone] opens https://play.google.com/store/apps/details?id=com.ixbedor.auctioneer", Harness.Run("tap Rate"));
		Assert.False(Harness.Active("Rate"));
		Assert.True(ObscuredPrefs.GetBool("rateClicked"));

		// 47 games played make the 48th game, also a multiple of 24, but rateClicked keeps the
		// popup away.
		ObscuredPrefs.SetInt("GamesPlayed", 47);
		Harness.Run("tap Menu", "wait 1");
		QuickGame();
		Assert.False(Harness.Active("Rate"));
	}

	[Fact]
	public void AdsShowAtBootInPlayAndEveryFewGamesUnlessRemoved()
	{
		Harness.Fresh();
		// A count of 4 games since the last interstitial makes one show at boot. The game-over
		// interstitial later sets the count back to 0 and restores time scale and volume.
		ObscuredPrefs.SetInt("GamesSinceInterstitial", 4);
		string output = Harness.Boot() + Harness.Run("wait 3");
		Assert.Contains("[ads] Tapdaq interstitial ad", output);
		Assert.Contains("[ads] banner shown at the bottom", Harness.Run("tap Play", "wait 1"));

		output = QuickGame();
		Assert.Contains("[ads] interstitial ad (GameOver)", output);
		Assert.Contains("[ads] banner hidden", output);
		Assert.Equal(0, ObscuredPrefs.GetInt("GamesSinceInterstitial"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);

		// Five gallery visits make leaving the gallery show an interstitial.
		ObscuredPrefs.SetInt("GalleryVisits", 5);
		Assert.Contains("[ads] interstitial ad (Gallery)", Harness.Run("tap Menu", "wait 1", "tap Shop", "tap Gallery", "tap OK", "tap Close"));

		// Once AdsRemoved is set, neither interstitial nor banner shows, even with the game count
		// seeded again.
		ObscuredPrefs.SetBool("AdsRemoved", true);
		ObscuredPrefs.SetInt("GamesSinceInterstitial", 4);
		output = Harness.Run("tap Back", "wait 1", "tap Play", "wait 1") + QuickGame();
		Assert.False(output.Contains("interstitial"), output);
		Assert.DoesNotContain("banner shown", output);
	}

	[Fact]
	public void NoVideoReadyShowsTheNoVideoPopup()
	{
		Harness.Fresh();
		Harness.Boot();
		Harness.Run("wait 3");
		// Asked twice with no video ready, the ads controller shows the NoVideoError popup, which
		// OK closes.
		AdsController.GetInstance().ShowRewardedVideoCoins(0f);
		AdsController.GetInstance().ShowRewardedVideoCoins(0f);
		Harness.Run("wait 0.1");
		Assert.True(Harness.Active("NoVideoError"));
		Harness.Run("tap OK");
		Assert.False(Harness.Active("NoVideoError"));
	}

	[Fact]
	public void ShareSavesAScreenshotAndOpensTheShareSheet()
	{
		Harness.Fresh();
		Harness.Boot();
		Harness.Run("wait 3");
		QuickGame();
		string output = Harness.Run("tap Share", "wait 0.1");
		// Exactly one png is saved in the data folder. Its leading bytes and the eight bytes from
		// offset 16 are compared against fixed tables.
		string png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
		byte[] bytes = File.ReadAllBytes(png);
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, bytes.Take(8));
		Assert.Equal(new byte[] { 0, 0, 2, 208, 0, 0, 5, 0 }, bytes.Skip(16).Take(8));
		Assert.Contains("[phone] share sheet \"SHARE IT!\": android.intent.action.SEND", output);
		// The share intent carries the screenshot's file path and a text with the final
		// currentBid.
		Assert.Contains("android.intent.extra.STREAM: file://" + png, output);
		Assert.Contains("I just scored " + A.currentBid + " in AUCTIONEER", output);
		Assert.Contains("[analytics] Shared", output);
	}

	[Fact]
	public void LeavingSchedulesTheRemindersAndComingBackCancelsThem()
	{
		Harness.Fresh();
		Harness.Boot();
		// Pausing schedules reminders 1 and 6, at 3600 s and 21600 s, and a daily repeating
		// reminder 0; resuming cancels them all.
		string output = Harness.Run("wait 1", "pause");
		Assert.Contains("[phone] notification 1 scheduled in 3600 s: ", output);
		Assert.Contains("[phone] notification 6 scheduled in 21600 s: ", output);
		Assert.Contains("[phone] notification 0 scheduled in 86400 s, repeating every 86400 s: ", output);
		Assert.Contains("[phone] all notifications cancelled", Harness.Run("resume"));
	}
}
