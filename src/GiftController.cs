/*
 * Runs a free coin gift timer, storing dates as strings in ObscuredPrefs. The wait after each
 * opened gift grows with the count opened: 0, 30, 120, 300, then 420 minutes. The first gift is
 * worth 50 coins and later gifts 15, 20 or 25.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GiftController : MonoBehaviour {

    public static GiftController instance;

    private int coinReward;
    private DateTime lastGiftDate;
    private DateTime nextGiftDate;

    private void Awake()
    {
        instance = this;
    }

    public int GetCoinReward()
    {
        return coinReward;
    }

	// Use this for initialization
	public void Start () {
        // FirstLaunchCheck must run first, because SetNextGiftDate parses LastGiftDate.
        FirstLaunchCheck();
        SetNextGiftDate();
        if(ObscuredPrefs.GetInt("GiftsOpened")==0)
        {
            coinReward = 50;
        }
        else
        {
            // Range(3, 6) yields 3 to 5, so the reward is 15, 20 or 25.
            int rand = UnityEngine.Random.Range(3, 6);
            coinReward = rand * 5;
        }
	}

    private void FirstLaunchCheck()
    {
        // An empty stored string means no date was ever saved, so the current time is recorded.
        if (ObscuredPrefs.GetString("LastGiftDate").Length < 1)
        {
            SetLastGiftDate();
        }
    }

    public int OpenGift()
    {
        // The count rises first so SetNextGiftDate picks the delay for the new count: after the
        // first open it is 1, giving a 30 minute wait.
        ObscuredPrefs.SetInt("GiftsOpened", ObscuredPrefs.GetInt("GiftsOpened") + 1);
        SetLastGiftDate();
        SetNextGiftDate();
        int reward = coinReward;
        // Start rolls the next reward; the value returned is the one rolled before this open.
        Start();
        return reward;
    }


    private void SetLastGiftDate()
    {
        // Saved in the current culture's format and read back with DateTime.Parse.
        ObscuredPrefs.SetString("LastGiftDate",DateTime.Now.ToString());
    }

    private void SetNextGiftDate()
    {
        int timeOfDelay;


        if (ObscuredPrefs.GetInt("GiftsOpened") == 0)
        {
            timeOfDelay = 0;
        } else if (ObscuredPrefs.GetInt("GiftsOpened") == 1)
        {
            timeOfDelay = 30;
        } else if (ObscuredPrefs.GetInt("GiftsOpened") == 2)
        {
            timeOfDelay = 120;
        } else if (ObscuredPrefs.GetInt("GiftsOpened") == 3)
        {
            timeOfDelay =  300;
        } else
        {
            timeOfDelay = 420;
        }

        nextGiftDate = DateTime.Parse(ObscuredPrefs.GetString("LastGiftDate")).AddMinutes(timeOfDelay);
        ObscuredPrefs.SetString("NextGiftDate", nextGiftDate.ToString());
    }

    public bool IsGiftAvailable()
    {
        FirstLaunchCheck();
        // True only strictly after NextGiftDate, which Start must already have written.
        if (DateTime.Parse(ObscuredPrefs.GetString("NextGiftDate")) < DateTime.Now)
        {
            return true;
        }else
        {
            return false;
        }
    }

    public static GiftController GetInstance()
    {
        return instance;
    }
}
