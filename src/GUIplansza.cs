/*
 * Base panel that switches visibility instantly or fades its CanvasGroup alpha with LeanTween. A
 * fade-out schedules Disable so the object deactivates when the tween ends, and StopAllFades
 * cancels both the tween and that pending call.
 */
using UnityEngine;

public class GUIplansza : MonoBehaviour
{
	private CanvasGroup uiPanel;
	public int hashName;

	public void Awake()
	{
		uiPanel = GetComponent<CanvasGroup>();
		// hashName is the hash of the object's name, taken once at Awake.
		hashName = gameObject.name.GetHashCode();
	}

	public void SetAlpha(float value)
	{
		if (uiPanel)
			uiPanel.alpha = value;
	}

	public void CutIn()
	{
		gameObject.SetActive(true);
		if (uiPanel != null)
			uiPanel.alpha = 1f;
	}

	public void CutOut()
	{
		gameObject.SetActive(false);
		if (uiPanel != null)
			uiPanel.alpha = 0f;
	}

	private void updateVal(float newVal)
	{
		// Has no null check, so the tweens assume a CanvasGroup was found in Awake.
		uiPanel.alpha = newVal;
	}

	public void FadeOut (float duration)
	{

		// Cancels any running tween first, so a fade-out replaces an unfinished fade-in. The alpha
		// always starts from 1, whatever its current value.
		LeanTween.cancel (gameObject);
		Invoke ("Disable", duration);
		LeanTween.value (gameObject, updateVal, 1f, 0f, duration);
	}
	
	private void Disable ()
	{
		LeanTween.cancel (gameObject);
		gameObject.SetActive (false);
	}
	
	public void FadeIn (float duration)
	{
		LeanTween.cancel (gameObject);
		// Does not activate the object, and starts from alpha 0 even if the panel is already
		// visible.
		LeanTween.value (gameObject, updateVal, 0f, 1f, duration);
	}
	
	public void StopAllFades ()
	{
		LeanTween.cancel (gameObject);
		// Also cancels a pending Disable, so an interrupted fade-out leaves the panel active at
		// its partial alpha.
		CancelInvoke ("Disable");
	}
}
