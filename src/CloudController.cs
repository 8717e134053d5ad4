/*
 * Merges saved progress between ObscuredPrefs and JCloudData. It keeps the higher value of each
 * counter, the level string with more 'O' characters, and any flag that is set on either side. The
 * public SaveProgress and LoadProgress only write a log message. The private SavePrefs pushes
 * local data up and LoadPrefs pulls cloud data down, by the same rules in mirror form. Gallery
 * keys are built from Auctioneer.instance.levels, so that instance must exist before either merge
 * runs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

static public class CloudController {

	static public void SaveProgress () {
		Debug.Log("iCloud not supported on this platform");
	}

	static public void LoadProgress () {
		Debug.Log("iCloud not supported on this platform");
	}

	/// <summary>
	/// In the push direction a cloud counter is written only when the local one is larger, so a
	/// fresh install holding zeros cannot lower progress already stored in the cloud.
	/// </summary>
	static void SavePrefs () {
		// LEVELS
		SaveLevels();

		// GALLERY
		SaveGalleryItems();

		// Completed Galleries
		SaveCompletedGalleries();

		// MAX STATS
		int localGamesPlayed = ObscuredPrefs.GetInt("GamesPlayed");
		int cloudGamesPlayed = JCloudData.GetInt("GamesPlayed");
		if ( localGamesPlayed > cloudGamesPlayed ) {
			JCloudData.SetInt("GamesPlayed", localGamesPlayed);
		}
		
		int localHighscore = ObscuredPrefs.GetInt("highscore");
		int cloudHighscore = JCloudData.GetInt("highscore");
		if ( localHighscore > cloudHighscore ) {
			JCloudData.SetInt("highscore", localHighscore);
		}

		int localGiftsOpened = ObscuredPrefs.GetInt("GiftsOpened");
		int cloudGiftsOpened = JCloudData.GetInt("GiftsOpened");
		if ( localGiftsOpened > cloudGiftsOpened ) {
			JCloudData.SetInt("GiftsOpened", localGiftsOpened);
		}
		
		int localCompletedGalleries = ObscuredPrefs.GetInt("CompletedGalleries");
		int cloudCompletedGalleries = JCloudData.GetInt("CompletedGalleries");
		if ( localCompletedGalleries > cloudCompletedGalleries ) {
			JCloudData.SetInt("CompletedGalleries", localCompletedGalleries);
		}
		
		// BOOLS
		bool localLikeForCoins = ObscuredPrefs.GetBool("likeForCoinsUsed");
		// Flags are one-way: a set local flag writes 1, and a cleared local flag leaves the cloud
		// value as it is.
		if ( localLikeForCoins ) {
			JCloudData.SetInt("likeForCoinsUsed", 1);
		}
		
		bool localAdsRemoved = ObscuredPrefs.GetBool("AdsRemoved");
		if ( localAdsRemoved ) {
			JCloudData.SetInt("AdsRemoved", 1);
		}
		
		bool localGoldenUnlocked = ObscuredPrefs.GetBool("isGoldenUnlocked");
		if ( localGoldenUnlocked ) {
			JCloudData.SetInt("isGoldenUnlocked", 1);
		}
		
		bool localUnlockAll = ObscuredPrefs.GetBool("UnlockAll");
		if ( localUnlockAll ) {
			JCloudData.SetInt("UnlockAll", 1);
		}
	}

	// Loads ALL cloud data to prefs
	static void LoadPrefs () {
		// LEVELS
		LoadLevels();

		// GALLERY
		LoadGalleryItems();

		// Completed Galleries
		LoadCompletedGalleries();

		// MAX STATS
		int localGamesPlayed = ObscuredPrefs.GetInt("GamesPlayed");
		int cloudGamesPlayed = JCloudData.GetInt("GamesPlayed");
		if ( cloudGamesPlayed > localGamesPlayed ) {
			ObscuredPrefs.SetInt("GamesPlayed", cloudGamesPlayed);
		}
		
		int localHighscore = ObscuredPrefs.GetInt("highscore");
		int cloudHighscore = JCloudData.GetInt("highscore");
		if ( cloudHighscore > localHighscore ) {
			ObscuredPrefs.SetInt("highscore", cloudHighscore);
		}

		int localGiftsOpened = ObscuredPrefs.GetInt("GiftsOpened");
		int cloudGiftsOpened = JCloudData.GetInt("GiftsOpened");
		if ( cloudGiftsOpened > localGiftsOpened ) {
			ObscuredPrefs.SetInt("GiftsOpened", cloudGiftsOpened);
		}
		
		int localCompletedGalleries = ObscuredPrefs.GetInt("CompletedGalleries");
		int cloudCompletedGalleries = JCloudData.GetInt("CompletedGalleries");
		if ( cloudCompletedGalleries > localCompletedGalleries ) {
			ObscuredPrefs.SetInt("CompletedGalleries", cloudCompletedGalleries);
		}
		
		// BOOLS
		int cloudLikeForCoins = JCloudData.GetInt("likeForCoinsUsed");
		// Only an exact 1 sets the local flag; any other value leaves it unchanged, so loading
		// never clears a flag.
		if ( cloudLikeForCoins == 1 ) {
			ObscuredPrefs.SetBool("likeForCoinsUsed", true);
		}
		
		int cloudAdsRemoved = JCloudData.GetInt("AdsRemoved");
		if ( cloudAdsRemoved == 1 ) {
			ObscuredPrefs.SetBool("AdsRemoved", true);
		}
		
		int cloudGoldenUnlocked = JCloudData.GetInt("isGoldenUnlocked");
		if ( cloudGoldenUnlocked == 1 ) {
			ObscuredPrefs.SetBool("isGoldenUnlocked", true);
		}
		
		int cloudUnlockAll = JCloudData.GetInt("UnlockAll");
		if ( cloudUnlockAll == 1 ) {
			ObscuredPrefs.SetBool("UnlockAll", true);
		}
	}

	/// <summary>
	/// Progress is measured by counting 'O' characters, and the string with more of them replaces
	/// the other whole. For example, three in prefs against two in the cloud copies the local
	/// string up; a tie writes nothing.
	/// </summary>
	static void SaveLevels() {
		string localLevels = ObscuredPrefs.GetString("levels");
		int localOpen = 0;
		for ( int i = 0; i < localLevels.Length; i++) {
			if ( localLevels[i] == 'O' ) {
				localOpen++;
			}
		}
		
		string cloudLevels = JCloudData.GetString("levels");
		int cloudOpen = 0;
		for ( int i = 0; i < cloudLevels.Length; i++) {
			if ( cloudLevels[i] == 'O' ) {
				cloudOpen++;
			}
		}
		
		Debug.Log("Unlocked levels amount PREFS = " + localOpen);
		Debug.Log("Unlocked levels amount CLOUD = " + cloudOpen);
		if ( localOpen > cloudOpen ) {
			JCloudData.SetString("levels", localLevels);
		}
	}

	static void LoadLevels () {
		string localLevels = ObscuredPrefs.GetString("levels");
		int localOpen = 0;
		for ( int i = 0; i < localLevels.Length; i++) {
			if ( localLevels[i] == 'O' ) {
				localOpen++;
			}
		}
		
		string cloudLevels = JCloudData.GetString("levels");
		int cloudOpen = 0;
		for ( int i = 0; i < cloudLevels.Length; i++) {
			if ( cloudLevels[i] == 'O' ) {
				cloudOpen++;
			}
		}
		
		Debug.Log("Unlocked levels amount PREFS = " + localOpen);
		Debug.Log("Unlocked levels amount CLOUD = " + cloudOpen);
		// This mirrors SaveLevels: the cloud string wins only with strictly more 'O' characters.
		if ( cloudOpen > localOpen ) {
			ObscuredPrefs.SetString("levels", cloudLevels);
		}
	}

	static void SaveGalleryItems() {
		// Loops over levels 0 through levels.Count inclusive, with 13 slots each. With 5 levels
		// that makes 6 × 13 = 78 GalleryItem_<level>_<slot> keys, the same format
		// GUI_Gallery.IsItemUnlocked reads.
		for ( int l = 0; l < Auctioneer.instance.levels.Count+1; l++) {
			for ( int i = 0; i < 13; i++) {
				string prefName = "GalleryItem_" + l + "_" + i;
				if ( ObscuredPrefs.GetBool(prefName) ) {
					JCloudData.SetInt(prefName, 1);
				}
			}
		}
	}

	static void LoadGalleryItems() {
		for ( int l = 0; l < Auctioneer.instance.levels.Count+1; l++) {
			for ( int i = 0; i < 13; i++) {
				string prefName = "GalleryItem_" + l + "_" + i;
				if ( JCloudData.GetInt(prefName) == 1 ) {
					ObscuredPrefs.SetBool(prefName, true);
				}
			}
		}
	}

	static void SaveCompletedGalleries() {
		// Gallery_<level> marks a level's gallery as completed, and only set flags are copied.
		for ( int l = 0; l < Auctioneer.instance.levels.Count+1; l++) {
			if ( ObscuredPrefs.GetBool("Gallery_" + l) ) {
				JCloudData.SetInt("Gallery_" + l, 1);
			}
		}
	}

	static void LoadCompletedGalleries() {
		for ( int l = 0; l < Auctioneer.instance.levels.Count+1; l++) {
			if ( JCloudData.GetInt("Gallery_" + l) == 1 ) {
				ObscuredPrefs.SetBool("Gallery_" + l, true);
			}
		}
	}
}
