/*
 * When the object wakes, sets its attached Image to the Android share sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareIcon : MonoBehaviour {

	public Sprite shareAndroid;
	public Sprite shareIOS;

	Image img;

	void Awake () {
		img = GetComponent<Image> ();
		ChangeIcon ();
	}

	void ChangeIcon () {
		img.sprite = shareAndroid;
	}
}
