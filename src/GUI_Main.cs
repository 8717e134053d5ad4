/*
 * Main menu panel that hides itself on load and decides, each time it is shown, whether the shop
 * button uses the golden or the regular animator.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Main : GUIplansza {

	public GameObject logo;
	public GameObject shopButton;
	public RuntimeAnimatorController animatorControllerRegular;
	public RuntimeAnimatorController animatorControllerGolden;
	public Sprite buttonNormal;

	void Awake ()
	{
		gameObject.SetActive (false);
	}

	void OnEnable()
	{
		HandleBlinkingButton ();
	}

	void HandleBlinkingButton()
	{
		// Blinks when the "isNewInShop" flag is set or NormalGamesInARow is zero or less. The flag
		// is cleared here, so on its own it causes only one blinking showing.
		if (ObscuredPrefs.GetBool ("isNewInShop") || ObscuredPrefs.GetInt ("NormalGamesInARow") <= 0) {
			shopButton.GetComponent <Animator>().runtimeAnimatorController = animatorControllerGolden;
			ObscuredPrefs.SetBool ("isNewInShop", false);
		} else {
			shopButton.GetComponent <Animator>().runtimeAnimatorController = animatorControllerRegular;
			// In the regular case the sprite is also set back to buttonNormal.
			shopButton.GetComponent <Image>().sprite = buttonNormal;
		}
	}

	public void PlusCoins()
	{
		// Adds 99 coins and writes the total under the same "coins" key that GUI_GameOver.AddCoins
		// uses.
		Auctioneer.instance.coins += 99;
		ObscuredPrefs.SetInt ("coins", Auctioneer.instance.coins);
	}


}
