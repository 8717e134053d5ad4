using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pre-round countdown panel. It restarts its animation, shows a hint that depends on the round
/// type, counts down 3-2-1 with sounds, then hides itself.
/// </summary>
public class GUI_Start : GUIplansza {

	public Text info;
	public Text counter;
	public Animation animation;

	void OnEnable()
	{
		animation.Stop ();
		animation.Play ();
		// Started by name, so StopCoroutine("Counting") can stop it. Deactivating the object also
		// stops it.
		StartCoroutine ("Counting");

		SetInfoText ();
	}

	void SetInfoText()
	{
		if (Auctioneer.instance.isGalleryGame) {			
			// Gallery rounds show the unlock target in gold instead of the regular white hint.
			int targetThreshold = GUI_Gallery.instance.GetUnlockThreshold ();

			info.color = new Color (0.917f, 0.764f, 0.267f);
			info.text = "REACH " + targetThreshold + "\nTO UNLOCK ITEM\nIN GALLERY";
		} else {
			info.color = Color.white;
			info.text = "TAP THE HIGHEST\nBID IN";
		}
	}
	
	public IEnumerator Counting()
	{
		int i = 3;
		// Each number shows for 0.19 + 0.79 = 0.98 s, with its sound at 0.19 s, so three numbers
		// take about 2.94 s before the panel closes.
		while (i > 0) {
			counter.text = "" + i;
			yield return new WaitForSeconds(0.19f);

			AudioManager.instance.Play("start in " + i, 0, false, 1f, 1f);

			yield return new WaitForSeconds(0.79f);

			i--;
		}
		animation.Stop ();
		gameObject.SetActive (false);
	}

}
