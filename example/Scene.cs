// The host's scene: builds in code every object, name, tag, child order, component and public
// field the scripts need, registers the prefabs and the Resources, with blank placeholders for
// art, sound and video. Objects are created in the order that gives the Start order the scripts
// need.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scene
{
    // Objects the parts of the scene hand to each other.
    public static GameObject gameControllerObject;
    /// <summary>
    /// The GameController component on gameControllerObject. Build creates both before the world,
    /// because the player, the death box, the options menu and the billing manager are all handed
    /// the object.
    /// </summary>
    public static GameController gameController;
    /// <summary>
    /// The root of the main UI. BuildMenus hangs the options, daily quest and tutorial panels under
    /// it, so BuildCanvas must set it first.
    /// </summary>
    public static Transform mainCanvas;
    /// <summary>
    /// Set by BuildWorld and read by the thrust and orbit controls in BuildCanvas and by the
    /// tutorial, so BuildWorld runs before both.
    /// </summary>
    public static GameObject rocketMaster;
    /// <summary>
    /// Its object goes to GameController and to the tutorial.
    /// </summary>
    public static DeathBox deathBox;
    public static Camera mainCamera;
    /// <summary>
    /// One mixer, made anew on each Build, is shared by MusicController's snapshots and the options
    /// menu.
    /// </summary>
    public static AudioMixer musicMixer;
    /// <summary>
    /// The main coin label. GameController, the achievement banner and the daily quests are all
    /// given this one Text.
    /// </summary>
    public static Text coinText;
    /// <summary>
    /// Also handed to the tutorial: this one as its eject button, and weaponButton as its attack
    /// button.
    /// </summary>
    public static GameObject ejectButton;
    public static GameObject weaponButton;
    /// <summary>
    /// These three hidden images are shared by NewThrustControl and the tutorial, which must refer
    /// to the same objects.
    /// </summary>
    public static GameObject uiTurnAnchor;
    public static GameObject uiShipRotate;
    public static GameObject uiShipRotate_Null;
    public static GameObject turnControlUI;

    // Built by the menus part (SceneMenus.cs) and wired into GameController here.
    public static GameObject tutorialUI;
    /// <summary>
    /// Read by WireGameController, so BuildMenus must have run before it.
    /// </summary>
    public static GameObject shipSelectUI;
    public static GameObject noConnectionShipSelect;
    public static Button closeNoConnectionShipSelect;
    public static Button closeDailyQuestButton;
    /// <summary>
    /// The ship-select screen's coin label, given to that screen's coin store and to the
    /// achievement banner.
    /// </summary>
    public static Text shipSelectCoinText;

    // Every object built, by name (the last one built wins for a repeated name).
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    // A plain 3D object.
    public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
    {
        // With parent null the object stays a scene root. SetParent with false keeps the local
        // transform, so a fresh child sits at its parent's origin.
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        // Activation comes last, after the parent and the tag. The name is registered in Objects
        // whatever the active flag, so hidden objects can still be looked up.
        go.SetActive(active);
        Objects[name] = go;
        return go;
    }

    // A UI object: a RectTransform of size (w, h) at (x, y) from its parent's centre, in pixels.
    public static GameObject Ui(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f, bool active = true)
    {
        // Creating the object with a RectTransform makes the cast below valid. parent may be null,
        // for objects built as canvas roots.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = new Vector2(x, y);
        go.SetActive(active);
        Objects[name] = go;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "", float x = 0f, float y = 0f, bool active = true)
    {
        // Every label is 300 by 60 pixels; only its name, text and position vary.
        Text t = Add<Text>(Ui(name, parent, x, y, 300f, 60f, active));
        t.text = text;
        return t;
    }

    // A button: an Image to receive the touch, the Button, and a label child when one is given.
    public static Button Btn(string name, Transform parent, float x = 0f, float y = 0f, string label = null, bool active = true)
    {
        // Buttons are 200 by 80. The label child is named after the button plus "_Label", so it is
        // its own entry in Objects and gets its own line in Texts.
        GameObject go = Ui(name, parent, x, y, 200f, 80f, active);
        Add<Image>(go);
        Button b = Add<Button>(go);
        if (label != null)
        {
            Label(name + "_Label", go.transform, label);
        }
        return b;
    }

    public static Image Img(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f, bool active = true)
    {
        Image i = Add<Image>(Ui(name, parent, x, y, w, h, active));
        // The placeholder sprite takes the object's name, so Show reports each image under the
        // name it was built with.
        i.sprite = Art(name);
        return i;
    }

    // An object with an AudioSource holding a blank clip named after it.
    public static AudioSource Sound(string name, Transform parent)
    {
        AudioSource s = Add<AudioSource>(Obj(name, parent));
        // The blank clip takes the object's name, so Show lists a sound by the name of the object
        // that plays it.
        s.clip = new AudioClip(name);
        return s;
    }

    // A blank placeholder for art.
    public static Sprite Art(string name)
    {
        return new Sprite(name);
    }

    // Makes a built object a prefab: out of the scene, only ever cloned.
    public static GameObject Prefab(GameObject go)
    {
        EngineHost.MakeAsset(go);
        return go;
    }

    /// <summary>
    /// Twelve ship keys, the same count as the shipInfoImage sprites in WireGameController.
    /// "rocket" is the ship BuildWorld puts on RocketMaster.
    /// </summary>
    public static readonly string[] ShipKeys = { "rocket", "N_Fighter", "MoltenCruiser", "FighterJet", "Ship_Montana_03", "Ship_Montana_02", "Ship_Montana_00", "Ship_Montana_01", "Ship_Montana_04", "Ship_Bandolier", "ShipSpiff", "Ship_Fighter_B" };
    public static readonly string[] BodyNames = { "planet_Generic00", "planet_Generic01", "planet_Generic02", "planet_Generic03", "Planet_Temperate", "Planet_Moon", "Planet_Broken", "Planet_Ice" };

    // Forgets any earlier scene, builds this one in the data folder and loads it.
    public static void Build(string dataDir)
    {
        // Reset comes first so nothing from an earlier Build survives. Objects belongs to Scene,
        // so it is cleared here as well.
        EngineHost.Reset();
        EngineHost.DataDir = dataDir;
        // Creates the folder if it doesn't exist; CreateDirectory does nothing when it already
        // does.
        System.IO.Directory.CreateDirectory(dataDir);
        Objects.Clear();
        // The screen size must be set before BuildCanvas, which sizes the canvas and the
        // full-screen panels from it.
        Screen.width = 1152;
        Screen.height = 2048;
        musicMixer = new AudioMixer("MusicMixer");

        // Prefabs are built before any scene object, since the world and canvas builders take them
        // as arguments.
        Prefabs prefabs = BuildPrefabs();

        // Managers first: their Awakes set the statics everything else reaches.
        GameObject sfx = Obj("SFXManager");
        BuildSounds(sfx);
        Add<DataManagementScript>(Obj("DataManager"));
        Add<GameCenterLoader>(Obj("GameCenterLoader"));
        Add<GameSparksHandler>(Obj("GameSparks"));
        MusicController music = Add<MusicController>(Obj("MusicPlayer"));
        music.masterMusicMixer = musicMixer;
        music.titleLoop = new AudioMixerSnapshot("TitleLoop", musicMixer);
        music.trackCircuit = new AudioMixerSnapshot("TrackCircuit", musicMixer);
        music.circuit = Sound("Circuit", music.transform);
        // GameController exists before the world, so the player and the death box can be handed
        // its object.
        gameControllerObject = Obj("GameController");
        gameController = Add<GameController>(gameControllerObject);

        // Each step uses what the steps before it set. The canvas needs the rocket, the menus need
        // the canvas and its buttons, and the wiring needs the menus' panels. LoadScene runs only
        // once every field is filled.
        BuildWorld(prefabs);
        BuildCanvas(prefabs);
        BuildMenus();
        WireGameController(prefabs);
        EngineHost.LoadScene();
    }

    /// <summary>
    /// Fills SFXController by reflection over its public fields. Each instance GameObject field
    /// gets a child named after the field, with an AudioSource and a blank clip. Each AudioClip[]
    /// field, static or not, gets three blank clips named after the field with _0, _1 and _2.
    /// Fields of other types stay unset.
    /// </summary>
    private static void BuildSounds(GameObject sfx)
    {
        SFXController c = Add<SFXController>(sfx);
        foreach (System.Reflection.FieldInfo f in typeof(SFXController).GetFields())
        {
            if (f.FieldType == typeof(GameObject) && !f.IsStatic)
            {
                f.SetValue(c, Sound(f.Name, sfx.transform).gameObject);
            }
            else if (f.FieldType == typeof(AudioClip[]))
            {
                f.SetValue(c, new[] { new AudioClip(f.Name + "_0"), new AudioClip(f.Name + "_1"), new AudioClip(f.Name + "_2") });
            }
        }
    }

    private static void BuildWorld(Prefabs prefabs)
    {
        // The main camera looks along +z at the play plane z = 0; its [0][0] and [0][1] are the star fields.
        GameObject cam = Obj("MainCamera", null, "MainCamera");
        mainCamera = Add<Camera>(cam);
        cam.transform.position = new Vector3(0f, 0f, -10f);
        // StarFields must stay the camera's first child, with StarField then StarField_Distant
        // under it, for the indices given above.
        GameObject stars = Obj("StarFields", cam.transform);
        Add<ParticleSystem>(Obj("StarField", stars.transform));
        Add<ParticleSystem>(Obj("StarField_Distant", stars.transform));
        CameraController cc = Add<CameraController>(cam);
        // Background, PreGameTarget and TitleQuad are scene roots, not camera children, so they
        // leave the star field indices alone.
        cc.background = Obj("Background");
        Add<MeshRenderer>(cc.background);
        cc.preGameTarget = Obj("PreGameTarget");
        GameObject titleQuad = Obj("TitleQuad");
        Add<MeshRenderer>(titleQuad);
        Add<MeshRenderer>(Obj("TitleDarken", titleQuad.transform));
        cc.titleQuad = titleQuad;

        // The rocket: one child, the ship, laid out as every ship prefab.
        rocketMaster = Obj("RocketMaster", null, "Player");
        rocketMaster.transform.position = new Vector3(1.75f, -6f, 0f);
        // The ship has physics without gravity; a drag of 0.5 slows it when no force pushes it.
        Rigidbody rb = Add<Rigidbody>(rocketMaster);
        rb.useGravity = false;
        rb.drag = 0.5f;
        Add<SphereCollider>(rocketMaster).radius = 0.25f;
        // The ship is parented with its local transform kept, so it sits at the rocket's origin.
        Ship("rocket").transform.SetParent(rocketMaster.transform, false);
        PlayerController pc = Add<PlayerController>(rocketMaster);
        pc.gameController = gameControllerObject;
        // The same effect prefab serves as the player's shield explosion and as GameController's
        // rocket explosion.
        pc.shieldExplosion = prefabs.effect;
        cc.playerRocketMaster = rocketMaster;

        // The death box follows the camera from below: [0] exhaust, [1] smoke.
        GameObject box = Obj("DeathBox");
        // The box starts at y -12, six units below the rocket at y -6.
        box.transform.position = new Vector3(0f, -12f, 0f);
        Add<ParticleSystem>(Obj("DeathBoxExhaust", box.transform));
        Add<ParticleSystem>(Obj("DeathBoxSmoke", box.transform));
        // A wide trigger box, 30 by 2 by 4. The kinematic Rigidbody lets scripts move it without
        // physics forces or gravity acting on it.
        Add<BoxCollider>(box).size = new Vector3(30f, 2f, 4f);
        box.GetComponent<BoxCollider>().isTrigger = true;
        Rigidbody boxRb = Add<Rigidbody>(box);
        boxRb.isKinematic = true;
        boxRb.useGravity = false;
        deathBox = Add<DeathBox>(box);
        deathBox.moveModifier = 0.005f;
        deathBox.startDelay = 1f;
        deathBox.mainCamera = cam;
        deathBox.gameController = gameControllerObject;
    }

    private static void BuildCanvas(Prefabs prefabs)
    {
        // Sized to the 1152 by 2048 screen and centred at (576, 1024), so offsets from the canvas
        // centre match pixels from the middle of the screen.
        GameObject canvasObject = Ui("MainCanvas", null, 0f, 0f, Screen.width, Screen.height);
        canvasObject.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        mainCanvas = canvasObject.transform;
        Transform c = mainCanvas;

        // Load screen: fades out once the data is loaded; the intro video plays on its RawImage.
        GameObject video = Ui("IntroVideo", c, 0f, 0f, Screen.width, Screen.height);
        IntroVideoController intro = Add<IntroVideoController>(video);
        Add<UnityEngine.Video.VideoPlayer>(video);
        intro.image = Add<RawImage>(Ui("IntroVideoImage", video.transform, 0f, 0f, Screen.width, Screen.height));
        intro.titleLogo = Img("TitleLogo", video.transform);
        GameObject load = Ui("LoadScreen", c, 0f, 0f, Screen.width, Screen.height);
        Add<Image>(load);
        LoadScreenFade fade = Add<LoadScreenFade>(load);
        fade.loadDelayTime = 2f;
        fade.loadFadeTime = 1f;
        fade.startLoop = Sound("StartLoop", load.transform);

        // Header: score, fuel and warning, coins and best.
        GameObject header = Ui("ScoreHeader", c, 0f, 940f, 1132f, 160f);
        Ui("ScoreHeader_Left", header.transform, -300f, 0f, 500f, 160f);
        Ui("ScoreHeader_Right", header.transform, 300f, 0f, 500f, 160f);
        Img("ScoreHeader_FuelBG", header.transform, 0f, -60f, 1000f, 22f);
        Img("ScoreHeader_Warning", header.transform, 0f, -60f, 1000f, 22f);
        Label("CountText", header.transform, "0", 0f, 0f);
        GameObject coinDisplay = Ui("CoinDisplay", c, 420f, 940f, 200f, 80f);
        coinText = Label("CoinText", coinDisplay.transform, "0");
        GameObject best = Ui("Best", c, -420f, 940f, 200f, 80f);
        GameObject bestInner = Ui("BestValue", best.transform);
        Label("HighScoreText", bestInner.transform, "0");

        // Fuel bar: [0] background, [1][0] fill with [1][0][0] glow, [2] label.
        GameObject fuel = Ui("FuelBar", c, 0f, 860f, 1132f, 22f);
        // The fuel bar starts at 1. Its children are created in the order listed above, so a new
        // child placed before them would shift those indices.
        Slider fuelSlider = Add<Slider>(fuel);
        fuelSlider.value = 1f;
        Img("FuelBar_Background", fuel.transform);
        GameObject fillArea = Ui("FuelBar_FillArea", fuel.transform);
        Image fill = Img("FuelBar_Fill", fillArea.transform);
        Img("FuelBar_Glow", fill.transform);
        Label("FuelBar_Label", fuel.transform, "FUEL");

        // Title buttons and the in-run controls.
        Btn("PlayButton", c, 0f, -300f, "PLAY");
        Btn("ShipButton", c, -300f, -600f, "SHIP");
        Btn("OptionsButton", c, 300f, -600f, "SETTINGS");
        Btn("DailyQuestButton", c, -300f, -800f, "QUESTS");
        Btn("LeaderboardButton", c, 300f, -800f, "LEADERBOARD");
        Btn("PauseButton", c, 480f, 800f, "II");
        GameObject addCoins = Btn("GameAddCoinsButton", c, 420f, 860f, "+").gameObject;

        // A full-width image 1600 high centred at y -200, covering -1000 to 600. Its Image gives
        // touches a target.
        turnControlUI = Ui("TurnControlUI", c, 0f, -200f, Screen.width, 1600f);
        Add<Image>(turnControlUI);
        NewThrustControl thrust = Add<NewThrustControl>(turnControlUI);
        // The three markers start hidden. The thrust control gets them here, and the tutorial gets
        // them later.
        uiShipRotate = Img("UIShipRotate", c, 0f, 0f, 100f, 100f, false).gameObject;
        uiShipRotate_Null = Img("UIShipRotate_Null", c, 0f, 0f, 100f, 100f, false).gameObject;
        uiTurnAnchor = Img("UITurnAnchor", c, 0f, 0f, 100f, 100f, false).gameObject;
        Img("UITurnAnchor_Line", uiTurnAnchor.transform, 0f, 0f, 1f, 100f);
        thrust.RocketMaster = rocketMaster;
        thrust.uiShipRotate = uiShipRotate;
        thrust.uiShipRotate_Null = uiShipRotate_Null;
        thrust.uiTurnAnchor = uiTurnAnchor;
        foreach (string side in new[] { "LeftButton", "RightButton" })
        {
            // Left at x -450 and right at x 450, both 200 square near the bottom. Each gets its
            // own ThrustControl bound to the rocket.
            GameObject b = Img(side, c, side == "LeftButton" ? -450f : 450f, -900f, 200f, 200f).gameObject;
            Add<ThrustControl>(b).RocketMaster = rocketMaster;
        }
        // Same rect as TurnControlUI, with its own Image to take touches for NewOrbitControl.
        GameObject orbit = Ui("OrbitControlUI", c, 0f, -200f, Screen.width, 1600f);
        Add<Image>(orbit);
        Add<NewOrbitControl>(orbit).rocket = rocketMaster;
        ejectButton = Btn("EjectButton", c, 0f, -850f, "EJECT").gameObject;
        weaponButton = Ui("WeaponButton", c, 400f, -850f, 160f, 160f);
        Image w0 = Img("WeaponButton_Fill0", weaponButton.transform);
        Image w1 = Img("WeaponButton_Fill1", weaponButton.transform);
        // The Filled type makes fillAmount the share of the image that is drawn, the value Show
        // prints as fill.
        w0.type = Image.Type.Filled;
        w1.type = Image.Type.Filled;
        GameObject indicator = Ui("PlanetIndicator", c);
        GameObject arrowHolder = Ui("PlanetIndicator_Holder", indicator.transform);
        Img("PlanetIndicator_Arrow", arrowHolder.transform);

        // Resume countdown.
        GameObject resume = Ui("ResumeUI", c);
        Img("CountdownCircle", resume.transform, 0f, 0f, 300f, 300f).type = Image.Type.Filled;
        Label("CountdownText", resume.transform, "3");
        Label("ResumeInText", resume.transform, "RESUME IN", 0f, 250f);
        Img("ResumeHeader", c, 0f, 300f, 600f, 100f);

        // Game over: [3] is the ship stats group toggled by the debrief.
        GameObject over = Ui("GameOverUI", c, 0f, 0f, Screen.width, Screen.height);
        Img("GameOverBG", over.transform, 0f, 0f, Screen.width, Screen.height);
        GameObject summary = Ui("GameplaySummary", over.transform, 0f, 500f, 1000f, 300f);
        // The game-over count is a TextMeshProUGUI, unlike the other labels; Texts and Describe
        // handle both kinds.
        Add<TMPro.TextMeshProUGUI>(Ui("GameOverCountText", summary.transform, 0f, 60f, 300f, 100f)).text = "0";
        Label("CoinsCollectedText", summary.transform, "0", 0f, -60f);
        GameObject dialog = Ui("ContinueDialog", over.transform, 0f, 0f, 1000f, 600f);
        Img("ContinueCountdownCircle", dialog.transform, 0f, 200f, 200f, 200f).type = Image.Type.Filled;
        Label("ContinueCountdownText", dialog.transform, "5", 0f, 200f);
        Button coins = Btn("ContinuePurchaseCoins", dialog.transform, -250f, -50f);
        GameObject coinsInner = Ui("ContinuePurchaseCoins_Content", coins.transform);
        Img("ContinuePurchaseCoins_Icon", coinsInner.transform);
        Label("ContinuePurchaseCoins_Label", coinsInner.transform, "50");
        Label("ContinuePurchaseCoins_Count", coinsInner.transform, "1");
        Button videoButton = Btn("ContinuePurchaseVideo", dialog.transform, 250f, -50f);
        GameObject videoInner = Ui("ContinuePurchaseVideo_Content", videoButton.transform);
        Img("ContinuePurchaseVideo_Icon", videoInner.transform);
        Label("ContinuePurchaseVideo_Count", videoInner.transform, "1");
        GameObject stats = Ui("ShipStatUI", over.transform, 0f, -600f, 1000f, 400f);
        Btn("ShipStatSelectButton", stats.transform, 0f, 150f, "CHANGE SHIP");
        Img("ShipStatImage", stats.transform);
        Label("ShipStatName", stats.transform);
        Label("ShipStatVelocity", stats.transform);
        Label("ShipStatTurn", stats.transform);
        Label("ShipStatFuel", stats.transform);
        // Outside ContinueDialog, which the no-continue debrief hides.
        Btn("ButtonRestart", over.transform, 0f, -250f, "RESTART");
        Label("NoContinueUI", c, "", 0f, 0f);

        // In-game coin store and the no-connection dialog.
        GameObject store = Ui("GameCoinPurchaseMenu", c, 0f, 0f, 1000f, 1400f);
        Img("GameCoinPurchaseBG", store.transform, 0f, 0f, 1000f, 1400f);
        string[] letters = { "A", "B", "C", "D", "E" };
        for (int i = 0; i < letters.Length; i++)
        {
            // The five buttons A to E step down 180 from y 400, landing at 400, 220, 40, -140 and
            // -320.
            Btn("GameButtonPurchaseCoins_" + letters[i], store.transform, 0f, 400f - 180f * i, "COINS " + letters[i]);
        }
        Btn("GameCoinPurchaseCloseButton", store.transform, 420f, 650f, "X");
        // Starts hidden. Its close button reaches GameController below as closeErrorButton.
        GameObject noConnection = Ui("NoConnectionUI", c, 0f, 0f, 800f, 400f, false);
        Label("NoConnectionText", noConnection.transform, "NO CONNECTION");
        Btn("NoConnectionCloseButton", noConnection.transform, 0f, -120f, "CLOSE");
    }

    private static void WireGameController(Prefabs prefabs)
    {
        GameController g = gameController;
        // Twelve sprites, ShipInfo_0 to ShipInfo_11.
        g.shipInfoImage = new Sprite[12];
        for (int i = 0; i < 12; i++)
        {
            g.shipInfoImage[i] = Art("ShipInfo_" + i);
        }
        // A lookup in Objects throws KeyNotFoundException for a name that was never built, so
        // renaming an object in the builders means renaming it here too.
        g.ShipStatUI = Objects["ShipStatUI"];
        g.mainCanvas = mainCanvas.gameObject;
        g.shipSelectUI = shipSelectUI;
        g.planetObject = prefabs.planet;
        g.asteroidBelt = prefabs.belt;
        g.enemyBoss_0 = prefabs.crabBoss;
        g.enemyBoss_1 = prefabs.ufoBoss;
        g.mainCamera = mainCamera;
        g.musicPlayer = Objects["MusicPlayer"];
        g.shot = prefabs.playerBolt;
        g.countText = Objects["CountText"].GetComponent<Text>();
        g.coinText = coinText;
        g.highScore = Objects["HighScoreText"].GetComponent<Text>();
        g.gameOverCountText = Objects["GameOverCountText"].GetComponent<TMPro.TextMeshProUGUI>();
        g.coinsCollected = Objects["CoinsCollectedText"].GetComponent<Text>();
        g.leaderboardButton = Objects["LeaderboardButton"].GetComponent<Button>();
        g.playButton = Objects["PlayButton"].GetComponent<Button>();
        g.shipButton = Objects["ShipButton"].GetComponent<Button>();
        g.optionsButton = Objects["OptionsButton"].GetComponent<Button>();
        g.dailyQuestButton = Objects["DailyQuestButton"].GetComponent<Button>();
        g.closeDailyQuestButton = closeDailyQuestButton;
        g.ejectButton = ejectButton.GetComponent<Button>();
        g.WeaponButton = weaponButton;
        g.pauseButton = Objects["PauseButton"].GetComponent<Button>();
        g.fuelBar = Objects["FuelBar"].GetComponent<Slider>();
        g.rocketExplosion = prefabs.effect;
        g.deathBox = deathBox.gameObject;
        g.planetIndicatorUI = Objects["PlanetIndicator"];
        g.crystalPickup = prefabs.crystal;
        g.shieldPickup = prefabs.shield;
        g.coinPickup = prefabs.coin;
        g.VolcanicHazard = prefabs.hazard;
        g.loadScreen = Objects["LoadScreen"];
        g.TutorialUI = tutorialUI;
        g.noConnectionUI = Objects["NoConnectionUI"];
        g.closeErrorButton = Objects["NoConnectionCloseButton"].GetComponent<Button>();
        g.noConnectionShipSelect = noConnectionShipSelect;
        g.closeNoConnectionShipSelect = closeNoConnectionShipSelect;
        // The same tutorial panel goes to the player and, above, to GameController.
        rocketMaster.GetComponent<PlayerController>().TutorialUI = tutorialUI;
        CameraController cc = mainCamera.GetComponent<CameraController>();
        cc.scoreHeader = Objects["ScoreHeader"];
        // The camera gets ScoreHeader as both its score header and its ship purchase header.
        cc.shipPurchaseHeader = Objects["ScoreHeader"];
    }
}
