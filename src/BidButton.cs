/*
 * Drives one bid bubble. It shows an integer value with a font size that shrinks as the digit
 * count grows, plays pop-in and bubble-out animations, and forwards clicks to Auctioneer.instance.
 * It can also jitter itself through a Task-wrapped coroutine held in shake, so OnEnable and
 * StopShaking can stop it later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BidButton : MonoBehaviour {

	public int val;

	public Text textBidValue;

	public Task shake;

	/// <summary>
	/// Re-enabling the bubble stops any shake left from its last use and resets the tint to white.
	/// </summary>
	void OnEnable () {
		if ( shake != null ) {
			shake.Stop();
			shake = null;
		}
		GetComponent<Image>().color = Color.white;
	}

	public void ShowValue() {
		textBidValue.color = Color.black;
		textBidValue.text = "" + val;
		// Font size steps down by digit count: 1000000 gets 32, 12345 gets 40, and 999 or less
		// gets 60.
		if ( val > 999999 ) {
			textBidValue.fontSize = 32;
		} else if ( val > 99999 ) {
			textBidValue.fontSize = 36;
		} else if ( val > 9999 ) {
			textBidValue.fontSize = 40;
		} else if ( val > 999 ) {
			textBidValue.fontSize = 50;
		} else {
			textBidValue.fontSize = 60;
		}
	}

	public void OnBidClick () {
		Auctioneer.instance.OnBidClick(this);
	}

	public void Show () {
		ShowValue();
		Animation animation = GetComponent<Animation>();
		// Stopping only bubble-out lets a pending hide be cut short before the default clip plays
		// the bubble back in.
		animation.Stop("bubble-out");
		animation.Play();
	}

	public void Hide () {
		Animation animation = GetComponent<Animation>();
		animation.Stop();
		animation.Play("bubble-out");
	}

	void Update () {
		GetComponent<Image>().SetAllDirty();
	}

	public void StartShaking () {
		shake = new Task( ShakeCor(), true );
	}

	public void StopShaking() {
		if ( shake != null ) {
			shake.Stop();
		}
	}

	/// <summary>
	/// Each frame adds a random offset of up to 0.005 on x and y and never moves back, so the
	/// bubble drifts from its start. The loop ends only when the owning Task is stopped.
	/// </summary>
	IEnumerator ShakeCor () {
		float range = 0.005f;
		while ( true ) {
			transform.Translate(Random.Range(-range, range), Random.Range(-range, range), 0);
			yield return null;
		}
	}

}
