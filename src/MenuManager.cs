/*
 * Drives the main menu. Initialize registers the static instance, runs a connectivity check that
 * either requests the user's account info or clears the auth flag, and wires the button and toggle
 * listeners. Three panel buttons share a set of open-panel flags, so one panel shows at a time and
 * pressing the open panel's button returns to the title view; ExitUIPanel clears those flags from
 * outside. Six avatar toggles each call a select method that leaves exactly one toggle on, swaps
 * the active character on the PlayerController found at startup, sets joy/idle animator bools and
 * saves the choice. Store, leaderboard, privacy and sign-in actions run only after a
 * connectivity-check coroutine reports true.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All listener wiring and the player lookup happen in Initialize, so the panel, avatar and
/// purchase paths assume it has already run.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Four store buttons, each wired in PurchaseItemsAddListeners to its own PurchaseManager call.
    /// </summary>
    public Button purchaseItem_1, purchaseItem_2, purchaseItem_3, purchaseItem_4;
    /// <summary>
    /// Panels switched by the three panel buttons; through those listeners at most one of them is
    /// active at a time.
    /// </summary>
    public GameObject settingsUI, storeUI, characterUI;
    public Button settingButton, storeButton, characterSelectionButton;
    public Toggle musicToggle, soundsToggle;
    /// <summary>
    /// Open-panel flags. After any panel listener runs, at most one of them is true. Each panel
    /// button opens its panel when its own flag is false and otherwise returns to the title view.
    /// </summary>
    private bool isUIActive, isSettingsUIActive, isStoreUIActive, isCharacterPanelUIActive;

    public GameObject gameName;
    public GameObject playButton;

    /// <summary>
    /// characterSelection and gotoGame open and close characterWindow; they are separate from
    /// characterSelectionButton and characterUI, which the panel logic uses.
    /// </summary>
    public Button characterSelection;
    public Button gotoGame;
    public GameObject characterWindow;

    /// <summary>
    /// Six avatar toggles. Each listener acts only when its toggle turns on, and the matching
    /// select method turns the other five off.
    /// </summary>
    public Toggle boyToggle, girlToggle, thinMan3Toggle, slimMan3Toggle, fatGirlToggle, slimGirlToggle;
    /// <summary>
    /// Set only by the first Initialize call; later calls leave it pointing at the first instance.
    /// </summary>
    public static MenuManager instance;
    /// <summary>
    /// Looked up once in Initialize. The avatar select methods dereference it, so they need
    /// Initialize to have run and a PlayerController to exist in the scene.
    /// </summary>
    private PlayerController player;
    /// <summary>
    /// These are separate from the PlayerController animators with the same names. These get only
    /// joy and idle bools; the player's are the ones activated and assigned to player.animator.
    /// </summary>
    public Animator boyAnimator, girlAnimator, thinMan3Animator, slimMan3Animator, fatGirlAnimator, slimGirlAnimator;

    public GameObject helpAndSupportPanel;
    public GameObject creditsPanel;

    public void Initialize()
    {
        // Only the first caller gets the singleton assignment, the delayed play-button enable and
        // the connectivity check; the listener wiring after this block runs on every call.
        if (instance == null)
        {
            instance = this;
            // Invoke looks the method up by its name string, so renaming EnablePlayButton stops it
            // running without a compile error. The Button is enabled about one second after
            // Initialize.
            Invoke("EnablePlayButton", 1);
            // The coroutine runs on this MonoBehaviour and hands back a bool. On true the account
            // info is requested; on false the authentication flag is cleared.
            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    GPGSManager.instance.ProvideUserInfo();
                }
                else
                {
                    GPGSManager.instance.isAuthenticated = false;

                }
            }));
        }

        PurchaseItemsAddListeners();
        StoreButtonAddListener();
        SettingsButtonAddListener();
        CharacterSelectionButtonAddListener();
        SoundsAndMusicAddlisters();

        // This must be done before any avatar toggle changes value, because every select method
        // uses this reference.
        player = FindObjectOfType<PlayerController>();

        // Opens the character window and hides the settings and store buttons, the more-apps
        // object and this button itself. The rate prompt is hidden only while the app is unrated,
        // so once the app is rated the prompt is left alone.
        characterSelection.onClick.AddListener(() =>
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }
            characterWindow.SetActive(true);
            settingButton.gameObject.SetActive(false);
            storeButton.gameObject.SetActive(false);
            characterSelection.GetComponent<Image>().enabled = false;
            if (!GameDataManager.instance.gameData.hasRatedApp)
            {
                GameDataManager.instance.appRate.SetActive(false);
            }
            GameDataManager.instance.moreApps.SetActive(false);
           
            characterSelection.gameObject.SetActive(false);
        });


        // Exact reverse of the characterSelection listener: it closes the window and restores the
        // same objects.
        gotoGame.onClick.AddListener(() =>
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }
            characterWindow.SetActive(false);
            settingButton.gameObject.SetActive(true);
            storeButton.gameObject.SetActive(true);
            characterSelection.GetComponent<Image>().enabled = true;
            if (!GameDataManager.instance.gameData.hasRatedApp)
            {
                GameDataManager.instance.appRate.SetActive(true);
            }
            GameDataManager.instance.moreApps.SetActive(true);
            
            characterSelection.gameObject.SetActive(true);
        });


        // The click sound is wrapped in try/catch, so an exception while reaching the audio
        // manager is only logged and the avatar switch below still runs. A change to false, raised
        // when another select method turns this toggle off, goes no further than the sound step.
        boyToggle.onValueChanged.AddListener(value => 
        {

            try
            {
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
                }
            }
            catch
            {
                Debug.Log("Audio Manager Seems not to ready yet.");
            }
            
            
            if(value == true)
            {
                BoyToggle();
            }
        });

        // Same pattern as the boy toggle; only a change to true calls GirlToggle.
        girlToggle.onValueChanged.AddListener(value =>
        {
            try
            {
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
                }
            }
            catch
            {
                Debug.Log("Audio Manager Seems not to ready yet.");
            }

            if (value == true)
            {
                GirlToggle();
            }
        });


        // Same pattern; only a change to true calls ThinMan3Toggle.
        thinMan3Toggle.onValueChanged.AddListener(value =>
        {
            try
            {
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
                }
            }
            catch
            {
                Debug.Log("Audio Manager Seems not to ready yet.");
            }


            if (value == true)
            {
                ThinMan3Toggle();
            }
        });

        slimMan3Toggle.onValueChanged.AddListener(value =>
        {
            try
            {
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
                }
            }
            catch
            {
                Debug.Log("Audio Manager Seems not to ready yet.");
            }


            if (value == true)
            {
                SlimMan3Toggle();
            }
        });


        // Same pattern; only a change to true calls FatGirlToggle.
        fatGirlToggle.onValueChanged.AddListener(value =>
       {
           try
           {
               if (AudioManager.instance.audioData.isSFXOn)
               {
                   AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
               }
           }
           catch
           {
               Debug.Log("Audio Manager Seems not to ready yet.");
           }


           if (value == true)
           {
               FatGirlToggle();
           }
       });


        slimGirlToggle.onValueChanged.AddListener(value =>
        {
            try
            {
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
                }
            }
            catch
            {
                Debug.Log("Audio Manager Seems not to ready yet.");
            }


            if (value == true)
            {
                SlimGirlToggle();
            }
        });

    }

    /// <summary>
    /// The true argument makes the search include inactive objects, and the search also covers
    /// playButton itself. Only the Button component is enabled, not the GameObject.
    /// </summary>
    private void EnablePlayButton()
    {
        playButton.GetComponentInChildren<Button>(true).enabled = true;
    }


    /// <summary>
    /// Setting isOn raises onValueChanged only when the value actually changes. Assigning true to a
    /// toggle that is already on does not re-enter this method, while turning the others off runs
    /// their listeners with false. Example: with girl selected, clicking boy turns boy on and calls
    /// this method; girl's listener then sees false and skips GirlToggle.
    /// </summary>
    public void BoyToggle()
    {
        boyToggle.isOn = true;
        girlToggle.isOn = false;
        thinMan3Toggle.isOn = false;
        slimMan3Toggle.isOn = false;
        fatGirlToggle.isOn = false;
        slimGirlToggle.isOn = false;
        player.thinMan3Animator.gameObject.SetActive(false);
        player.slimMan3Animator.gameObject.SetActive(false);
        player.fatGirlAnimator.gameObject.SetActive(false);
        player.slimGirlAnimator.gameObject.SetActive(false);
        player.girlAnimator.gameObject.SetActive(false);

        // player.animator is pointed at the chosen character. The other five character objects
        // were deactivated just above, so only this one stays active.
        player.animator = player.boyAnimator;
        player.boyAnimator.gameObject.SetActive(true);

        // The chosen menu animator gets joy on and idle off, and the other five get idle on and
        // joy off. These parameter names must match the ones defined in the animator controllers.
        boyAnimator.SetBool("joy", true);
        boyAnimator.SetBool("idle", false);
        girlAnimator.SetBool("joy", false);
        girlAnimator.SetBool("idle", true);
        thinMan3Animator.SetBool("joy", false);
        thinMan3Animator.SetBool("idle", true);
        slimMan3Animator.SetBool("joy", false);
        slimMan3Animator.SetBool("idle", true);
        fatGirlAnimator.SetBool("joy", false);
        fatGirlAnimator.SetBool("idle", true);
        slimGirlAnimator.SetBool("joy", false);
        slimGirlAnimator.SetBool("idle", true);

        // The enum value is written to game data and saved locally straight away, so each switch
        // is persisted.
        GameDataManager.instance.gameData.currentAvatar = Avatars.REGULAR_BOY;
        GameDataManager.instance.SaveLocalMethod();
    }

    /// <summary>
    /// Same steps as BoyToggle with the girl character chosen. The six select methods differ only
    /// in which toggle, player object, menu animator and enum value they pick, so adding an avatar
    /// means updating all six.
    /// </summary>
    public void GirlToggle()
    {
        boyToggle.isOn = false;
        girlToggle.isOn = true;
        thinMan3Toggle.isOn = false;
        slimMan3Toggle.isOn = false;
        fatGirlToggle.isOn = false;
        slimGirlToggle.isOn = false;
        player.thinMan3Animator.gameObject.SetActive(false);
        player.slimMan3Animator.gameObject.SetActive(false);
        player.fatGirlAnimator.gameObject.SetActive(false);
        player.slimGirlAnimator.gameObject.SetActive(false);
        player.boyAnimator.gameObject.SetActive(false);

        player.animator = player.girlAnimator;
        player.girlAnimator.gameObject.SetActive(true);

        boyAnimator.SetBool("joy", false);
        boyAnimator.SetBool("idle", true);
        girlAnimator.SetBool("joy", true);
        girlAnimator.SetBool("idle", false);
        thinMan3Animator.SetBool("joy", false);
        thinMan3Animator.SetBool("idle", true);
        slimMan3Animator.SetBool("joy", false);
        slimMan3Animator.SetBool("idle", true);
        fatGirlAnimator.SetBool("joy", false);
        fatGirlAnimator.SetBool("idle", true);
        slimGirlAnimator.SetBool("joy", false);
        slimGirlAnimator.SetBool("idle", true);

        GameDataManager.instance.gameData.currentAvatar = Avatars.REGULAR_GIRL;
        GameDataManager.instance.SaveLocalMethod();
    }

    /// <summary>
    /// Same pattern, choosing the THIN_MAN_3 avatar.
    /// </summary>
    public void ThinMan3Toggle()
    {
        boyToggle.isOn = false;
        girlToggle.isOn = false;
        thinMan3Toggle.isOn = true;
        slimMan3Toggle.isOn = false;
        fatGirlToggle.isOn = false;
        slimGirlToggle.isOn = false;
        player.boyAnimator.gameObject.SetActive(false);
        player.slimMan3Animator.gameObject.SetActive(false);
        player.fatGirlAnimator.gameObject.SetActive(false);
        player.slimGirlAnimator.gameObject.SetActive(false);
        player.girlAnimator.gameObject.SetActive(false);

        player.animator = player.thinMan3Animator;
        player.thinMan3Animator.gameObject.SetActive(true);

        boyAnimator.SetBool("joy", false);
        boyAnimator.SetBool("idle", true);
        girlAnimator.SetBool("joy", false);
        girlAnimator.SetBool("idle", true);
        thinMan3Animator.SetBool("joy", true);
        thinMan3Animator.SetBool("idle", false);
        slimMan3Animator.SetBool("joy", false);
        slimMan3Animator.SetBool("idle", true);
        fatGirlAnimator.SetBool("joy", false);
        fatGirlAnimator.SetBool("idle", true);
        slimGirlAnimator.SetBool("joy", false);
        slimGirlAnimator.SetBool("idle", true);

        GameDataManager.instance.gameData.currentAvatar = Avatars.THIN_MAN_3;
        GameDataManager.instance.SaveLocalMethod();
    }

    /// <summary>
    /// Same pattern, choosing the SLIM_MAN_3 avatar.
    /// </summary>
    public void SlimMan3Toggle()
    {
        boyToggle.isOn = false;
        girlToggle.isOn = false;
        thinMan3Toggle.isOn = false;
        slimMan3Toggle.isOn = true;
        fatGirlToggle.isOn = false;
        slimGirlToggle.isOn = false;
        player.thinMan3Animator.gameObject.SetActive(false);
        player.girlAnimator.gameObject.SetActive(false);
        player.fatGirlAnimator.gameObject.SetActive(false);
        player.slimGirlAnimator.gameObject.SetActive(false);
        player.boyAnimator.gameObject.SetActive(false);

        player.animator = player.slimMan3Animator;
        player.slimMan3Animator.gameObject.SetActive(true);

        boyAnimator.SetBool("joy", false);
        boyAnimator.SetBool("idle", true);
        girlAnimator.SetBool("joy", false);
        girlAnimator.SetBool("idle", true);
        thinMan3Animator.SetBool("joy", false);
        thinMan3Animator.SetBool("idle", true);
        slimMan3Animator.SetBool("joy", true);
        slimMan3Animator.SetBool("idle", false);
        fatGirlAnimator.SetBool("joy", false);
        fatGirlAnimator.SetBool("idle", true);
        slimGirlAnimator.SetBool("joy", false);
        slimGirlAnimator.SetBool("idle", true);

        GameDataManager.instance.gameData.currentAvatar = Avatars.SLIM_MAN_3;
        GameDataManager.instance.SaveLocalMethod();
    }

    /// <summary>
    /// Same pattern, choosing the FAT_GIRL avatar.
    /// </summary>
    public void FatGirlToggle()
    {
        boyToggle.isOn = false;
        girlToggle.isOn = false;
        thinMan3Toggle.isOn = false;
        slimMan3Toggle.isOn = false;
        fatGirlToggle.isOn = true;
        slimGirlToggle.isOn = false;
        player.thinMan3Animator.gameObject.SetActive(false);
        player.slimMan3Animator.gameObject.SetActive(false);
        player.girlAnimator.gameObject.SetActive(false);
        player.slimGirlAnimator.gameObject.SetActive(false);
        player.boyAnimator.gameObject.SetActive(false);

        player.animator = player.fatGirlAnimator;
        player.fatGirlAnimator.gameObject.SetActive(true);

        boyAnimator.SetBool("joy", false);
        boyAnimator.SetBool("idle", true);
        girlAnimator.SetBool("joy", false);
        girlAnimator.SetBool("idle", true);
        thinMan3Animator.SetBool("joy", false);
        thinMan3Animator.SetBool("idle", true);
        slimMan3Animator.SetBool("joy", false);
        slimMan3Animator.SetBool("idle", true);
        fatGirlAnimator.SetBool("joy", true);
        fatGirlAnimator.SetBool("idle", false);
        slimGirlAnimator.SetBool("joy", false);
        slimGirlAnimator.SetBool("idle", true);

        GameDataManager.instance.gameData.currentAvatar = Avatars.FAT_GIRL;
        GameDataManager.instance.SaveLocalMethod();
    }

    /// <summary>
    /// Same pattern for the last of the six; the deactivation list here covers the other five
    /// player objects.
    /// </summary>
    public void SlimGirlToggle()
    {
        boyToggle.isOn = false;
        girlToggle.isOn = false;
        thinMan3Toggle.isOn = false;
        slimMan3Toggle.isOn = false;
        fatGirlToggle.isOn = false;
        slimGirlToggle.isOn = true;
        player.thinMan3Animator.gameObject.SetActive(false);
        player.slimMan3Animator.gameObject.SetActive(false);
        player.fatGirlAnimator.gameObject.SetActive(false);
        player.girlAnimator.gameObject.SetActive(false);
        player.boyAnimator.gameObject.SetActive(false);

        player.animator = player.slimGirlAnimator;
        player.slimGirlAnimator.gameObject.SetActive(true);

        boyAnimator.SetBool("joy", false);
        boyAnimator.SetBool("idle", true);
        girlAnimator.SetBool("joy", false);
        girlAnimator.SetBool("idle", true);
        thinMan3Animator.SetBool("joy", false);
        thinMan3Animator.SetBool("idle", true);
        slimMan3Animator.SetBool("joy", false);
        slimMan3Animator.SetBool("idle", true);
        fatGirlAnimator.SetBool("joy", false);
        fatGirlAnimator.SetBool("idle", true);
        slimGirlAnimator.SetBool("joy", true);
        slimGirlAnimator.SetBool("idle", false);

        GameDataManager.instance.gameData.currentAvatar = Avatars.SLIM_GIRL;
        GameDataManager.instance.SaveLocalMethod();
    }


    /// <summary>
    /// When settings is not the open panel, a press opens it, closes the store and character panels
    /// and hides the title and play button. Pressing it again closes all three and restores the
    /// title view. Example: with the store open, pressing settings finds isSettingsUIActive false,
    /// so settings opens and isStoreUIActive is cleared.
    /// </summary>
    private void SettingsButtonAddListener()
    {
        settingButton.onClick.AddListener(() =>
        {
            // The button event is logged on every press; the screen event below is logged only
            // when the panel opens.
            AnalyticsManager.LogEvent("Setting_Button");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }
            if (!isSettingsUIActive)
            {
                isCharacterPanelUIActive = false;
                isStoreUIActive = false;
                isSettingsUIActive = true;
                settingsUI.SetActive(true);
                storeUI.SetActive(false);
                characterUI.SetActive(false);
                gameName.SetActive(false);
                playButton.SetActive(false);
                AnalyticsManager.LogEvent("Setting_Screen");
                // The rate prompt is touched only while the app is unrated, so once the app is
                // rated these panels no longer show or hide it.
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(false);
                }
                GameDataManager.instance.moreApps.SetActive(false);
                
            }
            else
            {
                isCharacterPanelUIActive = false;
                isSettingsUIActive = false;
                isStoreUIActive = false;
                settingsUI.SetActive(false);
                storeUI.SetActive(false);
                characterUI.SetActive(false);
                gameName.SetActive(true);
                playButton.SetActive(true);
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(true);
                }
                GameDataManager.instance.moreApps.SetActive(true);
                
            }
        });
    }

    /// <summary>
    /// Same open/close logic as settings, keyed on isStoreUIActive.
    /// </summary>
    private void StoreButtonAddListener()
    {
        storeButton.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("Store_Button");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }
            if (!isStoreUIActive)
            {
                isCharacterPanelUIActive = false;
                isSettingsUIActive = false;
                isStoreUIActive = true;
                settingsUI.SetActive(false);
                storeUI.SetActive(true);
                characterUI.SetActive(false);
                gameName.SetActive(false);
                playButton.SetActive(false);
                AnalyticsManager.LogEvent("Store_Screen");
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(false);
                }
                GameDataManager.instance.moreApps.SetActive(false);
                
            }
            else
            {
                isCharacterPanelUIActive = false;
                isSettingsUIActive = false;
                isStoreUIActive = false;
                settingsUI.SetActive(false);
                storeUI.SetActive(false);
                characterUI.SetActive(false);
                gameName.SetActive(true);
                playButton.SetActive(true);
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(true);
                }
                GameDataManager.instance.moreApps.SetActive(true);
                
            }

        });
    }

    /// <summary>
    /// Same open/close logic, keyed on isCharacterPanelUIActive.
    /// </summary>
    private void CharacterSelectionButtonAddListener()
    {
        characterSelectionButton.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("Character_Selection_Button");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }
            
               
            if (!isCharacterPanelUIActive)
            {
                isCharacterPanelUIActive = true;
                isSettingsUIActive = false;
                isStoreUIActive = false;
                settingsUI.SetActive(false);
                storeUI.SetActive(false);
                characterUI.SetActive(true);
                gameName.SetActive(false);
                playButton.SetActive(false);
                AnalyticsManager.LogEvent("Character_Selection_Screen");
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(false);
                }
                GameDataManager.instance.moreApps.SetActive(false);
                
            }
            else
            {
                isCharacterPanelUIActive = false;
                isSettingsUIActive = false;
                isStoreUIActive = false;
                settingsUI.SetActive(false);
                storeUI.SetActive(false);
                characterUI.SetActive(false);
                gameName.SetActive(true);
                playButton.SetActive(true);
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(true);
                }
                GameDataManager.instance.moreApps.SetActive(true);
                
            }

        });
    }

    /// <summary>
    /// Each listener ignores the new bool and passes the toggle itself, so the audio manager reads
    /// the toggle's state directly.
    /// </summary>
    private void SoundsAndMusicAddlisters()
    {
        musicToggle.onValueChanged.AddListener(value =>
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }

            AudioManager.instance.ChangeMusicStatus(musicToggle);
        });

        soundsToggle.onValueChanged.AddListener(value =>
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }

            AudioManager.instance.ChangeSFXStatus(soundsToggle);
        });
    }

    /// <summary>
    /// Each pack button logs its own event and plays the click at once, then buys only if the
    /// connectivity check reports true. An offline press does nothing further.
    /// </summary>
    private void PurchaseItemsAddListeners()
    {
        purchaseItem_1.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_1_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }

            // The coroutine is started on this object, so disabling or destroying the menu stops a
            // pending check and the purchase that depends on it.
            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    PurchaseManager.instance.PuchaseCoinPack1At099();
                }
            }));

        });

        purchaseItem_2.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_2_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }

            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    PurchaseManager.instance.PuchaseCoinPack2At499();
                }
            }));
        });

        purchaseItem_3.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_3_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }

            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    PurchaseManager.instance.PuchaseCoinPack3At1999();
                }
            }));
        });

        purchaseItem_4.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_4_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
            }

            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    PurchaseManager.instance.PuchaseCoinPack4At4999();
                }
            }));
        });
    }

    /// <summary>
    /// Resets all three flags as well as hiding the panels, so the next panel-button press opens
    /// its panel rather than taking the close branch. It also closes the credits and help panels,
    /// which the panel buttons never touch.
    /// </summary>
    public void ExitUIPanel()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }

        isCharacterPanelUIActive = false;
        isSettingsUIActive = false;
        isStoreUIActive = false;
        settingsUI.SetActive(false);
        storeUI.SetActive(false);
        characterUI.SetActive(false);
        gameName.SetActive(true);
        playButton.SetActive(true);
        creditsPanel.SetActive(false);
        helpAndSupportPanel.SetActive(false);
        if (!GameDataManager.instance.gameData.hasRatedApp)
        {
            GameDataManager.instance.appRate.SetActive(true);
        }
        GameDataManager.instance.moreApps.SetActive(true);

        
    }

    /// <summary>
    /// Same reset as ExitUIPanel, then requests an interstitial from the ads manager once the menu
    /// is restored.
    /// </summary>
    public void ExitUIPanelWIthAds()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }

        isCharacterPanelUIActive = false;
        isSettingsUIActive = false;
        isStoreUIActive = false;
        settingsUI.SetActive(false);
        storeUI.SetActive(false);
        characterUI.SetActive(false);
        gameName.SetActive(true);
        playButton.SetActive(true);
        creditsPanel.SetActive(false);
        helpAndSupportPanel.SetActive(false);
        if(!GameDataManager.instance.gameData.hasRatedApp)
        {
            GameDataManager.instance.appRate.SetActive(true);
        }
        GameDataManager.instance.moreApps.SetActive(true);

        AdsManager.instance.ShowInterstitialVideo();
    }


    public void ShowLeaderboard()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }
        // The leaderboard opens only when the connectivity check reports true.
        StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
        {
            if (value)
            {
                GPGSManager.instance.ShowLearboard();
            }
        }));
    }

    /// <summary>
    /// The help and credits panels open without changing the three flags; ExitUIPanel also closes
    /// them.
    /// </summary>
    public void HelpAndSupportEnable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }
        helpAndSupportPanel.SetActive(true);
        AnalyticsManager.LogEvent("Help_And_Support_Screen");
    }
    public void HelpAndSupportDisable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }
        helpAndSupportPanel.SetActive(false);
    }

    public void CreditsEnable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }
        creditsPanel.SetActive(true);
        AnalyticsManager.LogEvent("Credit_Screen");
    }
    public void CreditsDisable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }
        creditsPanel.SetActive(false);
    }

    /// <summary>
    /// Opens the page straight away, with no connectivity check or click sound, unlike the privacy
    /// action below.
    /// </summary>
    public void ShowTermsAndConditions()
    {
        Application.OpenURL("https://www.games-studio.example");
    }

    public void ShowPrivacyPolicies()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }
        // The page opens only after a positive connectivity check.
        StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
        {
            if (value)
            {
                Application.OpenURL("https://games-privacy.example/");
            }
        }));
       
    }

    /// <summary>
    /// Account labels filled by ShowUserInfo.
    /// </summary>
    public Text userId;
    public Text userMail;
    public Text connectButtonText;
    /// <summary>
    /// Writes the three labels as given; LogoutGPGS uses it to show fixed text with a Connect
    /// label.
    /// </summary>
    public void ShowUserInfo(string id, string mail, string connection)
    {
        userId.text = id;
        userMail.text = mail;
        connectButtonText.text = connection;
    }

    /// <summary>
    /// When online, it signs out an authenticated user, or else marks the status RETRYING before
    /// starting sign-in. When offline nothing happens, not even a status change.
    /// </summary>
    public void LoginLogout()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1.0f);
        }
        StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
        {
            if (value)
            {
                if (GPGSManager.instance.IsAuthenticated())
                {
                    LogoutGPGS();
                }
                else
                {
                    GameDataManager.instance.gameData.currentGPGSStatus = GPGS_FaliedStatus.RETRYING;
                    LoginGPGS();

                }
            }
        }));
    }

    /// <summary>
    /// InitializeGPGS runs as a coroutine owned by this menu object, so it stops if this object is
    /// disabled or destroyed.
    /// </summary>
    public void LoginGPGS()
    {
        StartCoroutine(GPGSManager.instance.InitializeGPGS());
    }
    /// <summary>
    /// Signs out, records SUCCESSFUL_EARLIER as the status, then resets the labels, in that order.
    /// </summary>
    public void LogoutGPGS()
    {
        GPGSManager.instance.Logout();
        GameDataManager.instance.gameData.currentGPGSStatus = GPGS_FaliedStatus.SUCCESSFUL_EARLIER;
        ShowUserInfo("XXXXXX", "XXXXXX", "Connect");
    }

    private void Update()
    {
        
    }
}
