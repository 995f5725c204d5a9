/*
 * Builds the whole game scene in code and starts it. Launch resets the engine, registers the
 * prefabs and hands Build to Engine.LoadScene. Build creates the camera, the player with one model
 * per avatar, the managers, and every canvas panel. It fills the controllers' inspector fields
 * with the objects it creates and wires each button's click to a GameManager, MenuManager or panel
 * method. The small helpers Obj, Add, Label, Btn, Tog and Bar make each object. The avatarNames
 * order is shared by the player models, the preview models and the character names, so it has to
 * follow the Avatars enum.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game scene as the editor would hold it: its objects, tags, components, inspector values and
/// each button's OnClick handler. Art is left out: the models, sprites and clips are blank.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The scene key passed to Engine.LoadScene; Launch uses it to load this scene.
    /// </summary>
    public const string Name = "GameScene";

    /// <summary>Starts the app: a new world, the prefabs registered, the scene loaded.</summary>
    public static void Launch(string dataPath)
    {
        // The order matters: Build calls Prefabs.Get for "Near Layer", "Ice Start" and "Ice End",
        // so the prefabs must be registered before the scene loads. Build is handed over as a
        // delegate rather than called here.
        Engine.Reset(dataPath);
        Prefabs.Register();
        Engine.LoadScene(Name, Build);
    }

    /// <summary>
    /// Makes an object with a tag, an optional parent and a position (z is always 0). With no
    /// parent it sits at the root. For example, Obj("Far Layers", background.transform, y: 5) ends
    /// up 5 units above the Background object.
    /// </summary>
    internal static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x and y are applied relative to the parent
        // rather than to the world.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        // The active flag is applied last, after the object is fully placed. Panels built with
        // active false exist but stay hidden until something enables them.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Prefabs also uses this shorthand, through its using static import.
    /// </summary>
    internal static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// Puts a Text component on a new child of parent. Btn relies on this to make each button's
    /// caption.
    /// </summary>
    private static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Add<Text>(Obj(name, parent.transform, active));
        label.text = text;
        return label;
    }

    /// <summary>A button whose first child is its caption.</summary>
    private static Button Btn(string name, GameObject parent, string caption, UnityAction onClick = null, bool active = true)
    {
        // The caption is the button's first child, because it is the first object parented to the
        // new button. Host reads GetChild(0) for the caption text, and so does the connect button
        // wiring below.
        Button button = Add<Button>(Obj(name, parent.transform, active));
        Label("Label", button.gameObject, caption);
        // With a null onClick, no listener is added here; those buttons are only stored in
        // MenuManager fields.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Sets isOn directly when the toggle is built, which gives its starting state.
    /// </summary>
    private static Toggle Tog(string name, GameObject parent, bool on)
    {
        Toggle toggle = Add<Toggle>(Obj(name, parent.transform));
        toggle.isOn = on;
        return toggle;
    }

    /// <summary>
    /// Builds a hidden bar whose Image sits on the same object as its controller. Host prints that
    /// Image's fillAmount as a percentage.
    /// </summary>
    private static PowerupUIController Bar(string name, GameObject parent, PowerupUIController.PowerupType type, float reduceRate)
    {
        GameObject bar = Obj(name, parent.transform, false);
        PowerupUIController controller = Add<PowerupUIController>(bar);
        controller.currentPowerup = type;
        controller.reduceRate = reduceRate;
        controller.remainingAmount = Add<Image>(bar);
        return controller;
    }

    /// <summary>
    /// There are six names, one per Avatars value and in the same order. Index i names player model
    /// i, preview model i and character name i.
    /// </summary>
    private static readonly string[] avatarNames = { "Boy", "Girl", "Thin Man", "Slim Man", "Fat Girl", "Slim Girl" };

    private static void Build()
    {
        // The camera starts 2 units up and is tagged MainCamera, a tag that Host.Show leaves out
        // of its listing.
        GameObject camera = Obj("Main Camera", tag: "MainCamera", x: 0, y: 2);
        Add<Camera>(camera);
        Add<CameraController>(camera);

        // The player, standing on the start of the slope.
        GameObject player = Obj("Player", tag: "Player");
        // The player carries a Rigidbody2D and both a circle and a box collider.
        Add<Rigidbody2D>(player);
        Add<CircleCollider2D>(player);
        Add<BoxCollider2D>(player);
        PlayerController pc = Add<PlayerController>(player);
        pc.currentPlayerState = PlayerStates.PLAYER_IDLE;
        pc.playerSprites = Obj("Sprites", player.transform);
        // Makes one Animator object per avatar under "Sprites". Only index 0 ("Boy") is active,
        // because the flag is i == 0, so the boy is the model that shows at start.
        Animator[] models = avatarNames.Select((n, i) => Add<Animator>(Obj(n, pc.playerSprites.transform, i == 0))).ToArray();
        // animator and boyAnimator both point at models[0], the model that is active at start.
        pc.animator = pc.boyAnimator = models[0];
        pc.girlAnimator = models[1];
        pc.thinMan3Animator = models[2];
        pc.slimMan3Animator = models[3];
        pc.fatGirlAnimator = models[4];
        pc.slimGirlAnimator = models[5];
        pc.skateBoard = Obj("Skateboard", player.transform);
        pc.trailParticle = Obj("Trail", player.transform);
        Add<ParticleSystem>(pc.trailParticle);
        Add<ParticleSystem>(Obj("Snow Spray", pc.trailParticle.transform));
        // The magnet range starts hidden. It is a trigger circle tagged MagnetRange, a tag
        // Host.Show skips.
        pc.magnetRange = Obj("MagnetRange", player.transform, false, "MagnetRange");
        Add<CircleCollider2D>(pc.magnetRange).isTrigger = true;
        pc.shieldImage = Obj("Shield", player.transform, false);
        pc.crashParticle = Obj("CrashParticle", player.transform, false);
        Add<ParticleSystem>(pc.crashParticle);
        // The background is parented to the player, so it moves with it. The far layers sit 5
        // units higher.
        BackgroundController background = Add<BackgroundController>(Obj("Background", player.transform));
        background.nearLayersHolder = Obj("Near Layers", background.transform);
        background.farthestLayersHolder = Obj("Far Layers", background.transform, y: 5);
        background.firstNearLayer = Obj("Near Layer", background.nearLayersHolder.transform);
        // There are two near layers, at x 0 and x 40. nearLayer holds the prefab template, not a
        // scene object.
        background.lastNearLayer = Obj("Near Layer", background.nearLayersHolder.transform, x: 40);
        background.nearLayer = Prefabs.Get("Near Layer");
        // The start ground is tagged Ground and sits at y -1, under the player. Engine.Contact
        // puts the two in contact from the first frame.
        GameObject startGround = Obj("Start Ground", tag: "Ground", y: -1);
        Add<BoxCollider2D>(startGround);
        Obj("Surface", startGround.transform);
        Engine.Contact(player, startGround);

        // The managers, in the order their own calls need.
        Add<AnalyticsManager>(Obj("AnalyticsManager"));
        Add<AdsManager>(Obj("AdsManager"));
        Add<NetworkManager>(Obj("NetworkManager"));
        Add<GPGSManager>(Obj("GPGSManager"));
        Add<PurchaseManager>(Obj("PurchaseManager"));
        // The score, menu and data managers are kept in locals so the UI built below can fill
        // their fields.
        ScoreManager score = Add<ScoreManager>(Obj("ScoreManager"));
        MenuManager mm = Add<MenuManager>(Obj("MenuManager"));
        GameDataManager data = Add<GameDataManager>(Obj("GameDataManager"));
        GameObject audio = Obj("AudioManager");
        AudioManager am = Add<AudioManager>(audio);
        am.backgroundSource = Add<AudioSource>(Obj("Music", audio.transform));
        am.skiSoundSource = Add<AudioSource>(Obj("Ski Sound", audio.transform));
        // Every public AudioClip field of AudioManager gets a blank clip named after that field. A
        // new clip field is therefore filled without any change here.
        foreach (FieldInfo clip in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            clip.SetValue(am, new AudioClip(clip.Name));
        GameManager gm = Add<GameManager>(Obj("GameManager"));
        SpawnManager spawner = Add<SpawnManager>(Obj("SpawnManager"));
        // The previous spawn point's y of -1 matches the start ground's height.
        spawner.previousPlatformSpawnPoint = new Vector2(0, -1);
        spawner.spwanPositionDeteminator = new Vector2(-30, -1);
        spawner.iceStart = Prefabs.Get("Ice Start");
        spawner.iceEnd = Prefabs.Get("Ice End");
        Add<SocialMessageContainter>(Obj("SocialMessageContainter"));

        // The main menu.
        GameObject canvas = Obj("Canvas");
        GameObject menu = Obj("MainMenu", canvas.transform);
        // tapToStart is the main menu root itself.
        gm.tapToStart = menu;
        mm.gameName = Label("Title", menu, "Endless Slope").gameObject;
        Button play = Btn("PlayButton", menu, "Play", gm.PlayButton);
        // The play button starts disabled, so Host refuses clicks on it ("not enabled") until
        // other code enables it.
        play.enabled = false;
        Add<Animator>(play.gameObject);
        Add<ButtonRandomAnimation>(play.gameObject);
        mm.playButton = play.gameObject;
        Text totalCoins = Label("TotalCoins", menu, "0");
        Add<Animator>(totalCoins.gameObject);
        // The coin-count effect and both GameManager fields share this one Text, so they all
        // update the same label.
        Add<TotalCoinScoreEffect>(totalCoins.gameObject).totalCoinsView = totalCoins;
        gm.totalCoins = gm.totalCoinsOnMenu = totalCoins;
        mm.settingButton = Btn("SettingsButton", menu, "Settings");
        mm.storeButton = Btn("StoreButton", menu, "Store");
        mm.characterSelectionButton = Btn("AvatarsButton", menu, "Avatars");
        mm.characterSelection = Btn("CharacterButton", menu, "Characters");
        // The characters button also carries an Image.
        Add<Image>(mm.characterSelection.gameObject);
        data.appRate = Btn("RateButton", menu, "Rate Us", gm.ChangeRateStatus).gameObject;
        data.moreApps = Btn("MoreGamesButton", menu, "More Games", gm.GotoMoreGames).gameObject;
        GoCricket promo = Add<GoCricket>(Obj("CrossPromo", menu.transform));
        Label("CrossPromoText", promo.gameObject, "Try our cricket game!");
        Btn("CrossPromoButton", promo.gameObject, "Download", promo.GoCricketLink);
        Btn("CrossPromoCloseButton", promo.gameObject, "X", promo.CloseCricketAd);

        // The chained assignment stores the hidden settings panel in MenuManager and also keeps it
        // local for its children.
        GameObject settings = mm.settingsUI = Obj("SettingsPanel", menu.transform, false);
        mm.musicToggle = Tog("MusicToggle", settings, true);
        mm.soundsToggle = Tog("SoundToggle", settings, true);
        Btn("TutorialButton", settings, "Tutorial", gm.ShowTutorial);
        Btn("HelpButton", settings, "Help & Support", mm.HelpAndSupportEnable);
        Btn("CreditsButton", settings, "Credits", mm.CreditsEnable);
        Btn("TermsButton", settings, "Terms", mm.ShowTermsAndConditions);
        Btn("PrivacyButton", settings, "Privacy", mm.ShowPrivacyPolicies);
        Btn("LeaderboardButton", settings, "Leaderboard", mm.ShowLeaderboard);
        // Takes the Text of the connect button's first child, its caption, so login code can
        // change "Connect" to another word.
        mm.connectButtonText = Btn("ConnectButton", settings, "Connect", mm.LoginLogout).transform.GetChild(0).GetComponent<Text>();
        // These placeholders match the texts that GPGSManager.ProvideUserInfo sets when the player
        // is signed out.
        mm.userId = Label("UserId", settings, "XXXXXX");
        mm.userMail = Label("UserName", settings, "XXXXXX");
        Btn("SettingsCloseButton", settings, "Close", mm.ExitUIPanel);
        mm.helpAndSupportPanel = Obj("HelpPanel", settings.transform, false);
        Label("HelpText", mm.helpAndSupportPanel, "Questions? Write to the studio's support.");
        Btn("HelpCloseButton", mm.helpAndSupportPanel, "Close", mm.HelpAndSupportDisable);
        mm.creditsPanel = Obj("CreditsPanel", settings.transform, false);
        Label("CreditsText", mm.creditsPanel, "Made by the studio's team.");
        Btn("CreditsCloseButton", mm.creditsPanel, "Close", mm.CreditsDisable);

        GameObject store = mm.storeUI = Obj("StorePanel", menu.transform, false);
        mm.purchaseItem_1 = Btn("Pack1Button", store, "Buy");
        // Each price and description label starts empty. PurchaseManager's initialisation path
        // later fills them through GameManager.SetProductData.
        gm.coinPack1Price = Label("Pack1Price", store, "");
        gm.coinPack1Description = Label("Pack1Description", store, "");
        mm.purchaseItem_2 = Btn("Pack2Button", store, "Buy");
        gm.coinPack2Price = Label("Pack2Price", store, "");
        gm.coinPack2Description = Label("Pack2Description", store, "");
        mm.purchaseItem_3 = Btn("Pack3Button", store, "Buy");
        gm.coinPack3Price = Label("Pack3Price", store, "");
        gm.coinPack3Description = Label("Pack3Description", store, "");
        mm.purchaseItem_4 = Btn("Pack4Button", store, "Buy");
        gm.coinPack4Price = Label("Pack4Price", store, "");
        gm.coinPack4Description = Label("Pack4Description", store, "");
        // Closing the store calls a different exit method from the settings and avatars panels.
        Btn("StoreCloseButton", store, "Close", mm.ExitUIPanelWIthAds);

        GameObject avatars = mm.characterUI = Obj("AvatarsPanel", menu.transform, false);
        // Only the boy toggle starts on, matching the boy model that is active on the player.
        mm.boyToggle = Tog("BoyToggle", avatars, true);
        mm.girlToggle = Tog("GirlToggle", avatars, false);
        mm.thinMan3Toggle = Tog("ThinManToggle", avatars, false);
        mm.slimMan3Toggle = Tog("SlimManToggle", avatars, false);
        mm.fatGirlToggle = Tog("FatGirlToggle", avatars, false);
        mm.slimGirlToggle = Tog("SlimGirlToggle", avatars, false);
        Btn("AvatarsCloseButton", avatars, "Close", mm.ExitUIPanel);

        // The character window shows the preview models, which stand apart from the slope.
        GameObject window = mm.characterWindow = Obj("CharacterWindow", menu.transform, false);
        CharacterSelectionController selection = Add<CharacterSelectionController>(window);
        selection.counter = Label("Counter", window, "");
        selection.name = Label("CharacterName", window, "");
        Btn("PreviousButton", window, "<", selection.PreviousCharacter);
        Btn("NextButton", window, ">", selection.NextCharacter);
        mm.gotoGame = Btn("BackButton", window, "Back");
        // The preview camera and stage stand at x 1000, well away from the slope around x 0.
        selection.cameraPosition = Obj("Preview Camera", x: 1000, y: 2);
        GameObject stage = Obj("Character Stage", x: 1000);
        // The previews are spaced 5 apart inside the stage: Boy at world x 1000, Girl at 1005, and
        // so on up to Slim Girl at 1025. All of them are active.
        Animator[] previews = avatarNames.Select((n, i) => Add<Animator>(Obj(n, stage.transform, x: 5 * i))).ToArray();
        // Maps each Avatars value to the preview at its int value, so this only holds while
        // avatarNames follows the enum order.
        foreach (Avatars avatar in Enum.GetValues<Avatars>()) selection.characters[avatar] = previews[(int)avatar].gameObject;
        selection.characterNames.AddRange(avatarNames);
        mm.boyAnimator = previews[0];
        mm.girlAnimator = previews[1];
        mm.thinMan3Animator = previews[2];
        mm.slimMan3Animator = previews[3];
        mm.fatGirlAnimator = previews[4];
        mm.slimGirlAnimator = previews[5];

        // The run.
        GameObject gameUI = gm.inGameUI = Obj("GameUI", canvas.transform, false);
        score.coinScoreBoard = Label("CoinScore", gameUI, "0");
        Btn("PauseButton", gameUI, "Pause", gm.Pause);
        gm.powerUpMessage = Label("PowerUpMessage", gameUI, "", false);
        // The warmth bar uses a reduceRate of 0.05, against 0.1 for magnet and shield. Both
        // GameManager and PlayerController hold the same warmth bar object.
        gm.lifeUI = pc.lifeUI = Bar("WarmthBar", gameUI, PowerupUIController.PowerupType.LIFE_UI, 0.05f).gameObject;
        pc.magnetUI = Bar("MagnetBar", gameUI, PowerupUIController.PowerupType.MAGNET_UI, 0.1f).gameObject;
        pc.shieldUI = Bar("ShieldBar", gameUI, PowerupUIController.PowerupType.SHIELD_UI, 0.1f).gameObject;
        // The death message sits straight under the canvas, active and empty, so Host lists only
        // its name until text is set.
        gm.youCrashedText = Label("DeathMessage", canvas, "").gameObject;

        GameObject gameOver = gm.gameOverPanel = Obj("GameOverPanel", canvas.transform, false);
        gm.deathCause = Label("DeathCause", gameOver, "");
        gm.gameOverPanelImage = Obj("GameOverImage", gameOver.transform, false);
        gm.socialMessage = Label("SocialMessage", gameOver, "", false).gameObject;
        // Both continue buttons start hidden. The coins caption reads coinToBeSpendForRestart
        // once, at build time, so later changes to that value do not reach the caption.
        gm.gameOverElementsWithAds = new[]
        {
            Btn("ContinueFreeButton", gameOver, "Continue For Free ", gm.WatchAnAdToContinue, false).gameObject,
            Btn("ContinueCoinsButton", gameOver, "Continue For " + gm.coinToBeSpendForRestart + " Coins", gm.SpendCoinToContinue, false).gameObject,
        };
        Btn("HomeButton", gameOver, "Menu", gm.GoToMainMenu);
        Btn("RestartButton", gameOver, "Restart", gm.RestartGame);
        // Both popups sit under the canvas rather than a panel, so they can show over whichever
        // panel is open.
        gm.notEnoughCoins = Label("NotEnoughCoins", canvas, "Not enough coins", false).gameObject;
        gm.noInternetPopup = Label("NoInternetPopup", canvas, "No internet connection", false).gameObject;

        GameObject pause = gm.gamePausePanel = Obj("PausePanel", canvas.transform, false);
        gm.pauseMenuSocialMessage = Label("PauseSocialMessage", pause, "");
        Btn("ResumeButton", pause, "Resume", gm.Resume);
        Btn("PauseHomeButton", pause, "Menu", gm.RestartGame);
        // The resume countdown is a canvas-level label that starts empty.
        gm.resumeTime = Label("ResumeCountdown", canvas, "");

        // NetworkManager.TutPrefs shows the blocker and the tutorial for a first run, and
        // GameManager.DisableTutorial closes them.
        data.tutorialBlocker = Obj("TutorialBlocker", canvas.transform, false);
        GameObject tutorial = data.tutorial = Obj("Tutorial", canvas.transform, false);
        TutorialManager pages = Add<TutorialManager>(tutorial);
        // There are three pages, which TutorialManager steps through using the previous and next
        // buttons.
        pages.tutorialItems = new[]
        {
            Label("TutorialPage1", tutorial, "Tap to jump.").gameObject,
            Label("TutorialPage2", tutorial, "Hold in the air to flip; land upright.").gameObject,
            Label("TutorialPage3", tutorial, "Grab warm things before the cold gets you.").gameObject,
        };
        Btn("TutorialPreviousButton", tutorial, "<", pages.PreviousItem);
        Btn("TutorialNextButton", tutorial, ">", pages.NextItem);
        Btn("TutorialCloseButton", tutorial, "Close", gm.DisableTutorial);

        // Adds an FPS display as the last child of the canvas.
        Add<FPSDisplay>(Obj("FPS", canvas.transform));
    }
}
