/*
 * Captures the screen, saves it as a PNG in persistent storage and, on device, opens the Android
 * share chooser with the image, a message and a subject. ShareScore and ShareGallery first set the
 * message, then start the capture coroutine. That coroutine writes the file and stores its path in
 * destination, which ShareScreenshot then reads, so the two must run in that order. The score
 * message fills the {0} of scoreTextTemplate with the current bid. textForSharing, imgBytes and
 * destination are overwritten on every share.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Linq.Expressions;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShareController : MonoBehaviour {

	public static ShareController instance;

	private string textForSharing = "What an auction! I just scored {0} in AUCTIONEER game! Are you in it to win it?";
	private string scoreTextTemplate = "What an auction! I just scored {0} in AUCTIONEER game! Are you in it to win it?";
	private string subjectTitle = "Auctioneer!";

	private int score;

	private byte[] imgBytes;
	private uint imgLength;
	private string destination;

	void Awake () {
		instance = this;
	}

	void Start () {
	}

	public void ShareScore () {
		score = Auctioneer.instance.currentBid;
		textForSharing = string.Format(scoreTextTemplate, score);
		StartCoroutine(takeScreenshot());
	}

	public void ShareGallery () {
		textForSharing = "Check out my gallery in Auctioneer!";
		StartCoroutine(takeScreenshot());
	}

	IEnumerator takeScreenshot()
	{
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered frame instead
		// of a partly drawn one.
		yield return new WaitForEndOfFrame();

		var screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels (new Rect (0f, 0f, Screen.width, Screen.height), 0, 0);
		screenshot.Apply ();

		imgBytes = screenshot.EncodeToPNG ();
		// The texture is only needed for encoding, so it is destroyed at once to release its
		// memory.
		Destroy (screenshot);
		imgLength = (uint) imgBytes.Length;

		// The file name comes from the current time to the second, so earlier screenshots are kept
		// unless two shares happen within the same second.
		destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, imgBytes);
		Debug.Log("Saved screenshot");

		print (destination);
		ShareScreenshot ();

		UnityAnalyticsController.GetInstance ().SendShareEvent ();
	}


	void ShareScreenshot () {

		// In the editor the PNG is still saved, but no share sheet opens.
		if (!Application.isEditor) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + destination);

			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), textForSharing);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subjectTitle);

			intentObject.Call<AndroidJavaObject> ("setType", "image/png");

			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "SHARE IT!");
			currentActivity.Call ("startActivity", jChooser);
		}
	}

	public static ShareController GetInstance () {
		return instance;
	}
}
