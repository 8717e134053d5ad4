/*
 * Starts the Heyzap SDK once per run and registers listeners for banner, interstitial and rewarded
 * video events. While an interstitial or rewarded video is on screen, the listeners freeze time,
 * mute audio that was at full volume and set AdsTapdaqOnBootup.blockTapdaqInterstitial so the
 * Tapdaq boot interstitial stays hidden. Hide events undo all three. A completed rewarded video
 * calls AdsController.RewardPlayer. A repeating call keeps a rewarded video fetched in the
 * background.
 */
using UnityEngine;
using Heyzap;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsHeyzap : MonoBehaviour
{

    /// <summary>
    /// Static, so later instances skip SDK start and listener registration entirely.
    /// </summary>
    private static bool isInit = false;

    void Start()
    {
        if (!isInit)
        {
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

            SetUpInterstitialDisplayListener();
            SetUpRewardedVideoListener();
            SetUpBannerDisplayListener();

            isInit = true;

            // Runs at once and then every 3 seconds, fetching only when no video is ready;
            // CancelInvoke in OnDisable stops it.
            InvokeRepeating("LoadRewarded", 0, 3.0f);
        }
    }

    private void LoadRewarded()
    {
        if (!HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Fetch();
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    #region Banner Test
    void SetUpBannerDisplayListener()
    {
        HZBannerAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState == "loaded")
            {
            }
            if (adState == "error")
            {
            }
            if (adState == "click")
            {
            }
        };

        HZBannerAd.SetDisplayListener(listener);
    }
    #endregion

    #region Interstitial Ad Events

    void SetUpInterstitialDisplayListener()
    {
        HZInterstitialAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("show"))
            {
                AdsTapdaqOnBootup.blockTapdaqInterstitial = true;
                // Only a volume of exactly 1 counts as enabled; any other volume is left alone and
                // recorded as disabled, so hide will not raise it.
                if (AudioListener.volume == 1)
                {
                    // This pref is shared with the rewarded listener, so the latest show event
                    // decides what a later hide restores.
                    ObscuredPrefs.SetBool("wasSoundEnabled", true);
                    AudioListener.volume = 0;
                }
                else
                {
                    ObscuredPrefs.SetBool("wasSoundEnabled", false);
                }
                // A timeScale of 0 stops time-driven gameplay while the ad covers the screen.
                Time.timeScale = 0;
            }
            if (adState.Equals("hide"))
            {
                AdsTapdaqOnBootup.blockTapdaqInterstitial = false;
                if (ObscuredPrefs.GetBool("wasSoundEnabled"))
                {
                    AudioListener.volume = 1;
                }
                // Time is restored to 1 whatever scale was in effect before the ad.
                Time.timeScale = 1;
            }
            if (adState.Equals("click"))
            {
            }
            if (adState.Equals("failed"))
            {
            }
            if (adState.Equals("available"))
            {
            }
            if (adState.Equals("fetched_failed"))
            {
            }

            if (adState.Equals("audio_starting"))
            {

            }
            if (adState.Equals("audio_finished"))
            {

            }
        };

        HZInterstitialAd.SetDisplayListener(listener);
    }
    #endregion

    #region Incentivized Ad Events

    void SetUpRewardedVideoListener()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("show"))
            {
                // Same pause, mute and block steps as the interstitial listener.
                AdsTapdaqOnBootup.blockTapdaqInterstitial = true;
                if (AudioListener.volume == 1)
                {
                    ObscuredPrefs.SetBool("wasSoundEnabled", true);
                    AudioListener.volume = 0;
                }
                else
                {
                    ObscuredPrefs.SetBool("wasSoundEnabled", false);
                }
                Time.timeScale = 0;
            }
            if (adState.Equals("hide"))
            {
                AdsTapdaqOnBootup.blockTapdaqInterstitial = false;
                if (ObscuredPrefs.GetBool("wasSoundEnabled"))
                {
                    AudioListener.volume = 1;
                }
                Time.timeScale = 1;
            }
            if (adState.Equals("click"))
            {
            }
            if (adState.Equals("failed"))
            {
                // A failed rewarded show restores the Tapdaq block, sound and time just as hide
                // does.
                AdsTapdaqOnBootup.blockTapdaqInterstitial = false;
                if (ObscuredPrefs.GetBool("wasSoundEnabled"))
                {
                    AudioListener.volume = 1;
                }
                Time.timeScale = 1;
            }
            if (adState.Equals("available"))
            {
            }
            if (adState.Equals("fetched_failed"))
            {
            }
            if (adState.Equals("incentivized_result_complete"))
            {
                // The reward is granted before sound and time are restored.
                Debug.Log("heyzap reward completed");
                /* Code for rewarding user */
                AdsController.GetInstance().RewardPlayer();

                if (ObscuredPrefs.GetBool("wasSoundEnabled"))
                {
                    AudioListener.volume = 1;
                }
                Time.timeScale = 1;
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                // An incomplete view grants nothing but still restores sound and time; the Tapdaq
                // block is lifted only by hide or failed.
                if (ObscuredPrefs.GetBool("wasSoundEnabled"))
                {
                    AudioListener.volume = 1;
                }
                Time.timeScale = 1;
            }
        };

        HZIncentivizedAd.SetDisplayListener(listener);
    }
    #endregion
}
