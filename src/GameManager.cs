/*
 * Runs the game's session flow as a per-scene singleton: Update moves between the start, play and
 * continue states, DeathInitiation builds the game-over screen, and the continue buttons either
 * spend coins or count rewarded ads before GameContinueStuffs hands control back to Update. Ad
 * pacing lives in an AdsData record kept in a 28-byte binary file under the persistent data path.
 * That file is loaded during Awake, rewritten after each death, ad or disable, and reset on
 * 12-hour and 24-hour windows. Pause freezes Time.timeScale, and Resume restores it after a
 * real-time countdown.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to wake. Unity's overloaded null check treats a destroyed
    /// object as null, so after a scene reload the new scene's manager takes over.
    /// </summary>
    public static GameManager instance = null;

    /// <summary>
    /// Coins deducted by SpendCoinToContinue, which only proceeds when the balance is at least this
    /// amount.
    /// </summary>
    public int                coinToBeSpendForRestart = 10;
    public GameObject         lifeUI;
    /// <summary>
    /// True once the current run has been started. GameContinueStuffs clears it so that Update's
    /// CONTINUE_PLAYING branch restarts the run.
    /// </summary>
    public bool               tappedToPlay;
    public GameObject         tapToStart;
    public GameObject         youCrashedText;
    public Text               deathCause;
    public Text               deathText;
    private PlayerController  playerController;
    /// <summary>
    /// The default record is stamped with the current UTC time for both timestamps and has zero
    /// counters. FileSetup either writes it as the initial file or replaces it with the stored
    /// copy.
    /// </summary>
    public AdsData            adsData = new AdsData(DateTime.UtcNow, DateTime.UtcNow);

    /// <summary>
    /// Bytes in the serialized record: two Int64 timestamps plus three Int32 counters, 8*2 + 4*3 =
    /// 28. ReadAdsData rejects any file of a different length.
    /// </summary>
    private const int AdsDataLength = sizeof(long) * 2 + sizeof(int) * 3;

    /// <summary>
    /// Ad pacing state persisted by WriteAdsData in field order: dateTime, firstDailyLaunch,
    /// adsRemained, watchedAds, deathTimes.
    /// </summary>
    [Serializable]
    public struct AdsData
    {
        #region fields

        /// <summary>
        /// dateTime is only set when a record is built, so it marks the start of the current
        /// 12-hour window. firstDailyLaunch anchors the 24-hour window and survives a 12-hour
        /// reset.
        /// </summary>
        public DateTime dateTime, firstDailyLaunch;
        /// <summary>
        /// adsRemained is the number of ads needed for one free continue, watchedAds counts
        /// progress toward it, and deathTimes is raised only by OnWatchAdComplete.
        /// </summary>
        public int      adsRemained, watchedAds, deathTimes;

        #endregion

        #region constructors

        public AdsData(DateTime dateTime, DateTime firstLaunchTime, int remained = 0, int watched = 0, int deaths = 0)
        {
            this.dateTime = dateTime;
            firstDailyLaunch = firstLaunchTime;
            adsRemained = remained;
            watchedAds = watched;
            deathTimes = deaths;
        }

        #endregion
    }

    public GameObject gameOverPanel, gameOverPanelImage;
    public GameObject socialMessage;

    public GameObject[]    gameOverElementsWithAds;
    public SocialMessages  socialMessages;
    public SocialMessageContainter messages;

    /// <summary>
    /// Static, so it survives SceneManager.LoadScene. GoToMainMenu sets it to FIRST_TIME_PLAYING
    /// before reloading so the new scene starts at the tap-to-start state.
    /// </summary>
    public static GameStates currentGameState;

    public Text        powerUpMessage;
    public GameObject  inGameUI;
    public Text        totalCoins;
    public GameObject  notEnoughCoins;

    /// <summary>
    /// Set by PlayButton and consumed once by Update in the FIRST_TIME_PLAYING state.
    /// </summary>
    private bool       pressedPlay;
    public GameObject  noInternetPopup;

    public Text coinPack1Price, coinPack1Description, coinPack2Price, coinPack2Description;
    public Text coinPack3Price, coinPack3Description, coinPack4Price, coinPack4Description;

    /// <summary>
    /// Marks that the tutorial was opened from settings, so FromTutDisable only clears the flag
    /// instead of starting a run.
    /// </summary>
    public bool tutorialFromSettings;
    public Text totalCoinsOnMenu;

    public                GameObject gamePausePanel;
    /// <summary>
    /// Guards Pause against repeated calls. It stays true through the resume countdown until
    /// ResumeRoutine finishes.
    /// </summary>
    public bool           isGamePaused;
    public Text           resumeTime;
    public Text           pauseMenuSocialMessage;

    private void Awake()
    {
        // A duplicate manager destroys its whole GameObject, so nothing else on that object
        // survives.
        if (instance == null)
        {
            instance = this;
            SetTargetFrameRate();
            SetTrasparencyLayerDefault();
            playerController = FindObjectOfType<PlayerController>();
            socialMessages = Resources.Load<SocialMessages>("Social Messages");
            // StartCoroutine runs FileSetup synchronously up to its first yield, so the ads file
            // is created or loaded before Awake returns.
            StartCoroutine(FileSetup());
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void SetTargetFrameRate() { Application.targetFrameRate = 60; }

    private void SetTrasparencyLayerDefault() { Camera.main.transparencySortMode = TransparencySortMode.Orthographic; }

    private void Start()
    {
        // deathText is reassigned here from the youCrashedText object, overriding any value set in
        // the Inspector.
        deathText   = youCrashedText.GetComponent<Text>();
        messages = FindObjectOfType<SocialMessageContainter>();
    }

    public void SetProductData()
    {
        // Each coin pack fills one price/description pair with the localized strings returned by
        // PurchaseManager for that product.
        coinPack1Price.text            = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack1At099_1000coins);
        coinPack1Description.text      = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack1At099_1000coins);
        coinPack2Price.text            = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack2At499_5300coins);
        coinPack2Description.text      = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack2At499_5300coins);
        coinPack3Price.text            = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack3At1999_23000coins);
        coinPack3Description.text      = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack3At1999_23000coins);
        coinPack4Price.text            = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack4At4999_62500coins);
        coinPack4Description.text      = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack4At4999_62500coins);
    }

    private void Update()
    {
        switch (currentGameState)
        {
            case GameStates.FIRST_TIME_PLAYING:
            {
                if (!tappedToPlay)
                {
                    // A run only starts after PlayButton sets pressedPlay. Moving to
                    // CONTINUE_PLAYING with tappedToPlay already true stops the next branch from
                    // scheduling StartGame a second time.
                    if (pressedPlay)
                    {
                        currentGameState = GameStates.CONTINUE_PLAYING;
                        tappedToPlay     = true;
                        pressedPlay      = false;
                        tapToStart.SetActive(false);
                        deathText.text = string.Empty;
                        lifeUI.SetActive(true);
                        playerController.AnimationSetBool(true, false, false, false, false);
                        // StartGame is invoked by name 0.5 seconds later, so renaming it would
                        // silently stop runs from starting.
                        Invoke("StartGame", 0.5f);
                        inGameUI.SetActive(true);
                    }
                }

                break;
            }

            case GameStates.GAMEOVER_MENU:
                break;

            case GameStates.CONTINUE_PLAYING:
            {
                // This branch is reached after a continue, when GameContinueStuffs has set
                // tappedToPlay to false. It restarts the run without re-enabling inGameUI, because
                // the continue buttons already do that.
                if (!tappedToPlay)
                {
                    tappedToPlay = true;
                    tapToStart.SetActive(false);
                    deathText.text = string.Empty;
                    lifeUI.SetActive(true);
                    playerController.AnimationSetBool(true, false, false, false, false);
                    Invoke("StartGame", 0.5f);
                }

                break;
            }
        }
    }

    public void PlayButton()
    {
        if (AudioManager.instance.audioData.isSFXOn)
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        pressedPlay = true;
        AnalyticsManager.LogEvent("Play_Button");
    }

    private void StartGame()
    {
        FindObjectOfType<SpawnManager>().tickTimer = true;
        playerController.currentPlayerState        = PlayerStates.PLAYER_RUNNING;
        playerController.deathPitRespawn = false;
        AnalyticsManager.LogEvent("Game_Screen");
        NetworkManager.instance.TutPrefs();
    }

    public void FromTutDisable()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so this block runs only the first
        // time the tutorial is closed.
        if (PlayerPrefs.GetInt("tutorialSeen") == 0)
        {
            PlayerPrefs.SetInt("tutorialSeen", 1);
            if (tutorialFromSettings) { tutorialFromSettings = false; }
            else
            {
                // Unlike the path in Update, no StartGame is scheduled here. The state is set
                // straight to playing with tappedToPlay true, so Update does not schedule it
                // either.
                currentGameState = GameStates.CONTINUE_PLAYING;
                tappedToPlay     = true;
                pressedPlay      = false;
                tapToStart.SetActive(false);
                deathText.text = string.Empty;
                lifeUI.SetActive(true);
                inGameUI.SetActive(true);
            }
        }
    }

    public void DeathInitiation(string deathMessage)
    {
        // The six listed obstacle messages select a different set of animation flags. Any other
        // message, including one with different casing or punctuation, uses the default set.
        switch (deathMessage)
        {
            case "Bad Landing!":
            case "Stay On The Ground To Avoid Spikes!":
            case "Avoid Rocks!":
            case "Get Speed Boost To Avoid Ice Spikes!":
            case "Get Speed Boost To Outrun Fragile Ice!":
            case "Avoid Fires!":
                playerController.AnimationSetBool(false, false, false, true, false);
                break;

            default:
                playerController.AnimationSetBool(true, false, false, false, false);
                break;
        }

        // Ad requirements are recalculated and saved before the game-over UI appears, so the
        // continue button text is already correct when it is shown.
        AdsCalculation();
        powerUpMessage.text = string.Empty;
        deathText.text      = deathMessage;
        deathCause.text      = deathMessage;
        lifeUI.GetComponent<PowerupUIController>().remainingAmount.fillAmount = 1;
        lifeUI.SetActive(false);
        inGameUI.SetActive(false);

        ScoreManager.instance.UpdateCoinCount();
        totalCoinsOnMenu.text = GameDataManager.instance.gameData.totalCoins.ToString();

        // The panel sequence is started last so the coin totals above are refreshed before
        // anything is shown.
        StartCoroutine(InitiateGameOverPanel());
    }

    private IEnumerator InitiateGameOverPanel()
    {
        // The steps are timed with scaled WaitForSeconds: the panel appears at 0.5 s, the death
        // text clears and the image appears at 1.0 s, and the social message and continue options
        // appear at 2.0 s. If Time.timeScale is 0, the sequence stalls.
        yield return new WaitForSeconds(0.5f);
        gameOverPanel.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        deathText.text = string.Empty;
        GameOverPanelImageEffect();
        yield return new WaitForSeconds(1f);

        socialMessage.SetActive(true);
        // Random.Range with int arguments excludes the upper bound, so the index is always valid
        // when the list has at least one message.
        socialMessage.GetComponent<Text>().text = socialMessages.messages[UnityEngine.Random.Range(0, socialMessages.messages.Count)];

        foreach (GameObject x in gameOverElementsWithAds) x.SetActive(true);

        AnalyticsManager.LogEvent("Result_Screen");

        yield return null;
    }

    private void GameOverPanelImageEffect() { gameOverPanelImage.SetActive(true); }

    public void ChangeRateStatus()
    {
        if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.PlaySFX(AudioManager.instance.click);
        GameDataManager.instance.gameData.hasRatedApp = true;
        GameDataManager.instance.SaveLocalMethod();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.skiracer");
        GameDataManager.instance.appRate.SetActive(false);
    }

    public void GotoMoreGames()
    {
        if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.PlaySFX(AudioManager.instance.click);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void ShowTutorial()
    {
        tutorialFromSettings = true;
        if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.PlaySFX(AudioManager.instance.click);
        tapToStart.SetActive(false);
        GameDataManager.instance.tutorialBlocker.SetActive(true);
        GameDataManager.instance.tutorial.SetActive(true);
    }

    public void DisableTutorial()
    {
        Time.timeScale = 1;
        if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.PlaySFX(AudioManager.instance.click);
        tapToStart.SetActive(true);
        GameDataManager.instance.tutorialBlocker.SetActive(false);
        GameDataManager.instance.tutorial.SetActive(false);
        FromTutDisable();
    }

    // data file ads
    public IEnumerator FileSetup()
    {
        // On the first launch the default record is written. Otherwise the stored record is read
        // and its time windows are checked.
        if (!File.Exists(DataPath()))
        {
            var                  file      = File.Create(DataPath());
            WriteAdsData(file, adsData);
            file.Close();
        }
        else if (File.Exists(DataPath())) LoadAdsData();

        yield return null;
    }

    /// <summary>
    /// The file lives under Application.persistentDataPath, so it persists across launches.
    /// </summary>
    private static string DataPath() { return Application.persistentDataPath + "/ski-racer-ads-data"; }

    private static void WriteAdsData(Stream stream, AdsData data)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        // ToBinary keeps the DateTimeKind along with the ticks, and FromBinary in ReadAdsData
        // restores it.
        writer.Write(data.dateTime.ToBinary());
        writer.Write(data.firstDailyLaunch.ToBinary());
        writer.Write(data.adsRemained);
        writer.Write(data.watchedAds);
        writer.Write(data.deathTimes);
        writer.Flush();
        // Truncating at the write position drops any trailing bytes left over when SaveAdsData
        // overwrites a longer existing file, which keeps the length at 28 bytes.
        stream.SetLength(stream.Position);
    }

    private static AdsData ReadAdsData(Stream stream)
    {
        try
        {
            // A file of the wrong length, or any read error below, yields a fresh record stamped
            // with the current time instead of throwing.
            if (stream.Length != AdsDataLength) return new AdsData(DateTime.UtcNow, DateTime.UtcNow);

            BinaryReader reader = new BinaryReader(stream);
            DateTime dateTime = DateTime.FromBinary(reader.ReadInt64());
            DateTime firstDailyLaunch = DateTime.FromBinary(reader.ReadInt64());
            return new AdsData(dateTime, firstDailyLaunch, reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
        }
        catch (Exception)
        {
            return new AdsData(DateTime.UtcNow, DateTime.UtcNow);
        }
    }

    private void SaveAdsData()
    {
        var             file      = File.Open(DataPath(), FileMode.OpenOrCreate);
        WriteAdsData(file, adsData);
        file.Close();
    }

    private void LoadAdsData()
    {
        var             file      = File.Open(DataPath(), FileMode.Open);
        adsData            = ReadAdsData(file);
        file.Close();

        DateTime currentTime = DateTime.UtcNow;
        // Worked example: a file stamped 13 hours ago with firstDailyLaunch 20 hours ago resets
        // its counters but keeps firstDailyLaunch. If firstDailyLaunch were 25 hours ago, both
        // timestamps would restart from now.
        if ((currentTime - adsData.dateTime).TotalHours >= 12)
        {
            if ((currentTime - adsData.firstDailyLaunch).TotalHours >= 24)
                adsData = new AdsData(DateTime.UtcNow, DateTime.UtcNow);
            else
            {
                DateTime firstLaunchTime = adsData.firstDailyLaunch;
                adsData = new AdsData(DateTime.UtcNow, firstLaunchTime);
            }
            SaveAdsData();
        }

        // currentTime was captured before any reset, so a freshly reset record gives a difference
        // near zero and shows no interstitial. The ad appears only when the record is between 1
        // minute and 12 hours old.
        var lastAdSeenTime = (currentTime - adsData.dateTime).TotalMinutes;
        if (lastAdSeenTime >= 1)
        {
            // Any exception from the ad call, such as an unset AdsManager instance, is caught and
            // logged so loading continues.
            try { AdsManager.instance.ShowInterstitialVideoText_One_436(); }
            catch { Debug.Log("AdsManager Not Loaded"); }
        }
    }

    /// <summary>
    /// The record is saved whenever the manager is disabled, including when the scene unloads.
    /// </summary>
    private void OnDisable() { SaveAdsData(); }

    private void AdsCalculation()
    {
        // The number of ads needed per continue rises with deathTimes. For example, deathTimes 5
        // gives adsRemained 2, and with watchedAds 0 the button reads "Continue For Free 0/2".
        if (adsData.deathTimes <= 3) adsData.adsRemained = 1;
        else if (adsData.deathTimes >= 4 && adsData.deathTimes <= 6) adsData.adsRemained = 2;
        else if (adsData.deathTimes >= 7 && adsData.deathTimes <= 9) adsData.adsRemained = 3;
        else if (adsData.deathTimes >= 10) adsData.adsRemained = 3;

        // The label is the first child of the first entry in gameOverElementsWithAds, so that
        // array's order matters.
        var ourText = gameOverElementsWithAds[0].transform.GetChild(0).GetComponent<Text>();
        if (adsData.adsRemained <= 1) ourText.text = "Continue For Free ";
        else ourText.text = "Continue For Free " + adsData.watchedAds + "/" + adsData.adsRemained;

        SaveAdsData();
    }

    public void WatchAnAdToContinue()
    {
        // The reward video is requested only if the connectivity check reports true. Nothing
        // happens otherwise.
        StartCoroutine(NetworkManager.instance.CheckInternetConnection(value =>
                                                                       {
                                                                           if (value)
                                                                               AdsManager.instance.
                                                                                   ShowRewardVideo();
                                                                       }));
    }

    public void OnWatchAdComplete()
    {
        adsData.deathTimes++;
        adsData.watchedAds++;
        // With adsRemained 2, the first completed ad sets watchedAds to 1 and only updates the
        // label to 1/2. The second reaches 2, continues the game and resets the count to 0.
        if (adsData.adsRemained == adsData.watchedAds)
        {
            GameContinueStuffs();
            adsData.watchedAds = 0;
            inGameUI.SetActive(true);
        }

        Text ourText = gameOverElementsWithAds[0].transform.GetChild(0).GetComponent<Text>();
        if (adsData.adsRemained <= 1) ourText.text = "Continue For Free ";
        else ourText.text  = "Continue For Free " + adsData.watchedAds + "/" + adsData.adsRemained;
        isGamePaused = false;
        SaveAdsData();
    }

    public void SpendCoinToContinue()
    {
        Debug.Log("GameDataManager.instance.gameData.totalCoins : " + GameDataManager.instance.gameData.totalCoins);
        // The coins are deducted and saved before the game continues. A short balance instead
        // shows a message that DisableCoinMessage hides after 1.5 s.
        if (GameDataManager.instance.gameData.totalCoins >= coinToBeSpendForRestart)
        {
            GameDataManager.instance.gameData.totalCoins -= coinToBeSpendForRestart;
            GameDataManager.instance.SaveLocalMethod();
            ScoreManager.instance.UpdateCoinScoreBoard();
            GameContinueStuffs();
            inGameUI.SetActive(true);
        }
        else
        {
            notEnoughCoins.SetActive(true);
            Invoke("DisableCoinMessage", 1.5f);
        }
    }

    public void DisableCoinMessage() { notEnoughCoins.SetActive(false); }

    public void GameContinueStuffs()
    {
        // Clearing tappedToPlay in CONTINUE_PLAYING makes the next Update restart the run through
        // StartGame after 0.5 s.
        currentGameState = GameStates.CONTINUE_PLAYING;
        tappedToPlay     = false;
        foreach (GameObject x in gameOverElementsWithAds) x.SetActive(false);
        socialMessage.SetActive(false);
        gameOverPanelImage.SetActive(false);
        gameOverPanel.SetActive(false);
    }

    public void GoToMainMenu()
    {
        ScoreManager.instance.UpdateCoinCount();
        AdsManager.instance.ShowVideoAd_ExitStore_UnityAds();
        // The static state and tappedToPlay are reset before the same scene is reloaded, so the
        // reloaded scene opens at the start screen.
        currentGameState = GameStates.FIRST_TIME_PLAYING;
        tappedToPlay     = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void PowerUp(string message)
    {
        powerUpMessage.text = message;
        powerUpMessage.gameObject.SetActive(true);
        // PowerUpMessageDisable is invoked by name after 1.5 scaled seconds. A newer message can
        // be hidden early by an older pending invoke.
        Invoke("PowerUpMessageDisable", 1.5f);
    }

    private void PowerUpMessageDisable() { powerUpMessage.gameObject.SetActive(false); }

    public void UpdateTotalCoinsInMenu(int coins) { totalCoins.text = coins.ToString(); }

    private bool IsPointerOverUIObject()
    {
        // A raycast is made from the current mouse position through the current EventSystem. The
        // result is true when any UI element is hit.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var results = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public void Pause()
    {
        if (!isGamePaused)
        {
            if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.PlaySFX(AudioManager.instance.click);
            if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.skiSoundSource.Stop();
            isGamePaused = true;
            inGameUI.SetActive(false);
            gamePausePanel.SetActive(true);
            pauseMenuSocialMessage.text = socialMessages.messages[UnityEngine.Random.Range(0, socialMessages.messages.Count)];
            // Setting timeScale to 0 freezes scaled time, so ResumeRoutine must count down with
            // real-time waits.
            Time.timeScale =  0;
            AnalyticsManager.LogEvent("Pause_Screen");
        }
    }

    public void Resume()
    {
        if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.PlaySFX(AudioManager.instance.click);
        // The UI is swapped immediately, but timeScale and isGamePaused are only restored after
        // the 1.5-second real-time countdown.
        AdsManager.instance.ShowInterstitialText();
        inGameUI.SetActive(true);
        gamePausePanel.SetActive(false);
        StartCoroutine(ResumeRoutine());
    }

    private IEnumerator ResumeRoutine()
    {
        resumeTime.text = "3";
        yield return new WaitForSecondsRealtime(0.5f);
        resumeTime.text = "2";
        yield return new WaitForSecondsRealtime(0.5f);
        resumeTime.text = "1";
        yield return new WaitForSecondsRealtime(0.5f);
        resumeTime.text = string.Empty;

        Time.timeScale = 1;
        isGamePaused   = false;
        if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.skiSoundSource.Play();
    }

    private void OnApplicationPause(bool pause)
    {
        // we also need to check if playing because after we die on the prev scene,
        // we load the same scene anyway, causing the game to be paused
        if (pause && playerController.currentPlayerState != PlayerStates.PLAYER_IDLE)
        {
            // An already paused game is left alone so the pause panel and social message are not
            // rebuilt.
            if (isGamePaused) return;

            // The pause is skipped while the play-games status is WAITING_FOR_ACTIVITY_RESULT,
            // since the app loses focus at that point without the player leaving the game.
            if (GameDataManager.instance.gameData.currentGPGSStatus != GPGS_FaliedStatus.WAITING_FOR_ACTIVITY_RESULT) Pause();
        }
    }

    public void RestartGame()
    {
        if (AudioManager.instance.audioData.isSFXOn) AudioManager.instance.PlaySFX(AudioManager.instance.click);
        // timeScale is restored first because a restart from the pause menu would otherwise carry
        // a frozen timescale into the reloaded scene.
        Time.timeScale = 1;
        GoToMainMenu();
    }
}
