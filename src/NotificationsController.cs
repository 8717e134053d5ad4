using UnityEngine;

public class NotificationsController : MonoBehaviour {

	public static NotificationsController instance;

	string[] notificationTexts;

	ELANNotification testNotification;
	string testNotificationText = "this is AUCTIONEER test notification";

	ELANNotification notification1h;

	string text1 = "Who's in it to win it? Come back and sell high!";

	ELANNotification notification6h;

	ELANNotification notification12h;

	string text4 = "Going once... Going twice... and... sold! Who will be the lucky buyer?";
	string text5 = "What a masterpiece! Come back and get the highest price ever!";
	string text6 = "Calling all auctioneers! Come back and sell these precious items!";
	string text7 = "Ever been to an auction on an alien spaceship? Come check it out!";

	ELANNotification notification36h;

	void Awake () {
		instance = this;
	}

	void Start () {
		SetNotificationTexts ();
	}

	void SetNotificationTexts () {
		notificationTexts = new string[] {text1, text4, text5, text6, text7};
	}

	public void RemoveAndSend () {
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("NotificationsDisabled") == false) {
			RemoveNotifications ();
			SendAllNotifications ();
		}
	}

	void OnApplicationPause (bool paused) {
		if (paused) {
			RemoveAndSend ();
		} else {
			RemoveNotifications ();
		}
	}

	public string GetRandomNotificationText () {
		int rand = Random.Range (0, notificationTexts.Length);
		return notificationTexts [rand];
	}


	void SendAllNotifications () {
		Send1hNotification ();
		Send6hNotification ();
		Send36hRepeatingNotification ();
	}

	void SendTestNotification () {

		string notificationText = GetRandomNotificationText ();
		int delay = 180;	// in seconds

		testNotification = new ELANNotification ();
		testNotification.fullClassName = "com.unity3d.player.UnityPlayerActivity";
		testNotification.message = notificationText; 	//text that will be displayed
		testNotification.title = "Auctioneer!";
		testNotification.repetition = 0;	//no repetitions
		testNotification.delay = delay; 	//after delay seconds the notification will be triggered
		testNotification.useSound = false;		//to play a sound or not
		testNotification.soundName = "bing";	//place the sound in your android/res/raw folder
		testNotification.useVibration = false;	//to play vibration when triggered
		testNotification.ID = 923;
		testNotification.send ();
	}

	void Send1hNotification () {

		string notificationText = GetRandomNotificationText ();
		int delay = 3600;	// in seconds

		notification1h = new ELANNotification ();
		notification1h.fullClassName = "com.unity3d.player.UnityPlayerActivity";
		notification1h.message = notificationText; 	//text that will be displayed
		notification1h.title = "Auctioneer!";
		notification1h.repetition = 0;	//no repetitions
		notification1h.delay = delay; 	//after delay seconds the notification will be triggered
		notification1h.useSound = false;		//to play a sound or not
		notification1h.soundName = "bing";	//place the sound in your android/res/raw folder
		notification1h.useVibration = false;	//to play vibration when triggered
		notification1h.ID = 1;
		notification1h.send ();
	}


	void Send6hNotification () {

		string notificationText = GetRandomNotificationText ();
		int delay = 21600;	// in seconds

		notification6h = new ELANNotification ();
		notification6h.fullClassName = "com.unity3d.player.UnityPlayerActivity";
		notification6h.message = notificationText; 	//text that will be displayed
		notification6h.title = "Auctioneer!";
		notification6h.repetition = 0;	//no repetitions
		notification6h.delay = delay; 	//after delay seconds the notification will be triggered
		notification6h.useSound = false;		//to play a sound or not
		notification6h.soundName = "bing";	//place the sound in your android/res/raw folder
		notification6h.useVibration = false;	//to play vibration when triggered
		notification6h.ID = 6;
		notification6h.send ();
	}

	void Send12hNotification () {

		string notificationText = GetRandomNotificationText ();
		int delay = 43200;	// in seconds

		notification12h = new ELANNotification ();
		notification12h.fullClassName = "com.unity3d.player.UnityPlayerActivity";
		notification12h.message = notificationText; 	//text that will be displayed
		notification12h.title = "Auctioneer!";
		notification12h.repetition = 0;	//no repetitions
		notification12h.delay = delay; 	//after delay seconds the notification will be triggered
		notification12h.useSound = false;		//to play a sound or not
		notification12h.soundName = "bing";	//place the sound in your android/res/raw folder
		notification12h.useVibration = false;	//to play vibration when triggered
		notification12h.ID = 12;
		notification12h.send ();
	}

	void Send36hRepeatingNotification () {

		string notificationText = GetRandomNotificationText ();
		int delay = 86400;	// in seconds

		notification36h = new ELANNotification ();
		notification36h.fullClassName = "com.unity3d.player.UnityPlayerActivity";
		notification36h.message = notificationText; 	//text that will be displayed
		notification36h.title = "Auctioneer!";
		notification36h.repetition = delay;
		notification36h.delay = delay; 	//after delay seconds the notification will be triggered
		notification36h.useSound = false;		//to play a sound or not
		notification36h.soundName = "bing";	//place the sound in your android/res/raw folder
		notification36h.useVibration = false;	//to play vibration when triggered
		notification36h.ID = 0;
		notification36h.send ();
	}

	public void RemoveNotifications () {

		ELANManager.CancelLocalNotification(923);

		if (testNotification != null) {
			testNotification.cancel ();
		}
		if (notification1h != null) {
			notification1h.cancel ();
		}
		if (notification6h != null) {
			notification6h.cancel ();
		}
		if (notification12h != null) {
			notification12h.cancel ();
		}
		if (notification36h != null) {
			notification36h.cancel ();
		}

		ELANManager.CancelAllNotifications ();
		ELANManager.CancelRepeatingNotification ();
	}

	public static NotificationsController GetInstance () {
		return instance;
	}
}
