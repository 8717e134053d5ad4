/*
 * Runs an auction guessing game: it builds the audience and chairs, loads saved progress, and
 * moves between the main menu, shop and game screens. Each round shows several bid buttons;
 * picking the one with the highest value raises the current bid and starts the next, larger round.
 * A wrong pick or an expired timer ends the game, which saves the high score and awards coins. In
 * gallery games the first loss below a threshold can offer one retry. Round sizes and price ranges
 * come from a recursive table scaled by a random factor chosen when each game starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Auctioneer : MonoBehaviour
{
    /// <summary>
    /// The three values SetRandomBidFactor picks from. The factor scales how fast the price range
    /// grows from round to round in GetRoundParameters.
    /// </summary>
    private const float RANDOM_BID_VALUE_FACTOR_MIN = 4.4f;
    private const float RANDOM_BID_VALUE_FACTOR_DEF = 5f;
    private const float RANDOM_BID_VALUE_FACTOR_MAX = 5.6f;

    /// <summary>
    /// Cached by the instance getter after the first FindObjectOfType lookup.
    /// </summary>
    private static Auctioneer _instance;

    /// <summary>
    /// Holds the starting bid from the inspector until Awake copies it into initialBid. After that
    /// it is the price shown during play, replaced by the value of each correct pick.
    /// </summary>
    public int currentBid;
    private int initialBid;

    public int totalBids;

    public int round;

    /// <summary>
    /// Template for the bid buttons. Awake gives it to bidsButtonPool and then hides it.
    /// </summary>
    public GameObject bidButtonWzor;
    public ObjectPool bidsButtonPool;
    public List<GameObject> bids;

    public GUI_Game guiGame;
    public GUI_Shop guiShop;
    public GUI_AuctioneerSettings guiSettings;

    /// <summary>
    /// Counts down once per frame in GameCoroutine and is reset to maxTimeForBid after a correct
    /// pick or a retry. Its inspector value is kept in initialTimeForBid for StartGame.
    /// </summary>
    public float timeForBid;
    private float initialTimeForBid;

    public float maxTimeForBid;

    /// <summary>
    /// The button with the winning value in the current round. ShowBids sets it, and OnBidClick,
    /// StartShaking and HideFailedBids compare buttons against it.
    /// </summary>
    public BidButton correctBid;

    public ObjectPool buyersPool;
    public Buyer buyerPrefab;
    public List<Buyer> buyers;

    public GameObject chairPrefab;
    public List<GameObject> chairs;

    public BoxCollider2D distributionCollider;

    /// <summary>
    /// Maps each sprite's name to the sprite. PrepareBuyers expects them in pairs named "public_N"
    /// and "public_NB", for sitting and bidding.
    /// </summary>
    public Dictionary<string, Sprite> publicDictionary;

    public List<Level> levels;

    public Level currentLevel;
    public Level newUnlockedLevel;

    public static Auctioneer instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<Auctioneer>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Coin totals kept in obscured ints. coins is saved under the "coins" key, and
    /// coinsInCurrentGame is worked out by GetCoins at game over.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt coins;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt coinsInCurrentGame;

    public int highScore;

    public GameObject priceArea;

    /// <summary>
    /// The extra level that is not in levels. It is saved as index -1, because levels.IndexOf
    /// returns -1 for it.
    /// </summary>
    public Level levelGoldenAuctioneer;

    public bool isGameOver;
    public bool isShaking;

    /// <summary>
    /// True while bid clicks are ignored. OnBidClick sets it on every accepted click, and only the
    /// end of ShowBids clears it.
    /// </summary>
    public bool onBidClickLocked;

    public bool isGoldenAuctioneerUnlocked;

    public bool isHighScore;

    public bool rateClicked;

    public bool likeForCoinsUsed;

    /// <summary>
    /// Crowd-wow threshold. Each time the bid passes it, OnBidClick moves it up through 5000,
    /// 10000, 15000, and after that to int.MaxValue.
    /// </summary>
    public int wowTh;

    public Sprite[] publicSprites;
    public Sprite goldCurtainSprite;

    /// <summary>
    /// Serialized, but StartGame replaces it through SetRandomBidFactor before any round parameters
    /// are computed.
    /// </summary>
    [SerializeField]
    private float randomBidFactor = RANDOM_BID_VALUE_FACTOR_DEF;

    private void Awake()
    {
        //speedhackDetection
        CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(OnSpeedHackDetected);

        // Loads the shared clip set. SwitchLevel later loads the level set named "audio" plus the
        // level number.
        AudioManager.instance.LoadClips("audio");
        AudioManager.instance.Play("menu music", 0f, true, 1f, 1f);

        // Copies the inspector values so StartGame can restore them for every new game.
        initialTimeForBid = timeForBid;
        initialBid = currentBid;

        buyers = new List<Buyer>();

        priceArea.SetActive(false);

        // 12 matches the largest totalBids that GetRoundParameters returns. The pool of 50 buyers
        // covers the 40 chairs made below.
        bidsButtonPool = new ObjectPool(bidButtonWzor, 12);
        bidButtonWzor.gameObject.SetActive(false);

        buyersPool = new ObjectPool(buyerPrefab.gameObject, 50);
        buyerPrefab.gameObject.SetActive(false);

        bids = new List<GameObject>();

        // All levels start hidden. SwitchLevel turns on only currentLevel.
        foreach(Level level in levels)
        {
            level.gameObject.SetActive(false);
        }

        // Lays out 5 rows of 8 chairs, 40 in total, cloned from chairPrefab under the same parent.
        // Columns are 0.95 units apart and rows are 1 unit lower each time. Odd rows shift left by
        // 0.5 to give a staggered seating pattern; for example, the chair at row 1, column 2 is
        // offset by (1.4, -1) from the prefab.
        chairs = new List<GameObject>();
        float deltaX = 0;
        for(int row = 0; row < 5; row++)
        {
            if(row % 2 == 0)
            {
                deltaX = 0f;
            }
            else
            {
                deltaX = -0.5f;
            }
            for(int i = 0; i < 8; i++)
            {
                GameObject chair = Instantiate(chairPrefab);
                chairs.Add(chair);
                chair.transform.SetParent(chairPrefab.transform.parent, false);
                chair.transform.position = chairPrefab.transform.position;
                chair.transform.Translate(i * 0.95f + deltaX, -row * 1f, 0);
            }
        }
        chairPrefab.SetActive(false);

        // Must run before PrepareBuyers below, which reads sprites from publicDictionary.
        LoadPublic();

        //LOAD HIGHSCORE
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("highscore"))
        {
            highScore = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("highscore");
        }

        //LOAD COINS
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("coins"))
        {
            coins = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("coins");
        }

        //LOAD GOLDEN AUCTIONEER UNLOCK
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("isGoldenUnlocked"))
        {
            isGoldenAuctioneerUnlocked = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("isGoldenUnlocked");
            // The golden level's unlock state comes only from this key. UnlockLevel also appends
            // its flag to the "levels" string, but the loop below reads only the first
            // levels.Count characters.
            levelGoldenAuctioneer.unlocked = isGoldenAuctioneerUnlocked;
        }

        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("rateClicked"))
        {
            rateClicked = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("rateClicked");
        }

        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("likeForCoinsUsed"))
        {
            likeForCoinsUsed = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("likeForCoinsUsed");
        }

        //LOAD CURRENTLEVEL
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("currentLevelNr"))
        {
            int levelIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("currentLevelNr");
            // -1 means the golden level, matching what SwitchLevel saves. Any other value indexes
            // levels directly.
            if(levelIndex == -1)
            {
                currentLevel = levelGoldenAuctioneer;
            }
            else
            {
                currentLevel = levels[levelIndex];
            }
        }

        //LOAD LEVELS UNLOCKS
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("levels"))
        {
            string unlockedLevels = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("levels");

            Debug.Log("Levels: " + unlockedLevels);

            for(int i = 0; i < levels.Count; i++)
            {
                if(i < unlockedLevels.Length)
                {
                    if(unlockedLevels[i] == 'X')
                    {
                        levels[i].unlocked = false;
                    }
                    else if(unlockedLevels[i] == 'O')
                    {
                        levels[i].unlocked = true;
                    }
                    else
                    {
                        Debug.LogWarning("ERROR");
                    }
                }

            }
        }

        // Uses currentLevel's chair sprite, so currentLevel must already be set, either from the
        // saved index above or from the inspector.
        PrepareBuyers();

        GUIs.instance.TurnOffAll();
        GoToMainMenu();
    }

    private void LoadPublic()
    {
        // Dictionary.Add throws on duplicate keys, so every sprite in publicSprites needs a
        // distinct name.
        publicDictionary = new Dictionary<string, Sprite>();
        for(int index = 0; index < publicSprites.Length; index++)
        {
            publicDictionary.Add(publicSprites[index].name, publicSprites[index]);
        }
    }

    /// <summary>
    /// Stopping by name before starting means a second call restarts the fade sequence instead of
    /// running two copies. Unity stops by string only coroutines that were started by string.
    /// </summary>
    public void GoToMainMenu()
    {
        StopCoroutine("GoToMainMenuCor");
        StartCoroutine("GoToMainMenuCor");
        Debug.Log("Go to main menu");
    }

    /// <summary>
    /// Fades to black over 0.5 s, rebuilds the level and the menu screens while the screen is
    /// hidden, then cuts black on and fades it out.
    /// </summary>
    IEnumerator GoToMainMenuCor()
    {
        GUIs.instance.SetActiveGUI("Black", true, GUIs.Transition.Fade, 0.5f);
        yield return new WaitForSeconds(0.5f);

        GUIs.instance.TurnOffAll();
        SwitchLevel();
        GUIs.instance.SetActiveGUI("Game", true, GUIs.Transition.Cut, 0);
        GUIs.instance.SetActiveGUI("Main", true, GUIs.Transition.Cut, 0);

        GUIs.instance.SetActiveGUI("Black", true, GUIs.Transition.Cut, 0);
        GUIs.instance.SetActiveGUI("Black", false, GUIs.Transition.Fade, 0.5f);

        ShowOrNotGallery();

        currentLevel.trader.StartIdle();

        OfferPopupController.GetInstance().ShowUnlockAllPopup();

        AdsController.GetInstance().HideBannerAd();


        AdsTapdaqOnBootup.blockTapdaqInterstitial = false;
        // Set from outside this code to start a gallery game right after the menu has been
        // rebuilt. It is cleared first, so the game starts only once.
        if(shouldStartGalleryGame)
        {
            shouldStartGalleryGame = false;
            StartGame();
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Reopens the gallery after a gallery game, but only if more than 5 seconds have passed since
    /// galleryCloseTime.
    /// </summary>
    private void ShowOrNotGallery()
    {
        if(isGalleryGame)
        {
            if(Time.time - 5f > galleryCloseTime)
            {
                Debug.Log("showing gallery");
                GUIs.instance.SetActiveGUI("Gallery", true, GUIs.Transition.Cut, 0);
            }
            else
            {
                Debug.Log("gallery already on");
            }
        }
        else
        {

        }
    }

    public void GoToShop()
    {
        GUIs.instance.TurnOffAll();

        GUIs.instance.SetActiveGUI("Game", true, GUIs.Transition.Cut, 0);
        GUIs.instance.SetActiveGUI("Shop", true, GUIs.Transition.Cut, 0);

        AdsController.GetInstance().HideBannerAd();
    }

    // Update is called once per frame
    void Update()
    {
        HandleBackButton();
    }

    /// <summary>
    /// Checks screens from topmost to bottom, so popups close before the screens beneath them.
    /// "Game" is checked late because GoToMainMenuCor and GoToShop keep the Game screen active
    /// under Main and Shop. Checking it earlier would block the back button on those screens.
    /// </summary>
    private void HandleBackButton()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Back button pressed");

            AudioManager.instance.Play("button_click");

            if(GUIs.instance.Get("Get Golden Auctioneer").activeSelf)
            {
                GUIs.instance.Get("Get Golden Auctioneer").SetActive(false);
            }
            else if(GUIs.instance.Get("Get Unlock All").activeSelf)
            {
                GUIs.instance.Get("Get Unlock All").SetActive(false);
            }
            else if(GUIs.instance.Get("Get Remove Ads").activeSelf)
            {
                GUIs.instance.Get("Get Remove Ads").SetActive(false);
            }
            else if(GUIs.instance.Get("Rate").activeSelf)
            {
                GUIs.instance.Get("Rate").SetActive(false);
            }
            else if(GUIs.instance.Get("Popup New Unlock").activeSelf)
            {
                GUIs.instance.Get("Popup New Unlock").SetActive(false);
            }
            else if(GUIs.instance.Get("Gallery Popup Welcome").activeSelf)
            {
                GUIs.instance.Get("Gallery Popup Welcome").SetActive(false);
            }
            else if(GUIs.instance.Get("Gallery").activeSelf)
            {
                GUI_Gallery.instance.CloseGallery();
            }
            else if(GUIs.instance.Get("Quit").activeSelf)
            {
                GUIs.instance.Get("Quit").SetActive(false);
            }
            else if(GUIs.instance.Get("Start").activeSelf)
            {
                UnityAndroidExtras.instance.makeToast("Back button is not available on this screen", 0);
            }
            else if(GUIs.instance.Get("SocialGPG").activeSelf)
            {
                GUIs.instance.Get("SocialGPG").SetActive(false);
            }
            else if(GUIs.instance.Get("Settings").activeSelf)
            {
                GUIs.instance.Get("Settings").SetActive(false);
            }
            else if(GUIs.instance.Get("NoVideoError").activeSelf)
            {
                GUIs.instance.Get("NoVideoError").SetActive(false);
            }
            else if(GUIs.instance.Get("Shop").activeSelf)
            {
                GoToMainMenu();
            }
            else if(GUIs.instance.Get("Game Over").activeSelf)
            {
                GoToMainMenu();
            }
            else if(GUIs.instance.Get("Main").activeSelf)
            {
                GUIs.instance.SetActiveGUI("Quit", true, GUIs.Transition.Cut, 0);
            }
            else if(GUIs.instance.Get("Game").activeSelf)
            {
                UnityAndroidExtras.instance.makeToast("Back button is not available on this screen", 0);
            }
            else
            {
                GoToMainMenu();
            }
        }
    }

    /// <summary>
    /// Does nothing when currentLevel is null. Otherwise it shows only that level, saves its index,
    /// restarts its ambient sounds, reseats the audience and lowers the curtain.
    /// </summary>
    public void SwitchLevel()
    {
        if(currentLevel != null)
        {
            foreach(Level level in levels)
            {
                level.gameObject.SetActive(false);
            }
            levelGoldenAuctioneer.gameObject.SetActive(false);

            AudioManager.instance.LoadClips("audio" + currentLevel.nr);

            currentLevel.gameObject.SetActive(true);

            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("currentLevelNr", levels.IndexOf(currentLevel));
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();

            PlayBackgroundSounds();

            PrepareBuyers();
            currentLevel.CurtainDown();

            priceArea.SetActive(false);
        }
    }

    public void PlayBackgroundSounds()
    {
        // CancelInvoke with no arguments cancels every pending Invoke on this component, not only
        // the sound loops. That includes any scheduled BidsClear or ShowGameOverGUI calls.
        CancelInvoke();

        // Stops every level's ambient sound before starting the current level's sounds, so sounds
        // from the previous level do not carry over.
        AudioManager.instance.FadeOut("a10 On The Farm", 1f);
        AudioManager.instance.Stop("a10 Quick Fart");
        AudioManager.instance.FadeOut("a7 Shorebirds Talking On", 1f);
        AudioManager.instance.FadeOut("a8 Space beeeping", 1f);
        AudioManager.instance.Stop("a9 Whistle At Girl");
        AudioManager.instance.FadeOut("a12 Cows", 1f);
        AudioManager.instance.FadeOut("a16 ambient", 1f);

        // Levels 7, 8, 9, 10 and 12 repeat one-shot sounds on timers; level 10 uses two staggered
        // timers. Level 16 plays one looping ambient clip. Other levels get no ambient sound.
        if(currentLevel.nr == 10)
        {
            InvokeRepeating("PlayBgSoundsOfLvl10A", 0f, 10f);
            InvokeRepeating("PlayBgSoundsOfLvl10B", 4f, 12f);
        }
        else if(currentLevel.nr == 7)
        {
            InvokeRepeating("PlayBgSoundsOfLvl7", 0f, 15f);
        }
        else if(currentLevel.nr == 8)
        {
            InvokeRepeating("PlayBgSoundsOfLvl8", 0f, 15f);
        }
        else if (currentLevel.nr == 9)
        {
            InvokeRepeating("PlayBgSoundsOfLvl9", 10f, 22f);
        }
        else if(currentLevel.nr == 12)
        {
            InvokeRepeating("PlayBgSoundsOfLvl12", 10f, 15f);
        }
        else if(currentLevel.nr == 16)
        {
            AudioManager.instance.Play("a16 ambient", 0, true, 0.5f);
        }
    }

    private void PlayBgSoundsOfLvl10A()
    {
        // Each repeat adds a random start delay, so the timed sounds do not fall exactly on the
        // repeat interval.
        AudioManager.instance.Play("a10 On The Farm", Random.Range(0f, 3f), false, 0.7f);
    }

    private void PlayBgSoundsOfLvl10B()
    {
        AudioManager.instance.Play("a10 Quick Fart", Random.Range(0f, 3f), false);
    }

    private void PlayBgSoundsOfLvl7()
    {
        AudioManager.instance.Play("a7 Shorebirds Talking On", Random.Range(0f, 3f), false, 0.7f);
    }

    private void PlayBgSoundsOfLvl8()
    {
        AudioManager.instance.Play("a8 Space beeeping", Random.Range(0f, 3f), false, 0.8f);
    }

    private void PlayBgSoundsOfLvl9()
    {
        AudioManager.instance.Play("a9 Whistle At Girl", Random.Range(0f, 10f), false);
    }

    private void PlayBgSoundsOfLvl12()
    {
        AudioManager.instance.Play("a12 Cows", Random.Range(0f, 5f), false);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so randIndex is 0, 1 or 2, and each
    /// factor has an equal chance.
    /// </summary>
    private void SetRandomBidFactor()
    {
        int randIndex = Random.Range(0, 3);
        if(randIndex == 0)
        {
            randomBidFactor = RANDOM_BID_VALUE_FACTOR_MIN;
        }
        else if(randIndex == 1)
        {
            randomBidFactor = RANDOM_BID_VALUE_FACTOR_MAX;
        }
        else
        {
            randomBidFactor = RANDOM_BID_VALUE_FACTOR_DEF;
        }
    }

    /// <summary>
    /// Resets the per-game state, starts the crowd audio and the Start screen, and begins the
    /// curtain sequence. The starting bid and round both depend on the level's position in levels,
    /// clamped to 0 to 3.
    /// </summary>
    public void StartGame()
    {
        SetRandomBidFactor();

        didRetry = false;

        AudioManager.instance.FadeOut("menu music", 3f);
        AudioManager.instance.Stop("crowd upon start and on end screen");
        AudioManager.instance.Play("crowd upon start and on end screen");
        AudioManager.instance.FadeOut("crowd upon start and on end screen", 3f);
        AudioManager.instance.FadeIn("crowd ambient", 3f, true, 0.3f, 0f);

        GUIs.instance.SetActiveGUI("Main", false, GUIs.Transition.Cut, 0);
        GUIs.instance.SetActiveGUI("Game Over", false, GUIs.Transition.Cut, 0);
        GUIs.instance.SetActiveGUI("Start", true, GUIs.Transition.Cut, 0);

        timeForBid = initialTimeForBid;
        currentBid = initialBid;

        // The golden level gives -1, which is clamped to 0. Levels past the fourth are clamped to
        // 3. For example, level index 2 takes its start bid from round 1's range (21 to 35 with
        // factor 5).
        int levelNr = levels.IndexOf(currentLevel);
        if(levelNr < 0)
        {
            levelNr = 0;
        }
        if(levelNr > 3)
        {
            levelNr = 3;
        }
        CalculateCurrentBid(levelNr);

        guiGame.ShowCurrentBid();

        // Turning the level off and on again runs its disable and enable callbacks, which resets
        // it for the new game.
        currentLevel.gameObject.SetActive(false);
        currentLevel.gameObject.SetActive(true);

        currentLevel.curtain.gameObject.SetActive(true);

        if(isGalleryGame)
        {
            currentLevel.ShowGalleryGameIndicator();
        }

        priceArea.SetActive(true);

        // The first round matches the clamped level index. A higher level skips the smaller early
        // rounds.
        round = 0;
        int levelNumber = levels.IndexOf(currentLevel);
        if(levelNumber < 0)
        {
            levelNumber = 0;
        }
        if(levelNumber > 3)
        {
            levelNumber = 3;
        }
        round = levelNumber;

        coinsInCurrentGame = 0;

        isGameOver = false;
        isHighScore = false;

        currentLevel.curtain.GetComponent<Animation>().Play();
        guiGame.publicGradient.GetComponent<Animation>().Play();
        StartCoroutine("CurtainUp");

        AdsController.GetInstance().ShowBannerAd();
    }

    /// <summary>
    /// Shows the item, starts the auction after 0.6 s, and plays a crowd wow after a further 1 s.
    /// Random.Range(1, 5) picks a clip suffix from 1 to 4.
    /// </summary>
    public IEnumerator CurtainUp()
    {
        currentLevel.ShowNextItem();

        yield return new WaitForSeconds(0.6f);
        currentLevel.trader.StartAuction();

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.Play("sfx_IxbeDor_Auctioneer_crowd_wow_0" + Random.Range(1, 5));
    }

    /// <summary>
    /// Returns all buyers to the pool and seats one on each chair, since Random.Range(0, 100) is
    /// never negative. Sprite pairs are assigned in turn, starting from a random index between 1
    /// and publicDictionary.Count / 2.
    /// </summary>
    public void PrepareBuyers()
    {
        buyersPool.ReturnAllObjects();

        int publicIndex = Random.Range(0, publicDictionary.Count / 2);
        publicIndex++;

        foreach(GameObject chair in chairs)
        {
            chair.GetComponent<Image>().sprite = currentLevel.chair;

            if(Random.Range(0, 100) >= 0)
            {
                Buyer buyer = buyersPool.GetObject().GetComponent<Buyer>();

                // The indexer throws if the "public_N" or "public_NB" sprite is missing from
                // publicDictionary.
                buyer.sitting = publicDictionary["public_" + publicIndex.ToString()];
                if(buyer.sitting.name == null)
                {
                    Debug.LogWarning(buyer.sitting, buyer.gameObject);
                }
                buyer.bidding = publicDictionary["public_" + publicIndex.ToString() + "B"];
                if(buyer.bidding.name == null)
                {
                    Debug.LogWarning(buyer.bidding, buyer.gameObject);
                }
                buyer.GetComponent<Image>().sprite = buyer.sitting;

                buyer.transform.SetParent(chair.transform.parent, false);
                // Puts the buyer just before its chair in sibling order, so the chair is drawn
                // over it.
                buyer.transform.SetSiblingIndex(chair.transform.GetSiblingIndex() - 1);
                buyer.transform.position = chair.transform.position;

                buyers.Add(buyer);

                publicIndex = publicIndex.Increment(publicDictionary.Count / 2, 1);
            }
        }
    }

    public void BuyersBidDown()
    {
        foreach(Buyer buyer in buyers)
        {
            buyer.GetComponent<Image>().sprite = buyer.sitting;
        }
    }

    /// <summary>
    /// Hides the buttons at once but clears the list and the pool 0.2 s later. ShowBids waits 0.3 s
    /// before taking new buttons, so this clear runs before the new ones are added.
    /// </summary>
    public void HideBids()
    {
        BuyersBidDown();
        foreach(GameObject bid in bids)
        {
            bid.GetComponent<BidButton>().Hide();
        }

        Invoke("BidsClear", 0.2f);
    }

    public void BidsClear()
    {
        bids.Clear();
        bidsButtonPool.ReturnAllObjects();
    }

    /// <summary>
    /// Settings for one round: how many bid buttons to show and the price range the winning value
    /// comes from.
    /// </summary>
    private class RoundParameters
    {
        public int totalBids
        {
            get;
            set;
        }
        public float bidMin
        {
            get;
            set;
        }
        public float bidMax
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Recursive: every round after 0 starts 1 above the previous round's bidMax and grows by round
    /// × delta. Here delta is 10 + round × randomBidFactor, clamped to 100. With factor 5: round 0
    /// is 12 to 20; round 1 is 21 to 35 (delta 15); round 2 is 36 to 75 (delta 20); round 3 is 76
    /// to 150 (delta 25). The recursion depth equals round.
    /// </summary>
    private RoundParameters GetRoundParameters(int round)
    {
        RoundParameters result;

        float delta = Mathf.Clamp(10f + round * randomBidFactor, 0, 100);

        float bidMax = 0f;
        float bidMin = 0f;

        if(round == 0)
        {
            bidMin = 12;
            bidMax = 20;
        }
        else
        {
            RoundParameters lastRoundParameters = GetRoundParameters(round - 1);

            bidMin = lastRoundParameters.bidMax + 1;
            bidMax = lastRoundParameters.bidMax + round * delta;
        }

        // The button count rises from 2 to 5 over rounds 0 to 3, then grows by one every two
        // rounds, and stays at 12 from round 17 on.
        switch(round)
        {
            case 0:
                result = new RoundParameters()
                {
                    totalBids = 2,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 1:
                result = new RoundParameters()
                {
                    totalBids = 3,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 2:
                result = new RoundParameters()
                {
                    totalBids = 4,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 3:
                result = new RoundParameters()
                {
                    totalBids = 5,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 4:
                result = new RoundParameters()
                {
                    totalBids = 5,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 5:
                result = new RoundParameters()
                {
                    totalBids = 6,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 6:
                result = new RoundParameters()
                {
                    totalBids = 6,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 7:
                result = new RoundParameters()
                {
                    totalBids = 7,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 8:
                result = new RoundParameters()
                {
                    totalBids = 7,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 9:
                result = new RoundParameters()
                {
                    totalBids = 8,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 10:
                result = new RoundParameters()
                {
                    totalBids = 8,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 11:
                result = new RoundParameters()
                {
                    totalBids = 9,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 12:
                result = new RoundParameters()
                {
                    totalBids = 9,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 13:
                result = new RoundParameters()
                {
                    totalBids = 10,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 14:
                result = new RoundParameters()
                {
                    totalBids = 10,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 15:
                result = new RoundParameters()
                {
                    totalBids = 11,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            case 16:
                result = new RoundParameters()
                {
                    totalBids = 11,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
            default:
                result = new RoundParameters()
                {
                    totalBids = 12,
                    bidMin = bidMin,
                    bidMax = bidMax
                };
                break;
        }

        return result;
    }

    /// <summary>
    /// Level 0 always starts at 2. Any other level draws a value from the previous round's range
    /// and truncates it to an int. For example, level 1 uses round 0, so the start bid is 12 to 20.
    /// </summary>
    public void CalculateCurrentBid(int levelNr)
    {
        if(levelNr == 0)
        {
            currentBid = 2;
        }
        else
        {
            RoundParameters roundParameters = GetRoundParameters(levelNr - 1);

            currentBid = (int)Random.Range(roundParameters.bidMin, roundParameters.bidMax);
        }
    }

    /// <summary>
    /// Stops the timer and the shaking, waits 0.3 s, then restarts the timer and deals one button
    /// at a time, 0.1 s apart, each raising a random buyer's hand. Clicks stay locked until every
    /// button is shown.
    /// </summary>
    public IEnumerator ShowBids()
    {
        StopCoroutine("GameCoroutine");
        StopShaking();
        isShaking = false;

        yield return new WaitForSeconds(0.3f);
        StartCoroutine("GameCoroutine");

        RoundParameters roundParameters = GetRoundParameters(round);
        totalBids = roundParameters.totalBids;

        for(int index = 0; index < totalBids; index++)
        {
            GameObject bid = bidsButtonPool.GetObject();
            bids.Add(bid);
            bid.gameObject.SetActive(false);
        }

        // Positions must be set before SortBidsInHierarchyByY, which orders the buttons by their y
        // value.
        distributionCollider.DistributeGrid(bids, 3, 4, 0.25f);

        SortBidsInHierarchyByY();

        // One random slot holds the winning value, which is drawn from the top third of the
        // round's range. For round 0 (12 to 20), that is 20 − 0.33 × 8 = 17.36 to 20, so the value
        // is 17 to 20.
        int correctBidNr = Random.Range(0, totalBids);
        List<int> failBids = new List<int>();

        int correctBidVal = (int)Random.Range(roundParameters.bidMax - 0.33f * (roundParameters.bidMax - roundParameters.bidMin), roundParameters.bidMax);

        for(int i = 0; i < totalBids; i++)
        {
            AudioManager.instance.Play("bid_cloud_appear");

            BidButton bid = bids[i].GetComponent<BidButton>();

            if(i == correctBidNr)
            {
                correctBid = bid;
                correctBid.val = correctBidVal;
            }
            else
            {
                // Losing values are interpolated between one above the current bid and the winning
                // value, using the fraction from Extensions.HaltonSequence for this slot.
                bid.val = (int)Mathf.Round(Mathf.Lerp(currentBid + 1, correctBidVal, Extensions.HaltonSequence(i, totalBids + 1)));

                failBids.Add(bid.val);
            }

            bid.gameObject.SetActive(true);
            bid.Show();
            
            Buyer buyer = buyers[Random.Range(0, buyers.Count)];
            buyer.GetComponent<Image>().sprite = buyer.bidding;

            yield return new WaitForSeconds(0.1f);
        }

        guiGame.timeBar.SetActive(true);

        onBidClickLocked = false;
    }
    
    /// <summary>
    /// Sorts the buttons from highest to lowest y and places them right after priceArea in sibling
    /// order. Lower buttons come later, so they are drawn on top of the ones above them.
    /// </summary>
    public void SortBidsInHierarchyByY()
    {
        bids.Sort(delegate (GameObject a, GameObject b)
        {
            return b.transform.position.y.CompareTo(a.transform.position.y);
        });

        int priceAreaIndex = priceArea.transform.GetSiblingIndex();
        for(int i = 0; i < bids.Count; i++)
        {
            bids[i].transform.SetSiblingIndex(priceAreaIndex + 1 + i);
        }
    }

    /// <summary>
    /// Ticks the bid timer once per frame and updates the time bar. It ends on game over or while a
    /// gallery retry is in progress, and only ShowBids starts it again.
    /// </summary>
    public IEnumerator GameCoroutine()
    {
        while(isGameOver == false && isProcessingRetry == false)
        {
            timeForBid -= Time.deltaTime;

            ShowCurrentTime();
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// A correct pick raises the bid, moves to the next round and deals new buttons. A wrong pick
    /// zeroes the timer and scatters 15 random buyers. onBidClickLocked stays set after a wrong
    /// pick, so later clicks are ignored.
    /// </summary>
    public void OnBidClick(BidButton bidButton)
    {
        if(isGameOver || onBidClickLocked)
        {
            return;
        }
        onBidClickLocked = true;

        if(bidButton == correctBid)
        {
            // The pitch rises with each round. For example, round 12 plays at 1.5.
            AudioManager.instance.Play("good_answer", pitch : 1f + round / 24f);

            currentLevel.trader.ThankingAndChanting();

            currentBid = bidButton.val;

            #region crowd wows
            if(!isGalleryGame)
            {
                if(currentBid > wowTh)
                {
                    AudioManager.instance.Play("sfx_IxbeDor_Auctioneer_crowd_wow_0" + Random.Range(1, 5));

                    // Moves up through the fixed thresholds. Any other value jumps straight to
                    // int.MaxValue, which turns the wow off for the rest of the session.
                    if(wowTh == 5000)
                    {
                        wowTh = 10000;
                    }
                    else if(wowTh == 10000)
                    {
                        wowTh = 15000;
                    }
                    else
                    {
                        wowTh = int.MaxValue;
                    }
                }
            }
            #endregion




            // Chooses the auctioneer's pointing gesture from the button's world x. At 111 or
            // below, no gesture plays.
            if(bidButton.transform.position.x > 115)
            {
                currentLevel.trader.StartCoroutine("PointRight");
            }
            else if(bidButton.transform.position.x > 113.5)
            {
                currentLevel.trader.StartCoroutine("PointMiddle");
            }
            else if(bidButton.transform.position.x > 111)
            {
                currentLevel.trader.StartCoroutine("PointLeft");
            }


            round++;
            currentLevel.trader.ClearTasks();

            timeForBid = maxTimeForBid;

            if(timeForBid > maxTimeForBid)
            {
                timeForBid = maxTimeForBid;
            }
            guiGame.ShowCurrentBid();

            // HideBids runs first so its delayed clear takes the old buttons before ShowBids adds
            // the new ones.
            HideBids();
            StartCoroutine("ShowBids");
        }
        else
        {
            timeForBid = 0f;
            currentLevel.trader.RapidSold();

            bidButton.textBidValue.color = Color.red;

            AudioManager.instance.Play("wrong_answer");

            for(int i = 0; i < 15; i++)
            {
                buyers[Random.Range(0, buyers.Count)].Move();
            }
        }

        ShowCurrentTime();
    }

    /// <summary>
    /// Picks the highest threshold the bid exceeds, checking from the top down. If the bid is at or
    /// below coin1Threshold, the value set by StartGame (0) is kept. The golden level doubles the
    /// result, so 3 becomes 6.
    /// </summary>
    public void GetCoins()
    {
        if(currentBid > coin3Threshold)
        {
            coinsInCurrentGame = 3;
        }
        else if(currentBid > coin2Threshold)
        {
            coinsInCurrentGame = 2;
        }
        else if (currentBid > coin1Threshold)
        {
            coinsInCurrentGame = 1;
        }

        if(currentLevel == levelGoldenAuctioneer)
        {
            coinsInCurrentGame *= 2;
        }
    }

    /// <summary>
    /// Passes the remaining time as a fraction of maxTimeForBid. It can drop below zero while
    /// GameCoroutine keeps subtracting.
    /// </summary>
    public void ShowCurrentTime()
    {
        float time = timeForBid / maxTimeForBid;
        guiGame.ShowCurrentTime(time);
    }

    public bool isGalleryGame;
    public bool didRetry;
    public bool isProcessingRetry;
    public float galleryCloseTime;
    /// <summary>
    /// The gallery flags work together: didRetry allows only one retry per gallery game, and
    /// isProcessingRetry pauses GameCoroutine while the retry popup is handled.
    /// </summary>
    public bool shouldStartGalleryGame;

    public void GameOver()
    {
        // The retry path is taken only once per gallery game and only when the bid is below the
        // gallery unlock threshold. Otherwise this is a normal game over.
        if(isGalleryGame && !didRetry && currentBid < GUI_Gallery.instance.GetUnlockThreshold())
        {
            ProcessGalleryGameWrongAnswer();
        }
        else
        {
            ProcessGameOver();
        }
    }

    private void ProcessGalleryGameWrongAnswer()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("NormalGamesInARow", 3);
        AudioManager.instance.Play("sfx_IxbeDor_Auctioneer_crowd_wow_0" + Random.Range(2, 5));

        // Ends the GameCoroutine loop on its next frame, so the timer stops while the popup is
        // shown.
        isProcessingRetry = true;

        HideFailedBids();
        correctBid.Invoke("Hide", 1.2f);

        Invoke("ShowRetryPopup", 1f);
    }

    /// <summary>
    /// Runs 1 s after the wrong answer, after the failed bids have been hidden. The correct bid
    /// hides 0.2 s later through its own Invoke.
    /// </summary>
    private void ShowRetryPopup()
    {
        GUIs.instance.SetActiveGUI("RetryGalleryGame", true);

        HideBids();
    }

    /// <summary>
    /// Saves statistics and the high score, awards coins, and then plays a timed ending: the
    /// correct bid hides at 2 s, the buttons are cleared at 2.2 s, and "SOLD!" and the Game Over
    /// screen appear at 3 s.
    /// </summary>
    private void ProcessGameOver()
    {
        isGameOver = true;

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("NormalGamesInARow", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("NormalGamesInARow") - 1);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("GamesPlayed", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GamesPlayed") + 1);
        if(currentBid > highScore)
        {
            highScore = currentBid;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("highscore", highScore);

            isHighScore = true;
        }
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();

        // Both coroutines were started by name, which stopping by name requires.
        StopCoroutine("GameCoroutine");
        StopCoroutine("ShowBids");

        GetCoins();
        StopShaking();

        HideFailedBids();
        BuyersBidDown();

        correctBid.Invoke("Hide", 2);

        Invoke("BidsClear", 2.2f);
        Invoke("WriteSold", 3);
        Invoke("ShowGameOverGUI", 3);

        AdsController.GetInstance().HandleInterstitials();
        AdsController.GetInstance().HideBannerAd();
    }


    /// <summary>
    /// Declining a retry ends the game normally. The flag is cleared after ProcessGameOver, and
    /// isGameOver keeps GameCoroutine from resuming.
    /// </summary>
    public void DontRetry()
    {
        ProcessGameOver();

        isProcessingRetry = false;
    }

    /// <summary>
    /// Sets didRetry so the next GameOver goes straight to ProcessGameOver. The timer loop resumes
    /// only after isProcessingRetry is cleared by RetryResetTimeForBid and ShowBids restarts
    /// GameCoroutine.
    /// </summary>
    public void Retry()
    {
        GUIs.instance.SetActiveGUI("RetryGalleryGame", false);
        GUIs.instance.SetActiveGUI("Start", true);

        timeForBid = maxTimeForBid;
        ShowCurrentTime();

        HideBids();
        currentLevel.trader.StartAuction();

        didRetry = true;
    }

    public void RetryResetTimeForBid()
    {
        isProcessingRetry = false;
    }

    public void ShowGameOverGUI()
    {
        AudioManager.instance.FadeOut("crowd ambient", 2f);
        AudioManager.instance.FadeIn("menu music", 4f, true, 1f, 0f);

        GUIs.instance.SetActiveGUI("Game Over", true);

        AdsController.GetInstance().HideBannerAd();
    }

    public void WriteSold()
    {
        guiGame.currentBidValue.text = "SOLD!";
    }

    /// <summary>
    /// Returns the first locked level in list order, or null when every level is unlocked. The
    /// golden level is never considered.
    /// </summary>
    public Level GetFirstLockedLevel()
    {
        for(int index = 0; index < levels.Count; index++)
        {
            if(levels[index].unlocked == false)
            {
                return levels[index];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first locked level only when the coins cover its price. Otherwise it returns
    /// null, even if a later locked level is cheaper.
    /// </summary>
    public Level GetAffordableNextLevel()
    {
        Level nextLevel = GetFirstLockedLevel();
        if(nextLevel && coins >= nextLevel.price)
        {
            return nextLevel;
        }
        return null;
    }

    /// <summary>
    /// For the golden level, IndexOf is -1, so this returns levels[0]. The last level in the list
    /// gets null.
    /// </summary>
    public Level GetNextLevel()
    {
        int thisLevelIndex = levels.IndexOf(currentLevel);

        if(thisLevelIndex + 1 < levels.Count)
        {
            return levels[thisLevelIndex + 1];
        }
        return null;
    }

    [Header("Progi zarabiania monet:")]
    public int coin1Threshold;
    public int coin2Threshold;
    public int coin3Threshold;

    /// <summary>
    /// Clears every saved key, re-runs the setup of the gift and offer controllers, and locks every
    /// level except levels[0] before returning to the menu.
    /// </summary>
    public void RestartGame()
    {
        highScore = 0;
        coins = 0;

        isGoldenAuctioneerUnlocked = false;

        rateClicked = false;
        likeForCoinsUsed = false;

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
        GiftController.instance.Start();
        OfferPopupController.instance.Awake();

        currentLevel = levels[0];

        for(int i = 1; i < levels.Count; i++)
        {
            levels[i].unlocked = false;
        }

        GoToMainMenu();

    }

    /// <summary>
    /// Writes one 'O' per level with no trailing golden flag. Awake reads only levels.Count
    /// characters, so the golden state is unaffected.
    /// </summary>
    public void UnlockAll()
    {
        string unlockedLevels = string.Empty;

        for(int i = 0; i < levels.Count; i++)
        {
            levels[i].unlocked = true;
            unlockedLevels += "O";
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("levels", unlockedLevels);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    /// <summary>
    /// Sets the keys "GalleryItem_nr_item" for nr from 0 to levels.Count and for items 0 to 10.
    /// </summary>
    public void UnlockAllGalleryItems()
    {
        for(int nr = 0; nr < levels.Count + 1; nr++)
        {
            for(int itemIndex = 0; itemIndex < 11; itemIndex++)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("GalleryItem_" + nr + "_" + itemIndex, true);
            }
        }
    }

    /// <summary>
    /// The guard keeps repeated calls from restarting the animations. On the first level, for
    /// rounds up to 3, the correct button plays a "hint" animation instead of shaking.
    /// </summary>
    public void StartShaking()
    {
        if(!isShaking)
        {
            foreach(GameObject bid in bids)
            {
                BidButton bidButton = bid.GetComponent<BidButton>();

                if(bidButton == correctBid && round <= 3 && currentLevel == levels[0])
                {
                    bidButton.GetComponent<Animation>().Play("hint");
                }
                else
                {
                    bidButton.StartShaking();
                }
            }
        }
        isShaking = true;
    }

    public void StopShaking()
    {
        if(isShaking)
        {
            foreach(GameObject bid in bids)
            {
                bid.GetComponent<BidButton>().StopShaking();
            }
        }
        isShaking = false;
    }

    public void HideFailedBids()
    {
        foreach(GameObject bid in bids)
        {
            BidButton bidButton = bid.GetComponent<BidButton>();

            if(bidButton != correctBid)
            {
                bidButton.Hide();
            }
        }
    }

    /// <summary>
    /// Returns false and changes nothing when coins fall short. On success it deducts the price,
    /// saves coins, and rebuilds the whole unlock string. For example, with four levels where the
    /// first two are unlocked and the golden level is locked, the string is "OOXXX".
    /// </summary>
    public bool UnlockLevel(Level level)
    {
        if(coins >= level.price)
        {
            level.unlocked = true;
            coins -= level.price;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("coins", coins);

            string unlockedLevels = string.Empty;

            for(int i = 0; i < levels.Count; i++)
            {
                if(levels[i].unlocked)
                {
                    unlockedLevels += "O";
                }
                else
                {
                    unlockedLevels += "X";
                }
            }
            if(levelGoldenAuctioneer.unlocked)
            {
                unlockedLevels += "O";
            }
            else
            {
                unlockedLevels += "X";
            }
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("levels", unlockedLevels);

            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("isNewInShop", true);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();

            return true;
        }
        else
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();

            Debug.LogWarning("UnlockLevel: brak wystarczajacej liczby monet!!!", gameObject);

            return false;
        }
    }

    public void GoToSettings()
    {
        GUIs.instance.SetActiveGUI("Settings", true);
    }

    private void OnSpeedHackDetected()
    {
    }

    /// <summary>
    /// Formats the coin count as "coins/price" toward the first locked level. Once every level is
    /// unlocked, it returns the plain count.
    /// </summary>
    public string TotalCoinsText()
    {
        Level nextLevel = GetFirstLockedLevel();
        if(nextLevel)
        {
            return coins + "/" + nextLevel.price;
        }
        else
        {
            return coins.ToString();
        }
    }

    /// <summary>
    /// True on every 24th game played, including when the count is 0, until the player has clicked
    /// rate. ShowButtonLikeForCoins uses the same rule with 13.
    /// </summary>
    public bool ShowRatePopup()
    {
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GamesPlayed") % 24 == 0 && !rateClicked)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Blocks the next interstitial before opening the store page, then saves rateClicked so the
    /// popup does not come back.
    /// </summary>
    public void Rate()
    {
        AdsTapdaqOnBootup.blockTapdaqInterstitial = true;

        GUIs.instance.SetActiveGUI("Rate", false);

        rateClicked = true;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("rateClicked", true);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixbedor.auctioneer");
    }

    public bool ShowButtonLikeForCoins()
    {
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GamesPlayed") % 13 == 0 && !likeForCoinsUsed)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows the unlock popup, then buys and switches to the first locked level if the coins cover
    /// it. GetAffordableNextLevel has already checked the price, so UnlockLevel normally succeeds
    /// here.
    /// </summary>
    public bool ShowNextLevelPopup()
    {
        newUnlockedLevel = GetAffordableNextLevel();
        if(newUnlockedLevel)
        {
            PopNewUnlockedLevel gui = GUIs.instance.SetActiveGUI("Popup New Unlock", true).GetComponent<PopNewUnlockedLevel>();
            gui.levelFace.sprite = newUnlockedLevel.face;

            AudioManager.instance.Play("theme_unlock");
            AudioManager.instance.Play("crowd ovation");

            if(UnlockLevel(newUnlockedLevel))
            {
                currentLevel = newUnlockedLevel;
            }
            else
            {
                return false;
            }

            return true;
        }

        return false;
    }

    public void HideRatePopUp()
    {
        GUIs.instance.Get("Rate").SetActive(false);
    }

    /// <summary>
    /// Starts the unlock-all purchase through the billing controller. The outcome is handled
    /// outside this class.
    /// </summary>
    public void PurchaseUnlockAll()
    {
        UnibillController.GetInstance().PurchaseItem("com.ixbedor.auctioneer.unlockall");
    }

    /// <summary>
    /// Changes only the round counter. The next ShowBids uses round 27's parameters, which fall
    /// under the default case with 12 buttons.
    /// </summary>
    public void SkipTo30k()
    {
        round = 27;
    }
}
