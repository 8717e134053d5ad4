/*
 * Runs in-app purchases through Unibill. It loads store prices, starts purchases and restores, and
 * applies each bought product to saved prefs and to any open screens. Start checks for the
 * inventory resource, subscribes to the billing events and initialises the biller, after which
 * onBillerReady fills the three static price strings. PurchaseItem and RestoreTransactions show a
 * loading canvas and set a flag that blocks interstitials. Every purchase, failure, deferral,
 * restore or timeout path hides the canvas and clears the flag again.
 */
using Unibill;

using UnityEngine.UI;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class UnibillController : MonoBehaviour {

	private static UnibillController instance;
	
	/// <summary>
	/// These are filled only by onBillerReady, and only for items the store reports as available to
	/// purchase.
	/// </summary>
	public static string unlockGoldenPrice = string.Empty;
	public static string removeAdsPrice = string.Empty;
	public static string unlockAllPrice = string.Empty;

	public GameObject loadingCanvas;
	public Text loadingText;

	/// <summary>
	/// Chooses the loading-screen caption, so it must be set before ShowLoadingScreen runs.
	/// </summary>
	bool isRestoring;

	void Awake () {

		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
		}

		// Starts with the loading canvas hidden and the interstitial flag cleared.
		HideLoadingScreen ();
	}

	void Start () {
		
		// Without the inventory resource, the object disables itself before subscribing, so no
		// billing events are handled.
		if(Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;

		// The handlers are attached before Initialise so that onBillerReady is not missed.
		Unibiller.Initialise (null);

	}

	void onBillerReady(UnibillState state){
		Debug.Log ("onBillerReady:" + state);
		// Prices are left as they are on a critical error; any other state still reads them.
		if(state != UnibillState.CRITICAL_ERROR){


			foreach(PurchasableItem item in Unibiller.AllPurchasableItems){
				if(item.AvailableToPurchase){
					
					if (item.Id == "com.ixbedor.auctioneer.golden") {
						unlockGoldenPrice = item.localizedPriceString;
					}
					
					if (item.Id == "com.ixbedor.auctioneer.removeads") {
						removeAdsPrice = item.localizedPriceString;
					}
					
					if (item.Id == "com.ixbedor.auctioneer.unlockall") {
						unlockAllPrice = item.localizedPriceString;
					}
				}
			}

		}
	}

	void onTransactionsRestored (bool success) {
		// Cancels the 40 second fallback started by RestoreTransactions so it does not fire after
		// a completed restore.
		CancelInvoke ("LoadingScreenRestoreTimeout");
		HideLoadingScreen ();
		Debug.Log("Transactions restored.");
	}

	void onPurchased(Unibill.PurchaseEvent e){
		HideLoadingScreen ();
		HandlePurchasedItem (e.PurchasedItem.Id);
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log(string.Format("{0} has now been purchased {1} times.",
		                         e.PurchasedItem.name,
		                         Unibiller.GetPurchaseCount(e.PurchasedItem)));
	}

	void onDeferred (PurchasableItem item) {
		HideLoadingScreen ();
		Debug.Log("Purchase deferred blud: " + item.Id);
	}

	void onFailed(Unibill.PurchaseFailedEvent e){
		HideLoadingScreen ();
		Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
		Debug.Log(e.Reason);
	}

	public void RestoreTransactions () {
		if (Unibiller.Initialised) {
				isRestoring = true;
				ShowLoadingScreen ();
				Unibiller.restoreTransactions ();
				// If no restore result arrives within 40 seconds, the loading screen is hidden
				// anyway.
				Invoke ("LoadingScreenRestoreTimeout", 40);
		} else {
				ShowInternetError ();
		}
	}
		

	public void PurchaseItem (string ID)  {
		if (Unibiller.Initialised) {
			isRestoring = false;
			ShowLoadingScreen ();
				// A product that is already owned is applied locally instead of being bought
				// again, and HandlePurchasedItem then hides the loading screen.
				bool itemOwned = CheckIfItemIsOwned (ID);
			if (!itemOwned) {
				Unibiller.initiatePurchase (ID, string.Empty);
			} else {
				Debug.Log ("Item already owned, restoring");
				HandlePurchasedItem (ID);
			}
		} else {
			ShowInternetError ();
		}
	}

	void LoadingScreenRestoreTimeout () {
		HideLoadingScreen ();
		Debug.Log ("Seems like there's no internet connection so restore could not be complete");
	}

	void ShowLoadingScreen () {
		loadingCanvas.SetActive (true);
		if (isRestoring) {
			loadingText.text = "RESTORING PURCHASES...";
		} else {
			loadingText.text = "WAITING...";
		}
			AdsTapdaqOnBootup.blockTapdaqInterstitial = true;
		}

		void HideLoadingScreen () {
		loadingCanvas.SetActive (false);
			AdsTapdaqOnBootup.blockTapdaqInterstitial = false;
		}

		void ShowInternetError () {
			UnityAndroidExtras.instance.alert ("Failed! Please check your Internet connection and try again.", "OK");
		}

		bool CheckIfItemIsOwned (string ID) {
		if (Unibiller.GetPurchaseCount (ID) > 0) {
			return true;
		} else {
			return false;
			}
		}

		void HandlePurchasedItem (string ID) {
		// The removeads product sets only AdsRemoved. The golden product also unlocks the golden
		// auctioneer. The unlockall product sets all three prefs and calls UnlockAll. An
		// unrecognised ID changes nothing but still hides the loading screen.
		if (ID == "com.ixbedor.auctioneer.removeads") {
			
				ObscuredPrefs.SetBool ("AdsRemoved", true);
				// Saving immediately writes the pref to storage straight after the purchase is
				// applied.
				ObscuredPrefs.Save ();
			
			GUI_GameOver gameOverPanel = FindObjectOfType<GUI_GameOver> ();
			// FindObjectOfType returns null when that screen is not loaded, so each screen refresh
			// is guarded.
			if (gameOverPanel != null) {
					gameOverPanel.SetButtons ();
					gameOverPanel.buttonGoToMenu.gameObject.SetActive (true);
			}

			GUI_AuctioneerSettings settings = FindObjectOfType<GUI_AuctioneerSettings> ();

			if (settings != null) {
					settings.SetButtons ();
			}

			GUIs.instance.Get ("Get Remove Ads").SetActive (false);

		} else if (ID == "com.ixbedor.auctioneer.golden") {
				ObscuredPrefs.SetBool ("AdsRemoved", true);
				ObscuredPrefs.SetBool ("isGoldenUnlocked", true);
				ObscuredPrefs.Save ();
				Auctioneer.instance.isGoldenAuctioneerUnlocked = true;
			
			GUI_Shop shop = FindObjectOfType<GUI_Shop>();
			if (shop != null) {
				shop.OnGoldenAuctioneerPaymentCompleted ();
			}

				GUIs.instance.Get ("Get Golden Auctioneer").SetActive (false);

		} else if (ID == "com.ixbedor.auctioneer.unlockall") {

				ObscuredPrefs.SetBool ("AdsRemoved", true);
				ObscuredPrefs.SetBool ("isGoldenUnlocked", true);
				ObscuredPrefs.SetBool ("UnlockAll", true);
				ObscuredPrefs.Save ();

				Auctioneer.instance.UnlockAll ();

				GUIs.instance.Get ("Get Unlock All").SetActive (false);

				Auctioneer.instance.isGoldenAuctioneerUnlocked = true;
				GUI_Shop shop = FindObjectOfType<GUI_Shop>();
				if (shop != null) {
					shop.OnGoldenAuctioneerPaymentCompleted ();
				}
		}

		HideLoadingScreen ();
	}

	public static UnibillController GetInstance () {
		return instance;
	}
}
