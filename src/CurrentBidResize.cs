/*
 * Shrinks the bid text each frame as Auctioneer's currentBid grows: size 74 up to 99999, 64 up to
 * 999999, and 52 above.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentBidResize : MonoBehaviour {

    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

	void Update () {
	    if(Auctioneer.instance.currentBid>999999)
        {
            text.fontSize = 52;
        } else if(Auctioneer.instance.currentBid > 99999)
        {
            text.fontSize = 64;
        }
        else
        {
            text.fontSize = 74;
        }
	}
}
