/*
 * When the object wakes, shows the Google Play Games icon and a two-line subtitle on the social
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialButtonPlatform : MonoBehaviour {

	public Text subtitle;
	public Image icon;

	public Sprite iconIOS;
	public Sprite iconGoogle;


	void Awake () {
		ChangePlatformDependentInfo ();
	}

	void ChangePlatformDependentInfo () {
		icon.sprite = iconGoogle;
		subtitle.text = "GOOGLE\nPLAY GAMES";
	}
}
