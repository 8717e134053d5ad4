/*
 * On each enable, turns the frame image on only when the Gallery_ pref for Auctioneer's current
 * level number is true. Level uses the same key to decide on the gold curtain.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GalleryGameFrame : MonoBehaviour {

    private Image frame;

	void Awake () {
        frame = GetComponent<Image>();
	}

    void OnEnable()
    {
        SetFrame();
    }

    private void SetFrame()
    {
        int levelNr = Auctioneer.instance.currentLevel.nr;
        if (ObscuredPrefs.GetBool("Gallery_" + levelNr))
        {
            frame.enabled = true;
        }else
        {
            frame.enabled = false;
        }
    }
	
}
