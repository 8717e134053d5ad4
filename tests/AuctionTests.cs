/*
 * Drives whole games through Harness and checks what they print, the Auctioneer singleton's fields
 * and the saved ObscuredPrefs. Each test starts from a fresh data folder, boots, then types tap,
 * wait and key commands. PlayGame is the shared route from the menu to game over: it starts play,
 * taps the highest bid once per round, then taps the lowest bid to end the auction. Tests that
 * restart type quit and call Boot again on the same data folder, so saved values carry over while
 * Harness.Boot clears the static fields.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Boot, an auction, game over, back button and quit.
public class AuctionTests
{
	/// <summary>
	/// Read on every access rather than kept, because Harness.Boot clears static fields and the
	/// instance seen before a restart is no longer the one in use.
	/// </summary>
	static Auctioneer A { get { return Auctioneer.instance; } }

	// Play, bids out, then the highest bid of each round tapped n times, then a wrong tap.
	static string PlayGame(int rounds, bool skipTo30k = false)
	{
		// The wait lets the start screen run out so the first round's bids are on screen before
		// any tap.
		string output = Harness.Run("tap Play", "wait 3.5");
		if (skipTo30k)
		{
			// Jumps the auction ahead; the developer test in SettingsTests shows that round is 27
			// right after this tap.
			output += Harness.Run("tap Skip To 30k");
		}
		for (int i = 0; i < rounds; i++)
		{
			// Each TapHighestBid waits 1.7 s for the round's bids, then taps their maximum value,
			// which raises currentBid and opens the next round.
			output += Harness.TapHighestBid();
		}
		output += Harness.Run("wait 1.7");
		// Read after the wait, because the bid buttons of the last round only exist once it has
		// shown them.
		int lowest = A.bids.Select(b => b.GetComponent<BidButton>().val).Min();
		// Any bid other than the highest counts as a wrong tap, so tapping the minimum sells the
		// item; the 7 s wait runs through the sale to the game-over screen.
		return output + Harness.Run("tap " + lowest, "wait 7");
	}

	[Fact]
	public void BootLoadsSavedProgressAndOpensTheMenuOverTheCurrentLevel()
	{
		Harness.Fresh();
		// Written before Boot so the game loads them. With "OOXX" the asserts below expect
		// levels[1] unlocked and levels[2] locked, and currentLevelNr 1 makes levels[1] the
		// current level.
		ObscuredPrefs.SetInt("highscore", 1234);
		ObscuredPrefs.SetInt("coins", 7);
		ObscuredPrefs.SetString("levels", "OOXX");
		ObscuredPrefs.SetInt("currentLevelNr", 1);
		ObscuredPrefs.SetInt("GamesPlayed", 3);
		// GamesPlayed and UnlockAllPopupNextTime are both 3 here, and the test expects the Get
		// Unlock All popup over the menu after boot.
		ObscuredPrefs.SetInt("UnlockAllPopupNextTime", 3);
		ObscuredPrefs.Save();

		string output = Harness.Boot() + Harness.Run("wait 3");

		Assert.Equal(1234, A.highScore);
		Assert.Equal(7, (int)A.coins);
		Assert.True(A.levels[1].unlocked);
		Assert.False(A.levels[2].unlocked);
		Assert.Same(A.levels[1], A.currentLevel);
		Assert.True(A.levels[1].gameObject.activeInHierarchy);
		Assert.True(Harness.Active("Main"));
		Assert.True(Harness.Active("Get Unlock All"));
		// Distinct keeps a buyer listed twice from being counted twice; 40 visible buyers is what
		// the test expects on this level.
		Assert.Equal(40, A.buyers.Distinct().Count(b => b.gameObject.activeInHierarchy));
		Assert.Contains("Go to main menu", output);
		Assert.Contains("[sound] menu music", output);

		// A panel shown again while it fades out stays shown.
		GUIs.instance.SetActiveGUI("Black", true, GUIs.Transition.Cut, 0);
		// The fade-out is still running when the panel is shown again, so the later show must win
		// over the pending hide once the 1 s wait has passed both fades.
		GUIs.instance.SetActiveGUI("Black", false, GUIs.Transition.Fade, 0.5f);
		GUIs.instance.SetActiveGUI("Black", true, GUIs.Transition.Fade, 0.5f);
		Harness.Run("wait 1");
		Assert.True(Harness.Active("Black"));
	}

	[Fact]
	public void AStoppedClipsTaskLeavesItsSlotAloneAndAFadedInClipFreesItsSlot()
	{
		Harness.Fresh();
		Harness.Boot();
		AudioManager audio = AudioManager.instance;
		// Stops hammer_hit 0.1 s in, then starts crowd ambient with a third argument of true.
		// Stopping it must leave no source playing it, even though the stopped clip's task is
		// still pending.
		audio.Play("hammer_hit");
		Harness.Run("wait 0.1");
		audio.Stop("hammer_hit");
		audio.Play("crowd ambient", 0, true);
		Harness.Run("wait 2");
		audio.Stop("crowd ambient");
		Assert.DoesNotContain(audio.audioSources, a => a.audioSource.isPlaying && a.clipName == "crowd ambient");

		// Stops the source that Play returned at once; the next second must run without a
		// NullReferenceException. StopAll must likewise keep good_answer from being announced
		// afterwards.
		audio.Stop(audio.Play("wrong_answer", 0.5f).audioSource);
		Assert.DoesNotContain("NullReferenceException", Harness.Run("wait 1"));
		audio.Play("good_answer", 0.5f);
		audio.StopAll();
		Assert.DoesNotContain("[sound] good_answer", Harness.Run("wait 1"));

		// After a 0.1 s fade-in and a 2 s wait, no slot may still be marked not wolne for
		// hammer_hit.
		audio.FadeIn("hammer_hit", 0.1f);
		Harness.Run("wait 2");
		Assert.DoesNotContain(audio.audioSources, a => !a.wolne && a.clipName == "hammer_hit");
	}

	[Fact]
	public void AnAuctionRaisesTheBidOnTheHighestTapAndSellsOnAWrongOne()
	{
		Harness.Fresh();
		Harness.Boot();
		Harness.Run("wait 3", "tap Play", "wait 1");
		Assert.True(Harness.Active("Start"));
		// One second into the start screen, the countdown text reads 2.
		Assert.Equal("2", Harness.Find<GUI_Start>().counter.text);

		string output = Harness.Run("wait 4");
		// The first round offers two bids, and look prints each Bid(Clone) button with its value.
		Assert.Equal(2, A.bids.Count);
		int highest = A.bids.Select(b => b.GetComponent<BidButton>().val).Max();
		Assert.Contains("[Bid(Clone)] " + highest, Harness.Run("look"));

		// Tapping the highest bid makes it currentBid and shows it, and the next round offers
		// three bids, one more than the first.
		Harness.Run("tap " + highest, "wait 2");
		Assert.Equal(highest, A.currentBid);
		Assert.Equal(highest.ToString(), A.guiGame.currentBidValue.text);
		Assert.True(A.guiGame.currentBidValue.gameObject.activeInHierarchy);
		Assert.Equal(3, A.bids.Count);

		int lowest = A.bids.Select(b => b.GetComponent<BidButton>().val).Min();
		// The output of the whole round is gathered so that the once, sold and hammer sounds can
		// be checked together.
		output += Harness.Run("wait 2.5") + Harness.Run("tap " + lowest, "wait 5");
		Assert.Contains("[sound] a1 once", output);
		Assert.Contains("[sound] a1 sold ver 1", output);
		Assert.Contains("[sound] hammer_hit", output);
		Assert.Equal("SOLD!", A.guiGame.currentBidValue.text);
		Assert.True(Harness.Active("Game Over"));
		// Back on the menu, nothing on screen may still read SOLD!.
		Assert.DoesNotContain("SOLD!", Harness.Run("tap Menu", "wait 2", "look"));
	}

	[Fact]
	public void TimeRunningOutSaysOnceTwiceAndSells()
	{
		Harness.Fresh();
		Harness.Boot();
		// Twelve seconds with no tap let the time run out, which calls once and twice and ends the
		// game.
		string output = Harness.Run("wait 3", "tap Play", "wait 12");
		Assert.Contains("[sound] a1 once", output);
		Assert.Contains("[sound] a1 twice", output);
		Assert.True(A.isGameOver);
		Assert.True(Harness.Active("Game Over"));
	}

	[Fact]
	public void GameOverShowsTheScoreSavesTheBestSellAndPaysCoins()
	{
		Harness.Fresh();
		Harness.Boot();
		Harness.Run("wait 3");
		// Skipping to 30k and two highest taps give a score above coin3Threshold, which pays 3
		// coins; "3/5" shows them against the next unlock.
		PlayGame(2, true);
		int score = A.currentBid;
		Assert.True(score > A.coin3Threshold);
		GUI_GameOver gameOver = Harness.Find<GUI_GameOver>();
		Assert.Equal(score.ToString(), gameOver.scoreValue.text);
		Assert.Equal("NEW BEST SELL!", gameOver.bestSellText.text);
		Assert.Equal(score, ObscuredPrefs.GetInt("highscore"));
		Assert.Equal(3, (int)A.coins);
		Assert.Equal("3/5", gameOver.cashText.text);
		Assert.True(gameOver.bubble.activeSelf);

		// A restart keeps the best sell; a lower score shows it.
		Harness.Run("quit");
		Harness.Boot();
		Harness.Run("wait 3");
		Assert.Equal(score, A.highScore);
		Assert.Equal(3, (int)A.coins);
		// No rounds: the first wrong tap sells far below the saved best, so the screen shows the
		// old best instead of a new one.
		PlayGame(0);
		Assert.Equal("BEST SELL:", Harness.Find<GUI_GameOver>().bestSellText.text);
		Assert.Equal(score.ToString(), Harness.Find<GUI_GameOver>().bestSellValue.text);
	}

	[Fact]
	public void CoinsComeByThresholdsAndDoubleOnTheGoldenLevel()
	{
		Harness.Fresh();
		Harness.Boot();
		int[] bids = { A.coin1Threshold, A.coin1Threshold + 1, A.coin2Threshold + 1, A.coin3Threshold + 1 };
		// coinsInCurrentGame is cleared before each case. Exactly coin1Threshold pays 0, one above
		// it 1, one above coin2Threshold 2 and one above coin3Threshold 3.
		Assert.Equal(new[] { 0, 1, 2, 3 }, bids.Select(bid => { A.coinsInCurrentGame = 0; A.currentBid = bid; A.GetCoins(); return (int)A.coinsInCurrentGame; }));
		A.currentLevel = A.levelGoldenAuctioneer;
		// currentBid is still coin3Threshold + 1 from the last case, and on the golden level the
		// test expects 6, twice the 3 of the normal level.
		A.GetCoins();
		Assert.Equal(6, (int)A.coinsInCurrentGame);
	}

	[Fact]
	public void EnoughCoinsAtGameOverUnlockTheNextLevelWithItsPopup()
	{
		Harness.Fresh();
		ObscuredPrefs.SetInt("coins", 4);
		Harness.Boot();
		Harness.Run("wait 3");
		PlayGame(2, true);
		Assert.True(A.levels[1].unlocked);
		Assert.Same(A.levels[1], A.currentLevel);
		// 4 saved coins plus 3 earned make 7; unlocking levels[1] leaves 2, so the unlock took 5.
		Assert.Equal(2, (int)A.coins);
		Assert.True(Harness.Active("Popup New Unlock"));
		Assert.Equal("OOXX", ObscuredPrefs.GetString("levels"));

		// The unlock and the level choice must survive quit and a new Boot.
		Harness.Run("tap OK", "tap Menu", "wait 2", "quit");
		Harness.Boot();
		Harness.Run("wait 3");
		Assert.True(A.levels[1].unlocked);
		Assert.Same(A.levels[1], A.currentLevel);
	}

	[Fact]
	public void BackButtonClosesPopupsAsksToQuitOnTheMenuAndQuitEnds()
	{
		Harness.Fresh();
		Harness.Boot();
		// Escape closes an open popup such as Settings; on the bare menu it opens Quit, and a
		// second Escape closes Quit again.
		Harness.Run("wait 3", "tap Settings", "key Escape");
		Assert.False(Harness.Active("Settings"));
		Harness.Run("key Escape");
		Assert.True(Harness.Active("Quit"));
		Harness.Run("key Escape");
		Assert.False(Harness.Active("Quit"));

		// During the start screen Escape is refused with a toast, and the game stays on Start.
		Assert.Contains("[phone] toast: Back button is not available on this screen", Harness.Run("tap Play", "wait 0.5", "key Escape"));
		Assert.True(Harness.Active("Start"));

		// After the game runs out, Escape leads back to the menu, where the Get Unlock All popup
		// shows.
		Harness.Run("wait 15", "key Escape", "wait 1");
		Assert.True(Harness.Active("Main"));
		Assert.True(Harness.Active("Get Unlock All"));
		Harness.Run("key Escape", "key Escape");
		Assert.False(Harness.Active("Get Unlock All"));
		Harness.Run("tap Quit");
		// Quit ends the engine loop, and the saved prefs are written to prefs.json in the data
		// folder.
		Assert.True(EngineLoop.quit);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "prefs.json")));
	}
}
