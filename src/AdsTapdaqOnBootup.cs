/*
 * Shows a single Tapdaq interstitial per app run, once one becomes available for the orientation
 * that matches the screen. It does nothing while ads are removed or while a Heyzap ad has set the
 * static block flag. Event handlers are attached on enable and detached on disable, each only when
 * ads are not removed.
 */
using UnityEngine;

public class AdsTapdaqOnBootup : MonoBehaviour {

    private bool hasShowedInterstitial = false;
    /// <summary>
    /// Written by the Heyzap listeners while their ads are on screen.
    /// </summary>
    public static bool blockTapdaqInterstitial = false;

    /// <summary>
    /// Static, so after one show no instance shows another in this run.
    /// </summary>
    private static bool shownOnce = false;

    void OnEnable()
    {
        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved"))
        {
            Tapdaq.hasInterstitialsAvailableForOrientation += DisplayInterstitialWhenAvailable;
            Tapdaq.didCloseInterstitial += DidCloseInterstitial;
            hasShowedInterstitial = false;
        }
    }

    void OnDisable()
    {
        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved"))
        {
            Tapdaq.hasInterstitialsAvailableForOrientation -= DisplayInterstitialWhenAvailable;
            Tapdaq.didCloseInterstitial -= DidCloseInterstitial;
        }
    }

    void DidCloseInterstitial()
    {
        // Clears the per-instance flag 3 seconds after the close; shownOnce still prevents another
        // show.
        Invoke("ResetHasShowedInterstitial", 3f);
    }

    void DisplayInterstitialWhenAvailable(string orientation)
    {

        if (!hasShowedInterstitial)
        {
            // The orientation arrives as a numeric string: 0 is shown only on a portrait screen
            // (width < height) and 1 only on landscape. A square screen matches neither.
            int or = int.Parse(orientation);
            if (!blockTapdaqInterstitial && !shownOnce && Screen.width < Screen.height && or == 0)
            {
                Tapdaq.ShowInterstitial();
                shownOnce = true;
                hasShowedInterstitial = true;
            }
            if (!blockTapdaqInterstitial && !shownOnce && Screen.width > Screen.height && or == 1)
            {
                Tapdaq.ShowInterstitial();
                shownOnce = true;
                hasShowedInterstitial = true;
            }
        }
    }

    void ResetHasShowedInterstitial()
    {
        hasShowedInterstitial = false;
    }
}
