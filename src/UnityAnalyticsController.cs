/*
 * Builds and sends custom events through Unity Analytics for game over, rewarded video, share and
 * all-levels-unlocked. Each sender gathers values from ObscuredPrefs, the Auctioneer singleton and
 * the Social local user into a name-to-value dictionary, then passes that dictionary to
 * Analytics.CustomEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Analytics;

public class UnityAnalyticsController : MonoBehaviour {

	/// <summary>
	/// Set in Awake. Before that runs, GetInstance returns null.
	/// </summary>
	private static UnityAnalyticsController instance;

	void Awake () {
		instance = this;
	}

	public void SendGameOverEvent ()
	{
		string eventName = "Game Over";

		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("High Score", ObscuredPrefs.GetInt ("highscore"));
		eventParameters.Add("Games Played", ObscuredPrefs.GetInt ("GamesPlayed"));
		eventParameters.Add("Is Gallery Game", Auctioneer.instance.isGalleryGame);
		eventParameters.Add("Is Logged In", Social.localUser.authenticated);
		eventParameters.Add("Score", Auctioneer.instance.currentBid);
		eventParameters.Add("Unlocked Levels", GetUnlockedLevelsAmount());
		// The level number is sent as text, for example "Level 3".
		eventParameters.Add("Selected Level", "Level " + ObscuredPrefs.GetInt ("currentLevelNr").ToString());
		eventParameters.Add("Galleries Completed", ObscuredPrefs.GetInt ("GalleriesCompleted"));
		eventParameters.Add("Gallery Items Unlocked", ObscuredPrefs.GetInt ("GalleryItemsUnlocked"));

		Analytics.CustomEvent(eventName, eventParameters);

		// The unlocked count is read from prefs a second time here. The All Unlocked event goes
		// out with every game over while 9 or more levels are unlocked, not only once.
		if(GetUnlockedLevelsAmount () >= 9) {
			SendAllUnlockedEvent ();
		}
	}

	public void SendRewardedVideoEvent ()
	{
		string eventName = "Rewarded Video";

		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("Is Gallery Game", Auctioneer.instance.isGalleryGame);

		Analytics.CustomEvent(eventName, eventParameters);
	}

	public void SendAllUnlockedEvent ()
	{
		string eventName = "All Unlocked";

		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("Selected Level", "Level " + ObscuredPrefs.GetInt ("currentLevelNr").ToString());

		Analytics.CustomEvent(eventName, eventParameters);
	}

	public void SendShareEvent ()
	{
		string eventName = "Shared";

		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("High Score", ObscuredPrefs.GetInt ("highscore"));
		eventParameters.Add("Games Played", ObscuredPrefs.GetInt ("GamesPlayed"));
		eventParameters.Add("Is Logged In", Social.localUser.authenticated);

		Analytics.CustomEvent(eventName, eventParameters);
	}

	private int GetUnlockedLevelsAmount ()
	{
		// Each 'O' in the stored levels string counts as one unlocked level, and any other
		// character is ignored. For example, "OOXO" gives 3.
		char[] levels = ObscuredPrefs.GetString("levels").ToCharArray();
		int unlockedAmount = 0;

		for (int i = 0; i < levels.Length; i++) {
			if(levels[i] == 'O') {
				unlockedAmount ++;
			}
		}

		return unlockedAmount;
	}

	public static UnityAnalyticsController GetInstance(){
		return instance;
	}

}
