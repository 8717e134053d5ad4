/// <summary>
/// Callbacks raised when a web view page starts and finishes loading, each receiving a string.
/// </summary>
public interface IWebViewListener {
	void onPageStarted (string s);
	void onPageFinished (string s);
}
