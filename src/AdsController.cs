/*
 * Decides when to show Heyzap interstitial, rewarded video and banner ads. Game and visit counters
 * live in ObscuredPrefs so they persist between sessions, and each check compares them with a
 * freshly drawn random threshold. Two per-game flags stop an interstitial and a rewarded video
 * from both following the same game. A rewarded video starts through ShowRewardedVideoCoins or
 * ShowRewardedVideoGallery, which record which reward applies. The Heyzap listener then calls
 * RewardPlayer through the static instance.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsController : MonoBehaviour {

    /// <summary>
    /// Set in Awake and returned by GetInstance; if several instances wake, the last one wins.
    /// </summary>
    private static AdsController Instance; 

    public GUI_GameOver guiGameOver;

    /// <summary>
    /// Written by whichever ShowRewardedVideo* entry point ran last and read by RewardPlayer to
    /// choose between a gallery retry and coins.
    /// </summary>
    private bool isGallery = false;

    private const int REWARDED_REWARD_AMOUNT = 20;
    /// <summary>
    /// Random.Range with ints excludes its upper bound, so callers add 1 to make each MAX
    /// inclusive.
    /// </summary>
    private const int INTERSTITIAL_EVERY_GAMES_MIN = 4;
    private const int INTERSTITIAL_EVERY_GAMES_MAX = 5;
    private const int INTERSTITIAL_GALLERY_VISIT_MIN = 3;
    private const int INTERSTITIAL_GALLERY_VISIT_MAX = 6;
    private const int REWARDED_EVERY_GAMES_MIN = 3;
    private const int REWARDED_EVERY_GAMES_MAX = 7;
    private const float GAME_OVER_AD_DELAY = 3.0f;
    private const int DESTROY_BANNER_EVERY_X_HIDES = 8;

    /// <summary>
    /// Set only when a game-over interstitial is actually shown; ShouldShowRewardedVideo refuses
    /// while it is true.
    /// </summary>
    private bool interstitialShownThisGame = false;
    /// <summary>
    /// Set by ShowRewardedVideo and read by HandleInterstitials to skip the interstitial for that
    /// game.
    /// </summary>
    private bool rewardedShownThisGame = false;
    private int bannerHides = 0;

    private void Awake()
    {
        Instance = this;
    }

    public void HandleInterstitials()
    {
        // Cleared at the start of each game-over so only this game's interstitial counts.
        interstitialShownThisGame = false;

        if (!ObscuredPrefs.GetBool("AdsRemoved"))
        {
            ObscuredPrefs.SetInt("GamesSinceInterstitial", ObscuredPrefs.GetInt("GamesSinceInterstitial") + 1);
            // A new threshold is drawn on every call: a counter of 4 passes if 4 is drawn and
            // fails if 5 is drawn.
            int requiredGamesSinceInterstitial = UnityEngine.Random.Range(INTERSTITIAL_EVERY_GAMES_MIN, INTERSTITIAL_EVERY_GAMES_MAX + 1);
            if (!rewardedShownThisGame && ObscuredPrefs.GetInt("GamesSinceInterstitial") >= requiredGamesSinceInterstitial)
            {
                // Invoke finds the method by name after a 3 second delay, and the counter is reset
                // right away whether or not an ad is ready at that point.
                Invoke("ShowInterstitialGameOver", GAME_OVER_AD_DELAY);
                ObscuredPrefs.SetInt("GamesSinceInterstitial", 0);
            }
        }

        // Cleared only after it was read above, so a rewarded video blocks just the interstitial
        // of its own game.
        rewardedShownThisGame = false;
    }

    public void HandleGalleryInterstitials()
    {
        if (!ObscuredPrefs.GetBool("AdsRemoved"))
        {
            // Same pattern as game-over interstitials, with a 3 to 6 visit threshold and no delay
            // before showing.
            ObscuredPrefs.SetInt("GalleryVisits", ObscuredPrefs.GetInt("GalleryVisits") + 1);
            int requiredGalleryVisits = UnityEngine.Random.Range(INTERSTITIAL_GALLERY_VISIT_MIN, INTERSTITIAL_GALLERY_VISIT_MAX + 1);
            if (ObscuredPrefs.GetInt("GalleryVisits") >= requiredGalleryVisits)
            {
                ShowInterstitialGallery();
                ObscuredPrefs.SetInt("GalleryVisits", 0);
            }
        }
    }

    public void ShowInterstitialGameOver()
    {
        if (Heyzap.HZInterstitialAd.isAvailable())
        {
            interstitialShownThisGame = true;
            Heyzap.HZInterstitialAd.ShowWithOptions(new Heyzap.HZShowOptions() { Tag = "GameOver" });
        }
        else
        {
            Debug.Log("Interstitial ad not available");
        }
    }

    public void ShowInterstitialGallery()
    {
        if (Heyzap.HZInterstitialAd.isAvailable())
        {
            Heyzap.HZInterstitialAd.ShowWithOptions(new Heyzap.HZShowOptions() { Tag = "Gallery" });
        }
        else
        {
            Debug.Log("Interstitial ad not available");
        }
    }

    public bool ShouldShowRewardedVideo()
    {
        // Incremented on every call, including calls that return false because an interstitial was
        // shown.
        ObscuredPrefs.SetInt("GamesSinceRewardedVideo", ObscuredPrefs.GetInt("GamesSinceRewardedVideo") + 1);

        if (!interstitialShownThisGame)
        {
            // With a counter of 5, draws of 3, 4 or 5 pass and draws of 6 or 7 fail.
            int requiredGamesSinceRewarded = UnityEngine.Random.Range(REWARDED_EVERY_GAMES_MIN, REWARDED_EVERY_GAMES_MAX + 1);
            bool shouldShowBasedOnGames = ObscuredPrefs.GetInt("GamesSinceRewardedVideo") >= requiredGamesSinceRewarded;
            if (shouldShowBasedOnGames && IsRewardedVideoAvailable())
            {
                return true;
            }

            return false;
        }

        Debug.Log("Interstitial was shown in this game so rewarded video won't be");
        return false;
    }

    /// <summary>
    /// Returns false and starts a fetch when no video is ready, so a later check may succeed.
    /// </summary>
    private bool IsRewardedVideoAvailable()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            return true;
        }
        else
        {
            Heyzap.HZIncentivizedAd.Fetch();
            return false;
        }
    }

    private void ShowRewardedVideo()
    {
        // Set before checking availability, so even a failed attempt suppresses this game's
        // interstitial.
        rewardedShownThisGame = true;

        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Debug.Log("Showing Heyzap Rewarded Video");
            Heyzap.HZIncentivizedAd.Show();
            // The counter restarts only after a successful show.
            ObscuredPrefs.SetInt("GamesSinceRewardedVideo", 0);

            UnityAnalyticsController.GetInstance().SendRewardedVideoEvent();
        }
        else
        {
            Heyzap.HZIncentivizedAd.Fetch();
            // Shows the NoVideoError popup with a cut transition.
            ShowError();
        }
    }

    public void ShowRewardedVideoCoins(float delay)
    {
        isGallery = false;
        // The Invoke string must match the ShowRewardedVideo method name.
        Invoke("ShowRewardedVideo", delay);
    }

    public void ShowRewardedVideoGallery(float delay)
    {
        isGallery = true;
        Invoke("ShowRewardedVideo", delay);
    }

    private void ShowError()
    {
        GUIs.instance.SetActiveGUI("NoVideoError", true, GUIs.Transition.Cut, 0.0f);
        Debug.Log("Error: no ad available");
    }

    public void ShowBannerAd()
    {
        // Showing is skipped when ads are removed; hiding below has no such check.
        if (!ObscuredPrefs.GetBool("AdsRemoved"))
            Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions() { Position = "bottom" });
    }

    public void HideBannerAd()
    {
        Heyzap.HZBannerAd.Hide();
        bannerHides++;
        // Every eighth hide destroys the banner and restarts the count.
        if (bannerHides >= DESTROY_BANNER_EVERY_X_HIDES)
        {
            Heyzap.HZBannerAd.Destroy();
            bannerHides = 0;
        }
    }

    /// <summary>
    /// Called from the Heyzap incentivized listener when a video completes.
    /// </summary>
    public void RewardPlayer()
    {
        Debug.Log("PLAYER REWARDED!");
        if (isGallery)
        {
            Auctioneer.instance.Retry();
        }
        else
        {
            guiGameOver.VideoForCoinsPost(REWARDED_REWARD_AMOUNT);
        }
    }

    public static AdsController GetInstance()
    {
        return Instance;
    }
}
