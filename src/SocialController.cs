/*
 * Connects the game to Google Play Games. It signs the player in, reports the stored high score to
 * one leaderboard, unlocks achievements from saved progress, and opens the leaderboard and
 * achievement screens. One instance is kept across scene loads. Awake activates the platform and
 * tries to sign in unless a failed attempt is recorded in the CanceledLogin pref. Score and
 * achievement updates read counts from ObscuredPrefs and do nothing while signed out, while the
 * show methods try to sign in first.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using CodeStage.AntiCheat.ObscuredTypes;

public class SocialController : MonoBehaviour {

	const string LEADERBOARD_ID_BEST = "YOUR_LEADERBOARD_ID_BEST";

	/// <summary>
	/// Each achievement is named for the threshold that unlocks it: plain numbers are high scores,
	/// HOUSE ones are unlocked-level counts and GALLERY ones are completed galleries.
	/// </summary>
	const string ACHIEVEMENT_2000 = "YOUR_ACHIEVEMENT_ID_2000";
	const string ACHIEVEMENT_7000 = "YOUR_ACHIEVEMENT_ID_7000";
	const string ACHIEVEMENT_15000 = "YOUR_ACHIEVEMENT_ID_15000";
	const string ACHIEVEMENT_50000 = "YOUR_ACHIEVEMENT_ID_50000";
	const string ACHIEVEMENT_100000 = "com.ixbedor.auctioneer.100000";
	const string ACHIEVEMENT_500000 = "com.ixbedor.auctioneer.500000";
	const string ACHIEVEMENT_1000000 = "com.ixbedor.auctioneer.1000000";

	const string ACHIEVEMENT_HOUSE2 = "YOUR_ACHIEVEMENT_ID_HOUSE2";
	const string ACHIEVEMENT_HOUSE4 = "YOUR_ACHIEVEMENT_ID_HOUSE4";
	const string ACHIEVEMENT_HOUSE8 = "YOUR_ACHIEVEMENT_ID_HOUSE8";
	const string ACHIEVEMENT_HOUSE14 = "com.ixbedor.auctioneer.house14";

	const string ACHIEVEMENT_ITEM = "com.ixbedor.auctioneer.item";

	const string ACHIEVEMENT_GALLERY1 = "com.ixbedor.auctioneer.gallery1";
	const string ACHIEVEMENT_GALLERY4 = "com.ixbedor.auctioneer.gallery4";
	const string ACHIEVEMENT_GALLERY8 = "com.ixbedor.auctioneer.gallery8";
	const string ACHIEVEMENT_GALLERY16 = "com.ixbedor.auctioneer.gallery16";

	static SocialController instance;

	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}

		PlayGamesPlatform.Activate ();
		// Once a failure is stored, automatic sign-in is skipped on later launches. LogIn,
		// ShowLeaderboard and ShowAchievements still attempt it.
		if ((Social.localUser.authenticated == false) && (ObscuredPrefs.GetBool ("CanceledLogin") == false)) {
			Auth ();
		}
	}

	void Start () {
		GetUnlockedLevelsAmount ();
	}

	void Auth () {
		// A success clears the stored failure so later launches sign in again. A failure stores it
		// and shows a toast.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
					ObscuredPrefs.SetBool ("CanceledLogin", false);
			} else {
				Debug.Log ("You've failed to log in");

				ShowNativeAuthError ();
				ObscuredPrefs.SetBool ("CanceledLogin", true);
		  }
		});
		}

	void ShowNativeAuthError () {
		UnityAndroidExtras.instance.makeToast ("Failed to sign in. Please check your network connection and try again", 1);
	}

	public void UpdateLeaderboards () {
		if (Social.localUser.authenticated) {
			// Reports the saved best score, not the score of the game just played.
			ReportScore (ObscuredPrefs.GetInt("highscore"), LEADERBOARD_ID_BEST);
		} else {
			Debug.Log ("Cannot report score to leaderboard. User not authenticated");
		}
	}

	public void UpdateAchievements () {

		if (Social.localUser.authenticated) {

			int highscore = ObscuredPrefs.GetInt ("highscore");
			int unlockedLevels = GetUnlockedLevelsAmount ();
			int itemsUnlocked = ObscuredPrefs.GetInt ("GalleryItemsUnlocked");
			int galleriesCompleted = ObscuredPrefs.GetInt ("GalleriesCompleted");

			// Each threshold is checked on its own, so a score of 60000 unlocks the 2000, 7000,
			// 15000 and 50000 achievements in one call. Later calls report them again.
			if (highscore >= 2000) {
				UnlockAchievement (ACHIEVEMENT_2000);
			}
			if (highscore >= 7000) {
				UnlockAchievement (ACHIEVEMENT_7000);
			}
			if (highscore >= 15000) {
				UnlockAchievement (ACHIEVEMENT_15000);
			}
			if (highscore >= 50000) {
				UnlockAchievement (ACHIEVEMENT_50000);
			}
			if (highscore >= 100000) {
				UnlockAchievement (ACHIEVEMENT_100000);
			}
			if (highscore >= 500000) {
				UnlockAchievement (ACHIEVEMENT_500000);
			}
			if (highscore >= 1000000) {
				UnlockAchievement (ACHIEVEMENT_1000000);
			}

			if (unlockedLevels >= 2) {
				UnlockAchievement (ACHIEVEMENT_HOUSE2);
			}
			if (unlockedLevels >= 4) {
				UnlockAchievement (ACHIEVEMENT_HOUSE4);
			}
			if (unlockedLevels >= 8) {
				UnlockAchievement (ACHIEVEMENT_HOUSE8);
			}
			if (unlockedLevels >= 14) {
				UnlockAchievement (ACHIEVEMENT_HOUSE14);
			}

			// A single unlocked gallery item is enough for this one.
			if (itemsUnlocked > 0) {
				UnlockAchievement (ACHIEVEMENT_ITEM);
			}

			if (galleriesCompleted >= 1) {
				UnlockAchievement (ACHIEVEMENT_GALLERY1);
			}
			if (galleriesCompleted >= 4) {
				UnlockAchievement (ACHIEVEMENT_GALLERY4);
			}
			if (galleriesCompleted >= 8) {
				UnlockAchievement (ACHIEVEMENT_GALLERY8);
			}
			if (galleriesCompleted >= 16) {
				UnlockAchievement (ACHIEVEMENT_GALLERY16);
			}
		}
	}

	int GetUnlockedLevelsAmount () {
		// Counts the 'O' characters in the levels string; for example, "OOXO" gives 3.
		char[] chars = ObscuredPrefs.GetString ("levels").ToCharArray ();
		int unlockedLevels = 0;

		for (int i = 0; i < chars.Length; i++) {
			if (chars [i] == 'O') {
				unlockedLevels++;
			}
		}
		return unlockedLevels;
	}

	public void UnlockAchievement (string achievementID) {
		// Progress 100 marks the achievement as fully unlocked. The callback only logs the result,
		// so a failure is not retried here.
		Social.ReportProgress (achievementID, 100, (bool result) => {
			if (result) {
				Debug.Log ("Successfully reported achievement progress " + achievementID);
			} else {
				Debug.Log ("Failed to report achievement " + achievementID);
			}
		});
	}

	public void ReportScore (long score, string leaderboardID) {

		Debug.Log ("Reporting score " + score + " on leaderboard " + leaderboardID);
		Social.ReportScore (score, leaderboardID, (bool success) => {
			Debug.Log (success ? "Reported score successfully" : "Failed to report score");
			Debug.Log ("Reported Score: " + score);
		});
	}


	public void ShowLeaderboard () {
		
		// When signed out, a sign-in is attempted and the leaderboard opens only if it succeeds.
		// The cast relies on the platform activated in Awake being the active one.
		if (Social.localUser.authenticated) {
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (LEADERBOARD_ID_BEST);
		} else {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (LEADERBOARD_ID_BEST);
				} else {
						ShowNativeAuthError ();
				}
			});
		}
	}


	public void ShowAchievements () {

		// Uses the same sign-in-then-show flow as ShowLeaderboard, for the achievements screen.
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).ShowAchievementsUI ();
		} else {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					((PlayGamesPlatform)Social.Active).ShowAchievementsUI ();
				} else {
						ShowNativeAuthError ();
				}
			});
		}
	}


	public void LogIn () {
		// Unlike Auth, this leaves the CanceledLogin pref unchanged.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log ("You've logged in");
			} else {
				Debug.Log ("You've failed to log in");
					ShowNativeAuthError ();
			}
		});
	} 
	public void LogOut () {
		// Does not touch CanceledLogin, so the next launch still tries to sign in unless a failure
		// was stored.
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut ();
	}

	public static SocialController GetInstance () {
		return instance;
	}
}
