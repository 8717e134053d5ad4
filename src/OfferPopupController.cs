/*
 * Decides when to open two purchase-offer popups, using the games-played count stored in
 * ObscuredPrefs. Awake seeds each popup's threshold once. Each Show method opens its GUI only when
 * that offer is not yet owned, the current game is not a gallery game, and GamesPlayed has reached
 * the threshold. It then moves the threshold forward.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class OfferPopupController : MonoBehaviour {

	public static OfferPopupController instance;

	public void Awake ()
	{
		instance = this;

		if (!ObscuredPrefs.HasKey ("GoldenPopupNextTime")) {
			ObscuredPrefs.SetInt ("GoldenPopupNextTime", 5);
		}

		if (!ObscuredPrefs.HasKey ("UnlockAllPopupNextTime")) {
			// The first unlock-all offer becomes due one game after the count recorded when this
			// key was first created.
			ObscuredPrefs.SetInt ("UnlockAllPopupNextTime", ObscuredPrefs.GetInt("GamesPlayed")+1);
		}
	}

	public void ShowGoldenPopup ()
	{ 
			if(!ObscuredPrefs.GetBool ("isGoldenUnlocked") && !Auctioneer.instance.isGalleryGame){
				int goldenPopupNextTime = ObscuredPrefs.GetInt ("GoldenPopupNextTime");
				if(ObscuredPrefs.GetInt ("GamesPlayed") >= goldenPopupNextTime) {
		     		GUIs.instance.SetActiveGUI("Get Golden Auctioneer", true, GUIs.Transition.Cut);
		     		// The step is added to the stored threshold, not to GamesPlayed. Example: with
		     		// a threshold of 5 and 30 games played, it becomes 25, which is still due, so
		     		// the popup opens again on the next call.
		     		ObscuredPrefs.SetInt ("GoldenPopupNextTime", goldenPopupNextTime+20);
				}
		} 
	}

	public void ShowUnlockAllPopup ()
	{
		if(!ObscuredPrefs.GetBool ("UnlockAll") && !Auctioneer.instance.isGalleryGame){
			int unlockAllPopupNextTime = ObscuredPrefs.GetInt ("UnlockAllPopupNextTime");

			if(ObscuredPrefs.GetInt ("GamesPlayed") >= unlockAllPopupNextTime) {
				GUIs.instance.SetActiveGUI("Get Unlock All", true, GUIs.Transition.Cut);
				ObscuredPrefs.SetInt ("UnlockAllPopupNextTime", unlockAllPopupNextTime+19);
			}
		}
	}

	public static OfferPopupController GetInstance(){
		return instance;
	}
}
