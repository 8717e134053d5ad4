/*
 * Closes the NoVideoError popup shown when no rewarded video is ready.
 */
using UnityEngine;

public class GUI_NoVideo : GUIplansza {

	public void CloseNoVideo()
    {
        GUIs.instance.Get("NoVideoError").SetActive(false);
    }
}
