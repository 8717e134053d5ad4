/*
 * Handles one level's shop button. It swaps the icon between the active and locked sprites and
 * sets whether the button is clickable. On click or activation, it moves the shop's single shared
 * selection frame onto itself, and SelectLevel also records the level as the shop's selected
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopLevelButton : MonoBehaviour {

	public Level level;
	public Image icon;
	public Sprite spriteActive;
	public Sprite spriteLocked;

	public void SetActive () {
		if(icon) {
			icon.sprite = spriteActive;
		}

		// Reparenting first and then zeroing anchoredPosition puts the one frame on this button,
		// anchored at its reference point.
		Auctioneer.instance.guiShop.frame.transform.SetParent (transform);
		Auctioneer.instance.guiShop.frame.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
	}

	public void SetInactive () {
		if(icon) {
			icon.sprite = spriteActive;
		}

		GetComponent<Button> ().interactable = true;
	}

	public void SetLocked () {
		if(icon) {
			icon.sprite = spriteLocked;
		}

		// Level number 4 stays clickable even while locked. For other locked levels, clicks are
		// blocked.
		if(level.nr != 4) {
			GetComponent<Button> ().interactable = false;
		}
	}

	public void SelectLevel () {

		Debug.Log ("SelectLevel");

		AudioManager.instance.Play ("button_click");

		// A golden level that has not been bought opens its offer popup instead of being selected.
		// A locked level that is not golden only plays the click sound.
		if (level == Auctioneer.instance.levelGoldenAuctioneer && !Auctioneer.instance.isGoldenAuctioneerUnlocked) {
			GUIs.instance.SetActiveGUI("Get Golden Auctioneer", true, GUIs.Transition.Cut);
		}
		else if (level.unlocked) {
			Auctioneer.instance.guiShop.frame.transform.SetParent (transform);
			Auctioneer.instance.guiShop.frame.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
			Auctioneer.instance.guiShop.selectedLevel = level;
		}
		else if(level == Auctioneer.instance.levelGoldenAuctioneer && Auctioneer.instance.isGoldenAuctioneerUnlocked) {
			Auctioneer.instance.guiShop.frame.transform.SetParent (transform);
			Auctioneer.instance.guiShop.frame.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
			Auctioneer.instance.guiShop.selectedLevel = level;
		}
	}
}
