/*
 * Covers the shop's level choice, the gallery, and gallery games whose goal unlocks an item.
 * Gallery items are saved as GalleryItem_<level>_<index> flags, with level counted from 1 and
 * index from 0, as GalleryItem_1_2 for the third slot shows. StartGalleryGame walks from the menu
 * into a gallery game and returns once its bids are out; tests then reach the goal with Skip To
 * 30k and highest taps, or fall short with Lowest.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop, the gallery and the gallery retry.
public class GalleryTests
{
	static Auctioneer A { get { return Auctioneer.instance; } }

	/// <summary>
	/// Sets flags for indexes 0 to count - 1 of the given level before Boot, so the gallery starts
	/// with that many items unlocked.
	/// </summary>
	static void UnlockItems(int level, int count)
	{
		for (int i = 0; i < count; i++)
		{
			ObscuredPrefs.SetBool("GalleryItem_" + level + "_" + i, true);
		}
	}

	/// <summary>
	/// Read on each call, because every round builds new bid buttons.
	/// </summary>
	static int Lowest()
	{
		return A.bids.Select(b => b.GetComponent<BidButton>().val).Min();
	}

	// From the menu: shop, gallery, slot, sell it; the auction's bids are out when this returns.
	static string StartGalleryGame(string slot)
	{
		// The slot name is its 1-based number, and SELL IT! starts the auction for that slot's
		// item.
		return Harness.Run("wait 3", "tap Shop", "tap Gallery", "wait 1", "tap Slot " + slot, "tap SELL IT!", "wait 4");
	}

	[Fact]
	public void ShopSwitchesToAnUnlockedLevelAndOffersTheLockedGoldenOne()
	{
		Harness.Fresh();
		ObscuredPrefs.SetInt("coins", 7);
		ObscuredPrefs.SetString("levels", "OOXX");
		UnlockItems(2, 1);
		Harness.Boot();
		Harness.Run("wait 3", "tap Shop");
		GUI_Shop shop = GUI_Shop.instance;
		// Seven coins are shown against 10 needed for the next unlock once two levels are open,
		// and the frame starts on the first level button.
		Assert.Equal("NEXT UNLOCK: 7/10", shop.cashText.text);
		Assert.Same(shop.levelButtons[0].transform, shop.frame.transform.parent);
		// levels[2] is locked, so its button is not interactable and tapping Level 3 finds no
		// button.
		Assert.False(shop.levelButtons[2].GetComponent<Button>().interactable);
		Assert.Contains("> no button Level 3", Harness.Run("tap Level 3"));

		// With one item of level 2 saved, the gallery for level 2 puts its frame on slots[1];
		// closing it leaves the shop frame on the second level button.
		Harness.Run("tap Gallery", "tap OK", "tap Close", "tap Level 2", "tap Gallery");
		Assert.Same(GUI_Gallery.instance.slots[1].transform, GUI_Gallery.instance.frame.parent);
		Harness.Run("tap Close");
		Assert.Same(shop.levelButtons[1].transform, shop.frame.transform.parent);
		// Go makes levels[1] current, loads its a2 clips and saves currentLevelNr as 1.
		Harness.Run("tap Go", "wait 1");
		Assert.True(Harness.Active("Main"));
		Assert.Same(A.levels[1], A.currentLevel);
		Assert.True(A.levels[1].gameObject.activeInHierarchy);
		Assert.NotNull(AudioManager.instance.clips.GetByKey("a2 once"));
		Assert.Equal(1, ObscuredPrefs.GetInt("currentLevelNr"));

		// Level 4 is the locked golden level, so tapping it offers the purchase with its price.
		Harness.Run("tap Shop", "tap Level 4");
		Assert.True(Harness.Active("Get Golden Auctioneer"));
		Assert.Equal("$2.99", Harness.Find<GUI_GetGolden>().priceText.text);
	}

	[Fact]
	public void GalleryGameThatReachesItsGoalUnlocksTheItem()
	{
		Harness.Fresh();
		Harness.Boot();
		string output = StartGalleryGame("3");
		// Slot 3 is item index 2, with a goal of 10000. The goals in these tests fit 10000 plus
		// 1000 per item already unlocked: 0 unlocked gives 10000, 1 gives 11000 and 11 give 21000.
		Assert.Contains("REACH 10000", GUIs.instance.Get("Start").GetComponent<GUI_Start>().info.text);
		Assert.True(A.isGalleryGame);
		Assert.Equal(2, ObscuredPrefs.GetInt("GalleryGameItemNr"));

		Harness.Run("tap Skip To 30k");
		Harness.TapHighestBid();
		Harness.TapHighestBid();
		Assert.True(A.currentBid >= 10000);
		// Once currentBid reaches the goal, the bid text takes the color the test expects for a
		// met goal.
		Assert.Equal(new Color(0.917f, 0.764f, 0.267f, 1), A.guiGame.currentBidValue.color);
		Harness.Run("wait 1.7");
		Harness.Run("tap " + Lowest(), "wait 7");
		// Selling after the goal saves the item's flag and counts one item unlocked.
		Assert.True(ObscuredPrefs.GetBool("GalleryItem_1_2"));
		Assert.Equal(1, ObscuredPrefs.GetInt("GalleryItemsUnlocked"));

		Harness.Run("tap Menu", "wait 2");
		GUI_Gallery gallery = GUI_Gallery.instance;
		Assert.True(Harness.Active("Gallery"));
		Assert.False(Harness.Active("Gallery Popup Welcome"));
		Assert.Equal("ITEMS UNLOCKED: 1/12", gallery.itemsUnlockedText.text);
		Assert.Equal("gallery 1-3", gallery.slots[2].GetComponent<Image>().sprite.name);
		// The unlocked slot shows its picture and can no longer be chosen.
		Assert.False(gallery.slots[2].GetComponent<Button>().interactable);
		Assert.Equal(11000, gallery.GetUnlockThreshold());

		Harness.Run("tap Close");
		// Closing the gallery ends gallery mode.
		Assert.False(A.isGalleryGame);
	}

	[Fact]
	public void TheTwelfthItemCompletesTheGalleryAndCountsIt()
	{
		Harness.Fresh();
		UnlockItems(1, 11);
		Harness.Boot();
		StartGalleryGame("12");
		Assert.Contains("REACH 21000", GUIs.instance.Get("Start").GetComponent<GUI_Start>().info.text);
		Harness.Run("tap Skip To 30k");
		Harness.TapHighestBid();
		Harness.TapHighestBid();
		Harness.Run("wait 1.7");
		Harness.Run("tap " + Lowest(), "wait 7");
		// The twelfth item completes the gallery and counts it.
		Assert.Equal(1, ObscuredPrefs.GetInt("GalleriesCompleted"));

		Harness.Run("tap Menu", "wait 2");
		GUI_Gallery gallery = GUI_Gallery.instance;
		Assert.Equal("ITEMS UNLOCKED: 12/12", gallery.itemsUnlockedText.text);
		Assert.True(gallery.popUpReward.activeSelf);
		// The first completed gallery pays 75, marks Gallery_1, frames the gallery as unlocked and
		// hides its play button.
		Assert.Equal("+75", gallery.rewardText.text);
		Assert.Equal(75, (int)A.coins);
		Assert.True(ObscuredPrefs.GetBool("Gallery_1"));
		Assert.Equal(gallery.frameColorUnlocked, gallery.frames[0].color);
		Assert.False(gallery.play.activeSelf);
		Harness.Run("tap OK", "tap Close", "tap Play", "wait 1");
		// A completed first gallery gives levels[0] the gold curtain.
		Assert.Same(A.goldCurtainSprite, A.levels[0].curtain.sprite);
	}

	[Fact]
	public void ALaterCompletedGalleryPaysFiftyCoins()
	{
		Harness.Fresh();
		UnlockItems(1, 12);
		// With one completed gallery already counted, visiting a full gallery pays 50 and raises
		// the count to 2.
		ObscuredPrefs.SetInt("CompletedGalleries", 1);
		Harness.Boot();
		Harness.Run("wait 3", "tap Shop", "tap Gallery", "wait 1");
		Assert.Equal(50, (int)A.coins);
		Assert.Equal(2, ObscuredPrefs.GetInt("CompletedGalleries"));
	}

	[Fact]
	public void GalleryGameFallingShortOffersOneRetryByVideo()
	{
		Harness.Fresh();
		Harness.Boot();
		StartGalleryGame("1");
		// Selling below the goal does not end the game; the retry popup shows the 10000 points
		// needed.
		Harness.Run("tap " + Lowest(), "wait 2");
		Assert.True(Harness.Active("RetryGalleryGame"));
		GUI_RetryGalleryGame retry = Harness.Find<GUI_RetryGalleryGame>();
		Assert.Equal("10000", retry.ptsToUnlockText.text);
		// The free retry is hidden because ads are not removed.
		Assert.False(retry.retryFree.activeSelf);
		Assert.False(A.isGameOver);

		// Retrying by video sets didRetry and restarts at Start, without the item presentation.
		string output = Harness.Run("tap Retry Video", "wait 1");
		Assert.True(output.Contains("[ads] rewarded video ad"), output);
		Assert.True(A.didRetry);
		Assert.True(Harness.Active("Start"));
		output += Harness.Run("wait 3.5");
		Assert.DoesNotContain("item presentation", output);
		Assert.Contains("[sound] a1 start ver 1", output);

		// A second shortfall goes straight to game over, so only one retry is offered.
		Harness.Run("tap " + Lowest(), "wait 6");
		Assert.False(Harness.Active("RetryGalleryGame"));
		Assert.True(A.isGameOver);
		Assert.True(Harness.Active("Game Over"));
	}

	[Fact]
	public void ClosingTheRetryEndsTheGameAsSoldAndAdsRemovedRetryIsFree()
	{
		Harness.Fresh();
		Harness.Boot();
		StartGalleryGame("1");
		Harness.Run("tap " + Lowest(), "wait 2");
		// Closing the retry popup ends the game as a sale.
		string output = Harness.Run("tap Close", "wait 4");
		Assert.Contains("[sound] a1 sold ver 1", output);
		Assert.True(A.isGameOver);
		Assert.True(Harness.Active("Game Over"));

		// With AdsRemoved set, the retry popup offers the free retry, and it restarts the game the
		// same way.
		ObscuredPrefs.SetBool("AdsRemoved", true);
		Harness.Run("tap Menu", "wait 2", "tap SELL IT!", "wait 4");
		Harness.Run("tap " + Lowest(), "wait 2");
		Assert.True(Harness.Find<GUI_RetryGalleryGame>().retryFree.activeSelf);
		Harness.Run("tap Retry Free", "wait 1");
		Assert.True(A.didRetry);
		Assert.True(Harness.Active("Start"));
	}
}
