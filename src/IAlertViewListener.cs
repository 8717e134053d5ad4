/// <summary>
/// Callbacks for an alert's positive and negative buttons, each receiving a string.
/// </summary>
public interface IAlertViewListener {
	void onAlertButtonClicked (string s);
	void onAlertNegativeButtonClicked (string s);
}
