/*
 * Runs the settings panel. Each time it is enabled it refreshes the audio icon, decides which
 * purchase and reward buttons appear, and calls CloudController.SaveProgress. Button handlers open
 * other panels through GUIs.instance or open external pages. They can also start the coin reward
 * chain LikeForCoins → LikeForCoinsInvoke → LikeForCoinsPost, which runs on Invoke timers and sets
 * blockTapdaqInterstitial while the page is open.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GUI_AuctioneerSettings : GUIplansza {

	public Sprite audioOn;
	public Sprite audioOff;
	public Image audioImage;
	public Button buttonNoAds;
	public Button buttonLikeForCoins;
	public Button buttonPlusCoins;
	public Text buttonPlusCoinsText;
	public GameObject unlockAll;
	public GameObject icloud;
	public GameObject privacy;

	void OnEnable () {
		CheckAudioSettings();
		SetButtons();
		CloudController.SaveProgress();
	}

	void CheckAudioSettings() {
		if ( ObscuredPrefs.GetBool("muted") ) {
			audioImage.sprite = audioOff;
		} else {
			audioImage.sprite = audioOn;
		}
	}

	/// <summary>
	/// The like-for-coins button follows the runtime flag Auctioneer.instance.likeForCoinsUsed, not
	/// the stored pref. The unlock-all object is only hidden here, never shown again.
	/// </summary>
	public void SetButtons () {
		buttonPlusCoins.gameObject.SetActive(false);
		if ( ObscuredPrefs.GetBool("AdsRemoved") ) {
			buttonNoAds.gameObject.SetActive(false);
		} else {
			buttonNoAds.gameObject.SetActive(true);
		}
		if ( Auctioneer.instance.likeForCoinsUsed == true ) {
			buttonLikeForCoins.gameObject.SetActive(false);
		} else {
			buttonLikeForCoins.gameObject.SetActive(true);
		}
		if ( ObscuredPrefs.GetBool("UnlockAll") ) {
			unlockAll.SetActive(false);
			Debug.Log ("Hiding unlock all button");
		}
		icloud.SetActive(false);
		privacy.SetActive(true);
	}

	public void AudioToggle () {
		Debug.Log ("AudioToggle");
		// The current icon serves as the audio state. Turning sound off swaps the icon at once but
		// calls MuteToggle 0.1 s later, while turning it on calls MuteToggle first and then swaps
		// the icon.
		if ( audioImage.sprite == audioOn ) {
			audioImage.sprite = audioOff;
			AudioManager.instance.Invoke("MuteToggle", 0.1f);
		} else {
			AudioManager.instance.MuteToggle();
			audioImage.sprite = audioOn;
		}
	}

	public void CloseSettings () {
		// If a newly unlocked level is pending, closing returns to the main menu instead of just
		// hiding the panel.
		if ( Auctioneer.instance.newUnlockedLevel ) {
			Auctioneer.instance.GoToMainMenu();
		} else {
			gameObject.SetActive(false);
		}
	}

	public void Restore () {
		Debug.Log("Restore");
		UnibillController.GetInstance().RestoreTransactions();
	}

	public void Leaderboards () {
		Debug.Log("Leaderboards");
		GUIs.instance.SetActiveGUI("SocialGPG", true, GUIs.Transition.Cut, 0 );
	}
	public void MoreGames () {
		AdsTapdaqOnBootup.blockTapdaqInterstitial = true;
		Application.OpenURL("https://store.studio.example/developer/more-games");
		Debug.Log("MoreGames");
	}
	public void NoAds () {
		GUIs.instance.SetActiveGUI("Get Remove Ads", true, GUIs.Transition.Cut, 0 );
		Debug.Log("NoAds");
	}
	public void LikeForCoins () {
		Debug.Log("LikeForCoins");
		AdsTapdaqOnBootup.blockTapdaqInterstitial = true;
		Invoke("LikeForCoinsInvoke", 0.1f);
	}
	public void LikeForCoinsInvoke () {
		Application.OpenURL("https://social.studio.example/page");
		Invoke("LikeForCoinsPost", 1f);
	}

	/// <summary>
	/// Runs about 1.1 s after LikeForCoins, whatever happened on the opened page. It adds 10 coins,
	/// saves the coins and the used flag with ObscuredPrefs.Save, copies the flag into Auctioneer,
	/// and lifts the interstitial block.
	/// </summary>
	public void LikeForCoinsPost () {
		buttonLikeForCoins.gameObject.SetActive(false);
		buttonPlusCoins.gameObject.SetActive(true);
		buttonPlusCoinsText.text = "+" + 10;
		Auctioneer.instance.coins += 10;
		ObscuredPrefs.SetInt("coins", Auctioneer.instance.coins );
		ObscuredPrefs.SetBool("likeForCoinsUsed", true);
		ObscuredPrefs.Save();
		Auctioneer.instance.likeForCoinsUsed = true;
		AdsTapdaqOnBootup.blockTapdaqInterstitial = false;
	}

	public void CloudLoad () {
		CloudController.LoadProgress();
	}

	public void VideoForCoins () {
		Debug.Log("VideoForCoins");
	}

	public void Trophy () {
		SocialController.GetInstance().ShowAchievements();
		Debug.Log("Trophy");
	}

	public void ShareIOS () {
		ShareController.GetInstance().ShareScore();
		Debug.Log("ShareIOS");
	}

	public void ButtonUnlockAll () {
		GUIs.instance.SetActiveGUI("Get Unlock All", true, GUIs.Transition.Cut, 0f);
	}

	public void ButtonPrivacy () {
		Application.OpenURL("http://www.studio.example/privacypolicy");
	}
}
