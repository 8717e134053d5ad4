/*
 * Shows a gallery indicator as locked each time it is enabled. Unlock plays the particles, then
 * hides the image shortly after.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryGameIndicator : MonoBehaviour {

		public Image img;
		public Sprite unlocked;
		public Sprite locked;
		public ParticleSystem particles;

		void OnEnable () {
				img.enabled = true;
				img.sprite = locked;
		}

		public void Hide () { 
				gameObject.SetActive (false);
		}

		public void Unlock () {
			particles.Play();
			// The 0.1 second delay lets the particles start before the image disappears.
			Invoke ("ChangeSprite", 0.1f);
		}

		void ChangeSprite () {
			img.enabled = false;
		}
}
