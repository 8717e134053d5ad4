/*
 * Runs the in-game HUD, showing the current bid, the mistake and game-over messages, and the time
 * bar fill. In a gallery game each bid shown is checked against
 * GUI_Gallery.instance.GetUnlockThreshold, and the first bid to reach it fires the unlock effects.
 * unlockedGalleryItemThisGame limits that to once per game and is reset in OnEnable.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Game : MonoBehaviour {

	public Text currentBidValue;
	public GameObject timeBar;
	public Image timeBarFill;
	public Image timeBarFlash;
	public Image item;
	public GameObject publicGradient;
	public Sprite coinSlotEmpty;
	public Sprite coinSlotCoin;
	public List<GameObject> coinSlots;
	public ParticleSystem hammerFX;
	public ParticleSystem itemFX;

	public GameObject unlockGalleryItemParticles;
	bool unlockedGalleryItemThisGame = false;

	void Start () {
		timeBar.SetActive(false);
	}

	void OnEnable () {
		ResetGalleryUnlockChanges();
	}

	void ResetGalleryUnlockChanges () {
		currentBidValue.color = Color.white;
		unlockedGalleryItemThisGame = false;
		unlockGalleryItemParticles.SetActive(false);
	}

	public void ShowCurrentBid () {
		currentBidValue.text = Auctioneer.instance.currentBid.ToString();
		if ( Auctioneer.instance.isGalleryGame && unlockedGalleryItemThisGame == false ) {
			CheckGalleryGameUnlock();
		}
	}

	/// <summary>
	/// The compare is &gt;=, so a bid of 13000 against a threshold of 13000 unlocks. The gold
	/// colour stays until ResetGalleryUnlockChanges runs. Random.Range(1,3) picks crowd clip 01 or
	/// 02, because its integer upper bound is exclusive. A GalleryGameIndicator must be present in
	/// the scene.
	/// </summary>
	void CheckGalleryGameUnlock () {
		// Check if current bid is higher than unlock threshold
		if ( Auctioneer.instance.currentBid >= GUI_Gallery.instance.GetUnlockThreshold() ) {
			// UNLOCK Item
			// Animate currentBidValue
			currentBidValue.gameObject.GetComponent<Animator>().SetTrigger("bump");
			// Set currentBidvalue to gold
			currentBidValue.color = new Color (0.917f, 0.764f, 0.267f, 1);
			// Play sound
			AudioManager.instance.Play("sfx_IxbeDor_Auctioneer_crowd_wow_0" + Random.Range(1,3));
			AudioManager.instance.Play("sfx_IxbeDor_Auctioneer_unlock");
			unlockGalleryItemParticles.SetActive(true);
			unlockedGalleryItemThisGame = true;
			FindObjectOfType<GalleryGameIndicator>().Unlock();
		}
	}

	public void ShowMistake () {
		Debug.Log ("ShowMistake");
		// Shows the bid on one line and the message on a second line.
		currentBidValue.text = Auctioneer.instance.currentBid + "\n" + "Wrong!";
	}

	public void GameOver () {
		Debug.Log ("GameOver");
		currentBidValue.text = Auctioneer.instance.currentBid + "\n" + "Game Over";
	}

	/// <summary>
	/// percent goes straight into fillAmount, which Unity clamps to the range 0–1.
	/// </summary>
	public void ShowCurrentTime (float percent) {
		timeBarFill.fillAmount = percent;
	}

}
