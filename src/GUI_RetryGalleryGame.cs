/*
 * Retry offer shown after a gallery game. Players without ads removed retry by watching a rewarded
 * video, and others retry for free. Closing declines the retry and starts the trader's SaySold
 * routine. Each enable also shows the points needed to unlock.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUI_RetryGalleryGame : GUIplansza {

    public Text ptsToUnlockText;
    public GameObject retryFree;
    public GameObject retryVideo;

    void OnEnable()
    {
        SetRetryButton();
        SetPtsToUnlock();
    }

    private void SetRetryButton()
    {
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved"))
        {
            retryFree.SetActive(true);
            retryVideo.SetActive(false);
        } else
        {
            retryFree.SetActive(false);
            retryVideo.SetActive(true);
        }
    }

    private void SetPtsToUnlock()
    {
        int requiredToUnlock;
        if(GUI_Gallery.instance!=null)
        {
            requiredToUnlock = GUI_Gallery.instance.GetUnlockThreshold();
        }else
        {
            // Used when no GUI_Gallery instance exists.
            requiredToUnlock = 10000;
        }
        
        ptsToUnlockText.text = requiredToUnlock.ToString();
    }

    public void WatchAdButton()
    {
        // The gallery variant makes RewardPlayer call Auctioneer.Retry once the video completes,
        // 0.2 seconds after the press.
        AdsController.GetInstance().ShowRewardedVideoGallery(0.2f);
    }

    public void FreeRetryButton()
    {
        Auctioneer.instance.Retry();
    }

    public void CloseButton()
    {
        // Declines the retry, hides the popup, then starts the trader's SaySold coroutine by name.
        Auctioneer.instance.DontRetry();
        gameObject.SetActive(false);
        Auctioneer.instance.currentLevel.trader.StartCoroutine("SaySold");
    }
}
