/*
 * Runs one session of an orbit-hopping rocket game from title screen to game over and restart.
 * Awake builds the ship stat table and finds the scene UI by name. Start wires every button, hides
 * the in-game UI and calls StartScreen, which places the first planet. During a run, FixedUpdate
 * spawns the next planet, boss or asteroid belt as the camera nears the newest one, drains fuel
 * and points an arrow at the nearest planet above the rocket. GameOver leads to a continue screen,
 * where coins or a rewarded video refill fuel, or to a debrief; ResetGameState then saves the high
 * score and coins, clears run state, raises RestartGame and rebuilds the start screen. Countdowns
 * run on unscaled time because the pause and game-over screens set Time.timeScale to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

using TMPro;

public class GameController : MonoBehaviour
{

  // Ship Stats
  public Sprite[] shipInfoImage;
  /// <summary>
  /// Child 0 is the button that Start wires to ShipSelect. UpdateShipStats writes the sprite into
  /// child 1, the ship name into child 2 and the speed, turn and fuel levels into children 3 to 5
  /// as "n/5". It picks the sprite from shipInfoImage, indexed 0 to 11 in the order the ships are
  /// made in Awake.
  /// </summary>
  public GameObject ShipStatUI;  // Screen asset
  // Boss
  private int bossInterval = 8;
  public GameObject mainCanvas;
  public GameObject shipSelectUI;
  public GameObject planetObject;
  public GameObject asteroidBelt;
  public GameObject enemyBoss_0;
  public GameObject enemyBoss_1;
  public GameObject enemyFighter;
  public Camera mainCamera;
  public GameObject musicPlayer;
  public GameObject shot;
  public Text countText;
  public Text coinText;
  public Text highScore;
  public TextMeshProUGUI gameOverCountText;
  public Text coinsCollected;
  public Button leaderboardButton;

  /// <summary>
  /// Each boss spawn of the matching type adds 5, and ResetGameState sets both back to 0, so the
  /// values grow only within one run.
  /// </summary>
  public static int bossScaledProjectile_0 = 0;
  public static int bossScaledProjectile_1 = 0;


  // UI Canvas Main Components
  public Button playButton;
  public Button shipButton;
  public Button optionsButton;
  public Button dailyQuestButton;
  public Button closeDailyQuestButton;
  public Button ejectButton;
  private GameObject leaderboardButtonUI;
  private GameObject optionsMenuUI;
  private GameObject playButtonUI;
  private GameObject shipButtonUI;
  private GameObject optionsButtonUI;
  private GameObject dailyQuestButtonUI;
  private GameObject ejectOrbitUI;
  public GameObject WeaponButton;
  public Button pauseButton;

  public Slider fuelBar;
  private GameObject previousPlanet;
  private GameObject newPlanet;
  /// <summary>
  /// Found by name in Awake. Its first child is the current ship model, and its position and
  /// rotation are used for explosions and shots.
  /// </summary>
  public static GameObject playerRocketMaster;
  /// <summary>
  /// The ship model under playerRocketMaster, replaced by ReplaceShip. Its child 1 holds the
  /// exhaust particle systems and its child 2 is the shield visual shown for the 3 s of
  /// invulnerability after a continue.
  /// </summary>
  private GameObject rocket;
  public GameObject rocketExplosion;
  public GameObject deathBox;

  public GameObject planetIndicatorUI;

  public GameObject crystalPickup;
  public GameObject shieldPickup;
  public GameObject coinPickup;
  public GameObject VolcanicHazard;
  public GameObject loadScreen;
  public GameObject TutorialUI;
  public GameObject noConnectionUI;
  public Button closeErrorButton;
  public GameObject noConnectionShipSelect;
  public Button closeNoConnectionShipSelect;

  // SCORE UI
  private GameObject scoreHeaderUI;
  private GameObject coinDisplayUI;
  private GameObject bestUI;
  private GameObject titleQuadUI;

  // COIN PURCHASE MENU
  private GameObject gameCoinPurchaseMenu;
  private GameObject gameAddCoinsButton;
  private Button addCoinsButton;
  /// <summary>
  /// fromCoins and toCoins bound the count-up that Update plays on coinText after a purchase.
  /// streamStartTime is unscaled time, so the count-up also runs on the frozen game-over screen.
  /// </summary>
  private int fromCoins;
  private int toCoins;
  private bool coinStream = false;
  private float streamStartTime = 0;
  private GameObject gameCoinPurchaseClose;

  // Orbit Control UIs
  private GameObject turnControlUI;
  private GameObject orbitControlUI;

  // CONTINUE
  private GameObject continueDialog;
  private GameObject noContinueUI;
  /// <summary>
  /// Set true by the first EnterPlanet of a run, not by StartGame, so fuel drain and the offscreen
  /// arrow start only once the rocket has reached its first orbit. ResetGameState sets it false.
  /// </summary>
  public static bool gameStarted = false;
  /// <summary>
  /// Read by GameOver, which ends the run on a death-box kill even during invulnerability, and by
  /// both continue paths. Both continue paths and ResetGameState clear it.
  /// </summary>
  public static bool killedByDeathbox = false;
  /// <summary>
  /// Set when no rewarded video is ready. Closing the no-connection panel then restarts the
  /// continue countdown.
  /// </summary>
  private bool unableToContinueWithVideo = false;
  private Button restartButton;
  private Button buttonContinuePurchaseCoins;
  private Button buttonContinuePurchaseVideo;

  // IN-APP Purchase Buttons
  private Button gameButtonPurchase_A;
  private Button gameButtonPurchase_B;
  private Button gameButtonPurchase_C;
  private Button gameButtonPurchase_D;
  private Button gameButtonPurchase_E;
  
  // Boss Variables
  private float bossSpawnTime = 0f;
  private float bossXMovementTime = 0f;

  // Fuel Variables
  private float currentFuelValue = 1f;
  /// <summary>
  /// noFuel is set when fuel reaches 0 and starts the flashing and CountdownToDeath. lowFuel is set
  /// below 0.2. testFuelTime and testLowFuel make the death countdown and the warning header swap
  /// happen once each until AddFuel or a continue clears them.
  /// </summary>
  private bool noFuel;
  private bool lowFuel;
  private bool testFuelTime;
  private bool testLowFuel;
  /// <summary>
  /// Multiplies the fuel drain in FixedUpdate. SpawnPlanet sets it to 0.4 when a boss appears and
  /// BossKilled sets it back to 1.
  /// </summary>
  private float bossFuelConsumption = 1f;
  /// <summary>
  /// Period, in seconds, of the red flash on the rocket and the fuel label. CountdownToDeath
  /// shortens it to 0.5 for the last second.
  /// </summary>
  private float pingPongTime = 1f;
  /// <summary>
  /// Start sets it to a 0.6 grey. It is the base colour for the low-fuel flash, and AddFuel and
  /// ResetGameState restore it.
  /// </summary>
  private Color rocketColor = Color.white;

  /// <summary>
  /// fireRate is the weapon cooldown in seconds. While animateWeaponActive is set, FixedUpdate
  /// refills the two halves of WeaponButton over that cooldown.
  /// </summary>
  private bool animateWeaponActive = false;
  private float nextFire;
  private float fireRate = 0.5f;


  /// <summary>
  /// indicatorLoc is the target planet in viewport coordinates. onScreenIndicatorLoc is the same
  /// point pulled onto the screen edge for the arrow.
  /// </summary>
  private Vector3 indicatorLoc;
  private Vector2 onScreenIndicatorLoc;
  /// <summary>
  /// Index in planetList of the nearest planet above the rocket, recomputed by OffscreenIndicator
  /// each fixed step.
  /// </summary>
  private int planetTarget = 0;
  public int planetCount;
  /// <summary>
  /// A one-shot latch, so that each newest object triggers at most one spawn. FixedUpdate clears it
  /// when it spawns. Planet and belt spawns and BossKilled set it again. A boss spawn leaves it
  /// false, so no new object appears until BossKilled runs.
  /// </summary>
  private bool planetSpawnOK = true;
  private int orbitCount;
  /// <summary>
  /// Set from the TutorialSkip preference in UpdateStoredValues. While set, StartScreen places no
  /// crystals and SpawnPlanet forces the first spawns to be planets.
  /// </summary>
  private bool tutorialEnabled;
  /// <summary>
  /// Freezes both countdowns in Update while true. OnApplicationFocus sets it. ShipSelect also sets
  /// it during the continue countdown, and ReplaceShip clears it, so the countdown waits while a
  /// ship is chosen.
  /// </summary>
  private bool lostFocus;
  /// <summary>
  /// Coins picked up in the current run, shown in coinsCollected on the debrief. StartGame and
  /// ResetGameState set it to 0.
  /// </summary>
  public static int coinGameTotal = 0;

  /// <summary>
  /// This class's own orbit flag, set by EnterPlanet and cleared by ExitPlanet. It is separate from
  /// PlayerController.inOrbit, which ClosePauseMenu and ResumeFromContinue read.
  /// </summary>
  private bool inOrbit = false;
  /// <summary>
  /// The three pickup rings around a planet. SpawnCrystal puts crystals on one ring and coins on a
  /// different one.
  /// </summary>
  private float[] orbitRadii =
    new float[]
    {
      1.43f,
      1.73f,
      2.03f
    };
  /// <summary>
  /// Added to each pickup roll in SpawnCrystal and grown after poor rolls, so a run of empty
  /// planets raises the chance of the next. It keeps its value across calls and runs.
  /// </summary>
  private float randIncrementor;

  private GameObject headerFuel;
  private GameObject headerWarning;

  // Pause Closures
  private bool closePause;
  /// <summary>
  /// closePauseElapsed is the clock for the 3-second resume countdown, used both after a pause and
  /// after a paid continue. The six countDownTick flags are shared by that countdown and the
  /// 5-second continue countdown, which is why every entry into either countdown clears them.
  /// </summary>
  private float closePauseElapsed;
  private bool countDownTick_01;
  private bool countDownTick_02;
  private bool countDownTick_03;
  private bool countDownTick_04;
  private bool countDownTick_05;
  private bool countDownTick_06;

  // Resume UI
  private GameObject ResumeUI;
  private Image countdownCircle;
  private Text countdownText;


  public Text debugText1;
  public Text debugText2;
  public Text debugText3;
  private GameObject gameOverUI;
  private GameObject resumeHeader;
  private GameObject gameplaySummary;
  public static bool pauseOn;
  /// <summary>
  /// Passed to Advertisement.Initialize in ContinueWithVideo.
  /// </summary>
  private string gameId = "UNITY_ADS_GAME_ID";


  /// <summary>
  /// continueGame runs the 5-second countdown on the game-over screen, and the run ends when it
  /// expires. continueGameResume runs the 3-second countdown after a paid continue, then
  /// ResumeFromContinue unfreezes play.
  /// </summary>
  private Image continueCountdownCircle;
  private float continueGameElapsed;
  private Text continueCountdownText;
  private bool continueGame = false;
  private bool continueGameResume = false;
  /// <summary>
  /// One coin continue and one video continue per run, restored to 1 by ResetGameState. When both
  /// are 0, GameOver goes straight to the no-continue debrief.
  /// </summary>
  private int coinContinueCount = 1;
  private int videoContinueCount = 1;
  /// <summary>
  /// Set in Awake.
  /// </summary>
  public static GameController GC_Instance { get; set; }

  /// <summary>
  /// Refills the bag of eight planet names only when it is empty. PickPlanet draws from it without
  /// replacement.
  /// </summary>
  private void PopulatePlanets(){
    if(planetValues.Count == 0){
      planetValues.Add("planet_Generic00");
      planetValues.Add("planet_Generic01");
      planetValues.Add("planet_Generic02");
      planetValues.Add("planet_Generic03");
      
      planetValues.Add("Planet_Temperate");
      planetValues.Add("Planet_Moon");
      planetValues.Add("Planet_Broken");
      planetValues.Add("Planet_Ice");
    }
  }
  private List<string>planetValues = new List<string>();

  /// <summary>
  /// Refills the bag of three hazard names when it is empty. PickHazard draws from it without
  /// replacement.
  /// </summary>
  private void PopulateHazards(){
    if(hazardValues.Count == 0){
      hazardValues.Add("Planet_BlackHole");
      hazardValues.Add("Planet_Volcanic");
      hazardValues.Add("SpaceStationMaster");
    }
  }
  private List<string>hazardValues = new List<string>();

  /// <summary>
  /// Random.Range with int arguments excludes the upper bound, so randomHazard becomes 4, 5, 6 or
  /// 7.
  /// </summary>
  public void PickRandomHazard(){
    
    randomHazard = Random.Range(4, 8);
  }


  public int randomHazard = 6;

  /// <summary>
  /// Planets, bosses and belts spawned in this run, in spawn order. Entries destroyed elsewhere
  /// compare equal to null and are pruned by ExitPlanet and OffscreenIndicator.
  /// </summary>
  public List < GameObject > planetList = new List < GameObject > ();

  /// <summary>
  /// Keyed by the prefab name that ReplaceShip passes to Resources.Load, which is also the value
  /// saved as CurrentShip and the prefix of each saved level key.
  /// </summary>
  private Dictionary < string, SpaceShip > statDictionary = new Dictionary < string, SpaceShip > ();

  /// <summary>
  /// Raised at the end of ResetGameState. With no subscriber, ResetGameState skips its whole body.
  /// </summary>
  public static event GameRestart RestartGame;

  private void Awake()
  {
    // Set here in Awake, so other scripts can reach this instance through GC_Instance.
    GC_Instance = this;

    // The first argument is the display name. UpdateShipStats matches that name to choose a
    // sprite, so a renamed ship needs the matching test there too.
    SpaceShip tempStats_00 = new SpaceShip("Space Rocket", 1, 1.9f,95f, 1, 25f, 5f, 1,45f);
    SpaceShip tempStats_01 = new SpaceShip("Tiger Fighter", 1, 2f,100f, 1, 30f, 6f, 1,40f);
    SpaceShip tempStats_02 = new SpaceShip("Molten Cruiser", 1, 2.2f, 110f, 1, 25f, 5f, 1,30f);
    SpaceShip tempStats_03 = new SpaceShip("Helix", 1, 1.5f, 75f, 1, 45f, 9f, 1,60f);
    SpaceShip tempStats_04 = new SpaceShip("Probe", 1, 1.8f, 90f, 1, 40f, 8f, 1, 50f);
    SpaceShip tempStats_05 = new SpaceShip("Shuttle", 1, 2.2f, 110f, 1, 35f, 7f, 1, 40f);
    SpaceShip tempStats_06 = new SpaceShip("Manta", 1, 1.6f, 80f, 1, 50f, 10f, 1, 50f);
    SpaceShip tempStats_07 = new SpaceShip("Cruiser", 1, 2.4f, 120f, 1, 25f, 5f, 1, 35f);
    SpaceShip tempStats_08 = new SpaceShip("Twin Galaxy", 1, 2.1f, 105f, 1, 35f, 7f, 1, 40f);
    SpaceShip tempStats_09 = new SpaceShip("Bandolier", 1, 1.9f, 95f, 1, 40f, 8f, 1, 55f);
    SpaceShip tempStats_10 = new SpaceShip("Spaceman", 1, 2.3f, 115f, 1, 45f, 9f, 1, 45f);
    SpaceShip tempStats_11 = new SpaceShip("Mako", 1, 2.2f, 110f, 1, 45f, 9f, 1, 50f);

    // Dictionary.Add throws on a duplicate key, so each prefab name may appear only once.
    statDictionary.Add("rocket", tempStats_00);
    statDictionary.Add("N_Fighter", tempStats_01);
    statDictionary.Add("MoltenCruiser", tempStats_02);
    statDictionary.Add("FighterJet", tempStats_03);
    statDictionary.Add("Ship_Montana_03", tempStats_04);
    statDictionary.Add("Ship_Montana_02", tempStats_05);
    statDictionary.Add("Ship_Montana_00", tempStats_06);
    statDictionary.Add("Ship_Montana_01", tempStats_07);
    statDictionary.Add("Ship_Montana_04", tempStats_08);
    statDictionary.Add("Ship_Bandolier", tempStats_09);
    statDictionary.Add("ShipSpiff", tempStats_10);
    statDictionary.Add("Ship_Fighter_B", tempStats_11);

    // GameObject.Find returns only active objects, so everything looked up here must be active
    // when Awake runs. Start deactivates most of it afterwards. A missing object makes the
    // GetComponent calls below throw.
    playerRocketMaster = GameObject.Find("RocketMaster");
    optionsMenuUI = GameObject.Find("OptionsMenu");

    titleQuadUI = GameObject.Find("TitleQuad");
    scoreHeaderUI = GameObject.Find("ScoreHeader");
    coinDisplayUI = GameObject.Find("CoinDisplay");
    bestUI = GameObject.Find("Best");
    ResumeUI = GameObject.Find("ResumeUI");
	countdownCircle = GameObject.Find("CountdownCircle").GetComponent<Image>();
    countdownText = GameObject.Find("CountdownText").GetComponent<Text>();
    gameOverUI = GameObject.Find("GameOverUI");
    continueCountdownCircle = GameObject.Find("ContinueCountdownCircle").GetComponent<Image>();
    continueCountdownText = GameObject.Find("ContinueCountdownText").GetComponent<Text>();
    turnControlUI = GameObject.Find("TurnControlUI");
    orbitControlUI = GameObject.Find("OrbitControlUI");
    continueDialog = GameObject.Find("ContinueDialog");
    noContinueUI = GameObject.Find("NoContinueUI");
    resumeHeader = GameObject.Find("ResumeHeader");
    gameplaySummary = GameObject.Find("GameplaySummary");


    // NO CONNECTION UI
    closeErrorButton.onClick.AddListener(CloseNoConnectionAvailableUI);
    // The second panel is the no-connection message shown from ship select. Its close handler only
    // hides it.
    closeNoConnectionShipSelect.onClick.AddListener(CloseNoConnectionAvailableShipSelect);

  }

  /// <summary>
  /// Forces the starter ship unlocked. It then loads each ship's three upgrade levels, the coin
  /// balance, the high score, the current ship and the tutorial flag, writing defaults back where a
  /// stored value is empty. It ends by rebuilding the rocket from the saved ship.
  /// </summary>
  public void UpdateStoredValues()
  {
    DataManagementScript.DMS_Instance.SetKeychainValue("rocketLocked", "unlocked");
    CloudOnce.CloudVariables.rocketLocked = "unlocked";

    // A stored level is clamped to 1–5, so a saved 7 loads as 5 and a 0 as 1. An empty value
    // becomes 1 and is written to both the keychain and the cloud variable.
    foreach(string key in statDictionary.Keys){
      string velTemp = DataManagementScript.DMS_Instance.GetCloudOnceShipVariableStat(key, "VelLevel").ToString();
      string turnTemp = DataManagementScript.DMS_Instance.GetCloudOnceShipVariableStat(key, "TurnLevel").ToString();
      string fuelTemp = DataManagementScript.DMS_Instance.GetCloudOnceShipVariableStat(key, "FuelLevel").ToString();

      if (velTemp != string.Empty)
      {
        statDictionary[key].velLevel = Mathf.Clamp(int.Parse(velTemp), 1, 5);
      }
      else
      {
        statDictionary[key].velLevel = 1;
        DataManagementScript.DMS_Instance.SetKeychainValue(key + "_VelLevel", statDictionary[key].velLevel.ToString());
        DataManagementScript.DMS_Instance.SetCloudOnceShipVariable(key, "VelLevel", "1");
      }
      if (turnTemp != string.Empty)
      {
        statDictionary[key].turnLevel = Mathf.Clamp(int.Parse(turnTemp), 1, 5);
      }
      else
      {
        statDictionary[key].turnLevel = 1;
        DataManagementScript.DMS_Instance.SetKeychainValue(key + "_TurnLevel", statDictionary[key].turnLevel.ToString());
        DataManagementScript.DMS_Instance.SetCloudOnceShipVariable(key, "TurnLevel", "1");
      }
      if (fuelTemp != string.Empty)
      {
        statDictionary[key].fuelLevel = Mathf.Clamp(int.Parse(fuelTemp), 1, 5);
      }
      else
      {
        statDictionary[key].fuelLevel = 1;
        DataManagementScript.DMS_Instance.SetKeychainValue(key + "_FuelLevel", statDictionary[key].fuelLevel.ToString());
        DataManagementScript.DMS_Instance.SetCloudOnceShipVariable(key, "FuelLevel", "1");
      }
    }

    // A non-empty balance is parsed into metaCoins. An empty one is treated as 0 and saved back.
    string coinTemp = CloudOnce.CloudVariables.CoinValue.ToString();
    if (coinTemp != string.Empty)
    {
      coinText.text = coinTemp;
      MetaPlayerVaribles.metaCoins = int.Parse(coinTemp);
    }
    else
    {
      coinText.text = "0";
      MetaPlayerVaribles.metaCoins = 0;
      DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
      CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
    }
    string highScoreTemp = CloudOnce.CloudVariables.HighScore.ToString();
    if (highScoreTemp != string.Empty)
    {
      // The stored value goes through long.Parse and back to text before display.
      highScore.text = long.Parse(highScoreTemp).ToString();
    }
    else
    {
      DataManagementScript.DMS_Instance.SetKeychainValue("HighScore", "0");
      CloudOnce.CloudVariables.HighScore = 0;
      highScore.text = "0";
    }

    // The current ship falls back to "rocket" when the preference is missing or empty, and the
    // fallback is saved.
    if (PlayerPrefs.HasKey("CurrentShip"))
    {
      if (PlayerPrefs.GetString("CurrentShip") != string.Empty)
      {
        MetaPlayerVaribles.currentShip = PlayerPrefs.GetString("CurrentShip");
      }
      else
      {
        MetaPlayerVaribles.currentShip = "rocket";
        PlayerPrefs.SetString("CurrentShip", MetaPlayerVaribles.currentShip);
      }
    }
    else
    {
      MetaPlayerVaribles.currentShip = "rocket";
      PlayerPrefs.SetString("CurrentShip", MetaPlayerVaribles.currentShip);
    }

    // TutorialSkip of 1 turns the tutorial off. A missing key is written as 0, which StartGame
    // reads to show the tutorial.
    if (PlayerPrefs.HasKey("TutorialSkip"))
    {
      if (PlayerPrefs.GetInt("TutorialSkip") == 1)
      {
        tutorialEnabled = false;
      }
      else{
        tutorialEnabled = true;
      }
    }
    else
    {
      PlayerPrefs.SetInt("TutorialSkip", 0);
      tutorialEnabled = true;
    }

    // Replace Ship
    ReplaceShip(MetaPlayerVaribles.currentShip);
  }

  /// <summary>
  /// Copies the chosen ship into the static GlobalShipStats, which the fuel drain in FixedUpdate
  /// and the stat panel read. Upgrade levels come from the cloud variables and base values from
  /// statDictionary. An unknown name makes the dictionary indexer throw KeyNotFoundException.
  /// </summary>
  public void SwapShipStats(string spaceship)
  {
    GlobalShipStats.shipName = statDictionary[spaceship].name;
    GlobalShipStats.shipVelLevel = DataManagementScript.DMS_Instance.GetCloudOnceShipVariableStat(spaceship, "VelLevel");
    GlobalShipStats.shipTurnLevel = DataManagementScript.DMS_Instance.GetCloudOnceShipVariableStat(spaceship, "TurnLevel");
    GlobalShipStats.shipFuelLevel = DataManagementScript.DMS_Instance.GetCloudOnceShipVariableStat(spaceship, "FuelLevel");
    GlobalShipStats.shipVelocityOutOfOrbit = statDictionary[spaceship].velocityOOO;
    GlobalShipStats.shipVelocityInOrbit = statDictionary[spaceship].velocityIO;
    GlobalShipStats.shipTurnSpeedOutOfOrbit = statDictionary[spaceship].turnOOO;
    GlobalShipStats.shipTurnSpeedInOrbit = statDictionary[spaceship].turnIO;
    GlobalShipStats.shipFuelConsumption = statDictionary[spaceship].fuelConsumption;
  }

  /// <summary>
  /// Runs after every Awake. It sizes the header to the screen, wires all buttons, hides the
  /// in-game panels and ends by building the start screen.
  /// </summary>
  private void Start(){
    // load planet backdrop selection
    PickRandomHazard();
    

    RectTransform rt = fuelBar.GetComponent<RectTransform>();
    // Screen pixels divided by the canvas scale give the width in canvas units. The bar is 20
    // units narrower, 10 on each side. Example: 1080 px at scale 2 is 540 units, so the bar is 520
    // wide and 22 high.
    rt.sizeDelta = new Vector2((Screen.width / mainCanvas.transform.localScale.x) - 20, 22);

    RectTransform leftRT = GameObject.Find("ScoreHeader_Left").GetComponent<RectTransform>();
    RectTransform rightRT = GameObject.Find("ScoreHeader_Right").GetComponent<RectTransform>();
    // Each header half takes half of the canvas width minus a 128-unit middle gap. Example: 540
    // units gives (540 − 128) / 2 = 206 per side.
    leftRT.sizeDelta = new Vector2(((Screen.width / mainCanvas.transform.localScale.x) - 128)/2, 160);
    rightRT.sizeDelta = new Vector2(((Screen.width / mainCanvas.transform.localScale.x) - 128)/2, 160);

    headerFuel = GameObject.Find("ScoreHeader_FuelBG");
    headerWarning = GameObject.Find("ScoreHeader_Warning");
    // The warning image starts fully transparent. The low-fuel branch in FixedUpdate makes it
    // opaque.
    headerWarning.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);


    countText.text = "0";
    gameOverCountText.text = "0";

    // EnterPlanet runs when PlayerController reports a new focus object tagged Planet.
    // TargetToPlanet filters out every other target.
    PlayerController.ChangeFocus += TargetToPlanet;
    optionsMenuUI.SetActive(false);
    pauseButton.gameObject.SetActive(false);
    WeaponButton.SetActive(false);

    // The ship model is the first child of the rocket master. ReplaceShip later swaps it.
    rocket = playerRocketMaster.transform.GetChild(0).gameObject;
    rocketColor.r = 0.6f;
    rocketColor.g = 0.6f;
    rocketColor.b = 0.6f;

    // Setting up All of the buttons in the scene
    Button play_btn = playButton.GetComponent < Button > ();
    // Start runs once per component, so each button gets exactly one listener here.
    play_btn.onClick.AddListener(StartGame);
    playButtonUI = playButton.gameObject;

    Button pause_btn = pauseButton.GetComponent<Button>();
    pause_btn.onClick.AddListener(PauseMenu);

    Button ship_btn = shipButton.GetComponent<Button>();
    ship_btn.onClick.AddListener(ShipSelect);
    shipButtonUI = shipButton.gameObject;

    Button opts_btn = optionsButton.GetComponent < Button > ();
    opts_btn.onClick.AddListener(OptionsMenu);
    optionsButtonUI = optionsButton.gameObject;

    Button quest_btn = dailyQuestButton.GetComponent<Button>();
    quest_btn.onClick.AddListener(QuestMenu);
    dailyQuestButtonUI = dailyQuestButton.gameObject;

    closeDailyQuestButton.onClick.AddListener(CloseQuestMenu);

    Button eject_btn = ejectButton.GetComponent<Button>();
    eject_btn.onClick.AddListener(LeaveOrbit);
    ejectOrbitUI = ejectButton.gameObject;


    Button leaderboard_btn = leaderboardButton.GetComponent<Button>();
    leaderboard_btn.onClick.AddListener(ShowLeaderboard);
    leaderboardButtonUI = leaderboardButton.gameObject;

    // Make ShipSelect The Button To Change Ships From Post Game
    Button selectShip_button = ShipStatUI.transform.GetChild(0).GetComponent < Button > ();
    // Lets the debrief panel open ship select mid-game-over. ShipSelect then freezes the continue
    // countdown.
    selectShip_button.onClick.AddListener(ShipSelect);


    // These game-over buttons are found by name, so they must be active when Start runs.
    buttonContinuePurchaseCoins = GameObject.Find("ContinuePurchaseCoins").GetComponent<Button>();
    buttonContinuePurchaseCoins.onClick.AddListener(ContinueWithCoins);

    buttonContinuePurchaseVideo = GameObject.Find("ContinuePurchaseVideo").GetComponent<Button>();
    buttonContinuePurchaseVideo.onClick.AddListener(ContinueWithVideo);

    restartButton = GameObject.Find("ButtonRestart").GetComponent<Button>();
    restartButton.onClick.AddListener(RestartButtonClicked);

    // Find button for adding Coins to your account and open the menu
    gameAddCoinsButton = GameObject.Find("GameAddCoinsButton");
    // The purchase menu is found before it is deactivated below, because GameObject.Find cannot
    // see inactive objects.
    Button gamePurchase_btn = gameAddCoinsButton.GetComponent<Button>();
    gamePurchase_btn.onClick.AddListener(CoinPurchaseOpen);

    // Find button for closing the Coin Purchase UI
    gameCoinPurchaseClose = GameObject.Find("GameCoinPurchaseCloseButton");
    Button gameCoinClose_btn = gameCoinPurchaseClose.GetComponent<Button>();
    gameCoinClose_btn.onClick.AddListener(CoinPurchaseClose);

    // Coin Purchase Buttons
    gameButtonPurchase_A = GameObject.Find("GameButtonPurchaseCoins_A").GetComponent<Button>();
    gameButtonPurchase_A.onClick.AddListener(CoinPurchase_A);

    gameButtonPurchase_B = GameObject.Find("GameButtonPurchaseCoins_B").GetComponent<Button>();
    gameButtonPurchase_B.onClick.AddListener(CoinPurchase_B);

    gameButtonPurchase_C = GameObject.Find("GameButtonPurchaseCoins_C").GetComponent<Button>();
    gameButtonPurchase_C.onClick.AddListener(CoinPurchase_C);

    gameButtonPurchase_D = GameObject.Find("GameButtonPurchaseCoins_D").GetComponent<Button>();
    gameButtonPurchase_D.onClick.AddListener(CoinPurchase_D);

    gameButtonPurchase_E = GameObject.Find("GameButtonPurchaseCoins_E").GetComponent<Button>();
    gameButtonPurchase_E.onClick.AddListener(CoinPurchase_E);


    // Disable the Coin Purchase UI at Start
    gameCoinPurchaseMenu = GameObject.Find("GameCoinPurchaseMenu");
    // Hidden until CoinPurchaseOpen.
    gameCoinPurchaseMenu.SetActive(false);

    // The load screen is shown, and every in-run panel is hidden until play reaches it.
    loadScreen.SetActive(true);
    resumeHeader.SetActive(false);
    noContinueUI.SetActive(false);
    gameOverUI.SetActive(false);
    ejectOrbitUI.SetActive(false);
    turnControlUI.SetActive(false);
    orbitControlUI.SetActive(false);
    planetIndicatorUI.SetActive(false);
    ResumeUI.SetActive(false);
    highScore.transform.parent.parent.gameObject.SetActive(true);
    fuelBar.gameObject.SetActive(false);
    StartScreen();
  }

  /// <summary>
  /// Reports only when the local user is signed in. The result is logged and not retried.
  /// </summary>
  private void ReportScore(long score, string leaderboardID)
  {
    if (Social.localUser.authenticated)
    {
      Social.ReportScore(score, leaderboardID, (bool success) =>
      {
        if (success)
        {
          Debug.Log("Update Score Success");
        }
        else
        {
          Debug.Log("Update Score Fail");
        }
      });
    }
  }
  /// <summary>
  /// The cast requires PlayGamesPlatform to be the active social platform. Any other platform
  /// throws InvalidCastException.
  /// </summary>
  private void ShowLeaderboard()
  {
    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID");
  }

  /// <summary>
  /// Loads scores asynchronously. The callback writes the first entry's rank and formatted value to
  /// debugText1, or "LOADING" when the list is empty.
  /// </summary>
  private void PopulateLeaderboardText()
  {
    Social.LoadScores("LEADERBOARD_ID", scores =>
    {
      if (scores.Length > 0)
      {
        string leaderboardRank = scores[0].rank.ToString();
        string leaderboardScore = scores[0].formattedValue.ToString();
        debugText1.text = "Leaderboard: (" + leaderboardRank + ") " + leaderboardScore + " Orbits";
      }
      else
      {
        debugText1.text = "LOADING";
      }
    });
  }

  /// <summary>
  /// Remembers that fuel fell below 0.2 this run. AddFuel fires the RagsToRiches quest when such a
  /// run is refilled to full.
  /// </summary>
  private bool playerGotLowFuel = false;
  /// <summary>
  /// Set by both continue paths. Update clears it 3 s later and hides the shield child of the
  /// rocket.
  /// </summary>
  private bool playerInvulnerable = false;
  private float playerInvulnStartTime;

  // Update is called once per frame
  private void Update()
  {
    // closePauseElapsed runs from 0 to 3 on unscaled time, because timeScale is 0 while paused. The
    // ring shows "3", "2", "1" and fills in alternating directions. Each countDownTick flag makes
    // its click play only once per second.
    if (closePause || continueGameResume)
    {
      if (!lostFocus)
      {
        // A frame longer than 0.2 s is not counted, so a hitch or a return from the background
        // cannot skip the countdown ahead.
        if (Time.unscaledDeltaTime < 0.2f)
        {
          closePauseElapsed += Time.unscaledDeltaTime;
        }
      }
      if (closePauseElapsed < 1f)
      {
        if (!countDownTick_01)
        {
          countDownTick_01 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        countdownCircle.fillClockwise = false;
        // Example: 0.25 s into the first second the ring is 0.75 full counter-clockwise. In the
        // next second it fills clockwise from 0, so the ring alternates direction each second.
        countdownCircle.fillAmount = 1f - closePauseElapsed;
        countdownText.text = "3";
      }
      if (closePauseElapsed >= 1f && closePauseElapsed < 2f)
      {
        if (!countDownTick_02)
        {
          countDownTick_02 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        countdownCircle.fillClockwise = true;
        countdownCircle.fillAmount = closePauseElapsed - 1f;
        countdownText.text = "2";
      }
      if (closePauseElapsed >= 2f && closePauseElapsed < 3f)
      {
        if (!countDownTick_03)
        {
          countDownTick_03 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        countdownCircle.fillClockwise = false;
        countdownCircle.fillAmount = 3f - closePauseElapsed;
        countdownText.text = "1";
      }
      if (closePauseElapsed > 3f)
      {
        if (!countDownTick_04)
        {
          countDownTick_04 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        // The countdown only resumes play: ClosePauseMenu after a pause, or ResumeFromContinue
        // after a paid continue. Both restore Time.timeScale to 1.
        if (closePause)
        {
          closePause = false;
          ClosePauseMenu();
        }
        if(continueGameResume){
          continueGameResume = false;
          ResumeFromContinue();
          
        }
        // Only the four flags this countdown uses are cleared, so either countdown can start fresh
        // next time.
        countDownTick_01 = false;
        countDownTick_02 = false;
        countDownTick_03 = false;
        countDownTick_04 = false;
      }
    }


    // The 5-second continue offer. It shows 5 down to 1 with the same alternating ring and calls
    // CloseGameOverUI once more than 5 s have run. CoinPurchaseOpen, ContinueWithCoins,
    // ContinueWithVideo and RestartButtonClicked stop it by clearing continueGame.
    if (continueGame)
    {
      if (!lostFocus)
      {
        if (Time.unscaledDeltaTime < 0.2f)
        {
          continueGameElapsed += Time.unscaledDeltaTime;
        }
      }

      if (continueGameElapsed < 1f)
      {
        if (!countDownTick_01)
        {
          countDownTick_01 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        continueCountdownCircle.fillClockwise = false;
        continueCountdownCircle.fillAmount = 1f - continueGameElapsed;
        continueCountdownText.text = "5";
      }
      if (continueGameElapsed >= 1f && continueGameElapsed < 2f)
      {
        if (!countDownTick_02)
        {
          countDownTick_02 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        continueCountdownCircle.fillClockwise = true;
        continueCountdownCircle.fillAmount = continueGameElapsed - 1f;
        continueCountdownText.text = "4";
      }
      if (continueGameElapsed >= 2f && continueGameElapsed < 3f)
      {
        if (!countDownTick_03)
        {
          countDownTick_03 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        continueCountdownCircle.fillClockwise = false;
        continueCountdownCircle.fillAmount = 3f - continueGameElapsed;
        continueCountdownText.text = "3";
      }
      if (continueGameElapsed >= 3f && continueGameElapsed < 4f)
      {
        if (!countDownTick_04)
        {
          countDownTick_04 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        continueCountdownCircle.fillClockwise = true;
        continueCountdownCircle.fillAmount = continueGameElapsed - 3f;
        continueCountdownText.text = "2";
      }
      if (continueGameElapsed >= 4f && continueGameElapsed < 5f)
      {
        if (!countDownTick_05)
        {
          countDownTick_05 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        continueCountdownCircle.fillClockwise = false;
        continueCountdownCircle.fillAmount = 5f - continueGameElapsed;
        continueCountdownText.text = "1";
      }

      // All six tick flags are cleared because ReplaceShip and CoinPurchaseClose restart this
      // countdown from 0.
      if (continueGameElapsed > 5f)
      {
        if (!countDownTick_06)
        {
          countDownTick_06 = true;
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
        }
        continueGame = false;
        CloseGameOverUI();
        countDownTick_01 = false;
        countDownTick_02 = false;
        countDownTick_03 = false;
        countDownTick_04 = false;
        countDownTick_05 = false;
        countDownTick_06 = false;
      }
    }


    if (coinStream)
    {
      // The count-up takes 1.5 s. Mathf.Lerp clamps t to 1. Example: from 40 to 190, after 0.75 s
      // t is 0.5 and the label shows 115.
      float elapsedTime = Time.unscaledTime - streamStartTime;
      float t = elapsedTime / 1.5f; // Adjust the time for desired animation speed

      int interpolatedValue = Mathf.RoundToInt(Mathf.Lerp(fromCoins, toCoins, t));
      coinText.text = interpolatedValue.ToString();

      // At the end the label is set to the exact balance and the purchase menu closes, which in a
      // run restarts the continue countdown.
      if (t >= 1f)
      {
        coinStream = false;
        coinText.text = MetaPlayerVaribles.metaCoins.ToString();
        CoinPurchaseClose();
      }
    }

    // PLAYER INVULNERABILITY
    if (playerInvulnerable)
    {
      // Measured on scaled Time.time, which does not advance while timeScale is 0. The 3 s
      // therefore start only when play resumes after the resume countdown.
      float cleanTime = Time.time - playerInvulnStartTime;
      if (cleanTime >= 3f)
      {
        playerInvulnerable = false;
        rocket.transform.GetChild(2).gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Feeds lostFocus, which freezes both countdowns while the app is in the background.
  /// </summary>
  private void OnApplicationFocus(bool hasFocus)
  {
    if (!hasFocus)
    {
      lostFocus = true;
    }
    else
    {
      lostFocus = false;
    }
  }

  /// <summary>
  /// Per fixed step: approach animation for a boss, spawning of the next object, fuel flashing and
  /// drain, the offscreen arrow and the weapon cooldown fill. None of it runs while timeScale is 0.
  /// </summary>
  private void FixedUpdate()
  {

    // While a boss is the newest object and the rocket is not in orbit, bossSpawnTime rises by
    // 0.005 per fixed step, about 200 steps to reach 1. SmoothStep eases the boss from 20 units to
    // 3.75 units above the rocket.
    if ((newPlanet != null) && !inOrbit)
    {
      // Bosses are recognised by their instance names, which are the prefab names plus "(Clone)",
      // so renaming either boss prefab stops this animation.
      if (newPlanet.gameObject.name == "Ship_Boss(Clone)" || newPlanet.gameObject.name == "Ship_Boss_UFO_Parent(Clone)")
      {
        if (bossSpawnTime <= 1f)
        {
          bossSpawnTime += 0.005f;
        }
        if (rocket.transform.position.x > newPlanet.transform.position.x - 1.5f || rocket.transform.position.x < newPlanet.transform.position.x + 1.5f)
        {
          newPlanet.transform.position = new Vector3(newPlanet.transform.position.x, Mathf.Lerp(rocket.transform.position.y + 20, rocket.transform.position.y + 3.75f, Mathf.SmoothStep(0f, 1f, bossSpawnTime)), 0f);
        }
        // Outside a 1.5-unit band around the boss, the boss also drifts toward the rocket's x by
        // Time.deltaTime × 0.25 of one unit per step.
        if (rocket.transform.position.x < newPlanet.transform.position.x - 1.5f)
        {
          newPlanet.transform.position = new Vector3(Mathf.Lerp(newPlanet.transform.position.x, newPlanet.transform.position.x - 1f, Time.deltaTime * 0.25f), Mathf.Lerp(rocket.transform.position.y + 20, rocket.transform.position.y + 3.75f, Mathf.SmoothStep(0f, 1f, bossSpawnTime)), 0f);
        }
        if (rocket.transform.position.x > newPlanet.transform.position.x + 1.5f)
        {
          newPlanet.transform.position = new Vector3(Mathf.Lerp(newPlanet.transform.position.x, newPlanet.transform.position.x + 1f, Time.deltaTime * 0.25f), Mathf.Lerp(rocket.transform.position.y + 20, rocket.transform.position.y + 3.75f, Mathf.SmoothStep(0f, 1f, bossSpawnTime)), 0f);
        }
      }
    }

    // Timer for spawning new planets 
    if (newPlanet != null)
    {
      // A spawn fires once the newest object is less than 3 units above the camera. planetSpawnOK
      // keeps this to one spawn per newest object.
      float camPos = mainCamera.gameObject.transform.position.y;
      float plaPos = newPlanet.transform.position.y;
      if ((plaPos - camPos) < 3f)
      {
        if (planetSpawnOK)
        {
          planetSpawnOK = false;
          // An approaching belt is passed to ExitPlanet. That takes it out of planetList, so the
          // arrow never targets it, and restores the free-flight controls.
          if(newPlanet.tag == "AsteroidBelt"){
            ExitPlanet(newPlanet);
          }
          if (TutorialUI.activeInHierarchy)
          {
            // The tutorial moves on when the spawn trigger fires with planetCount at 2.
            if(planetCount == 2){
              TutorialController TC = (TutorialController)TutorialUI.GetComponent(typeof(TutorialController));
              TC.ContinueSpaceTutorial();
            }
          }
          SpawnPlanet();
        }
      }
    }


    // FUEL Section
    if (noFuel)
    {
      Renderer rocketRenderer = rocket.GetComponent<Renderer>();
      // PingPong divided by its period runs 0 → 1 → 0 over 2 × pingPongTime seconds, blending the
      // rocket between its base colour and red.
      float t = Mathf.PingPong(Time.time, pingPongTime) / pingPongTime;
      rocketRenderer.material.color = Color.Lerp(rocketColor, Color.red, t);
      // testFuelTime makes CountdownToDeath start once per empty tank. AddFuel and the continue
      // paths clear it.
      if (!testFuelTime)
      {
        testFuelTime = true;
        StartCoroutine(CountdownToDeath());
      }
    }

    if (lowFuel)
    {
      playerGotLowFuel = true;
      // The fuel label blinks red and white at the same period as the rocket flash.
      fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().color = Color.Lerp(Color.red, Color.white, Mathf.PingPong(Time.time, pingPongTime) / pingPongTime);
      // The label and header switch to the warning state once. AddFuel, the continues and
      // ResetGameState switch them back.
      if (!testLowFuel)
      {
        fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().text = "WARNING";
        headerWarning.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
        headerFuel.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);
        testLowFuel = true;
      }
    }

    // Offscreen indicator
    OffscreenIndicator();

    if (gameStarted)
    {
      // No fuel drains while the tutorial panel is up.
      if(!TutorialUI.activeInHierarchy){
        if (currentFuelValue > 0)
        {
          // Drain per fixed step = ((fuel level − 1) × 5 + shipFuelConsumption − 120) / −100000 ×
          // bossFuelConsumption. Example: level 1 and consumption 45 give 75 / 100000 = 0.00075,
          // so a full tank lasts about 1333 steps. At level 5 it is 55 / 100000, about 1818 steps,
          // and while a boss is alive it is 0.4 times as much. The sum must stay under 120 for
          // fuel to drain.
          currentFuelValue -= ((((GlobalShipStats.shipFuelLevel - 1)*5) + GlobalShipStats.shipFuelConsumption - 120) / -100000f) * bossFuelConsumption;
          fuelBar.value = currentFuelValue;

          // The bar fades from red when empty to cyan when full. Its inner image uses a lighter
          // pair of the same colours.
          fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = Color.Lerp(new Color(1, 0f, 0f, 1), new Color(0f, 0.824f, 0.824f, 1), currentFuelValue);
          fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = Color.Lerp(new Color(1, 0.1f, 0.1f, 1), new Color(0.1f, 1, 1, 1), currentFuelValue);
          if (currentFuelValue <= 0)
          {
            currentFuelValue = 0;
            noFuel = true;
          }
        }

        // Below 0.2 the warning sound starts once. At 0.2 or more the label and header are set
        // back to normal every step.
        if (currentFuelValue < 0.2f)
        {
          if (!lowFuel)
          {
            playerGotLowFuel = true;
            lowFuel = true;
            SFXController.sfxManager.GetComponent<SFXController>().PlayUILowFuel();
          }
        }
        else
        {
          fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().text = "FUEL";
          headerWarning.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);
          headerFuel.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
        }

        if (animateWeaponActive)
        {
          if (Time.time < nextFire)
          {
            // The two halves fill from 0 right after a shot to 0.5 when the cooldown ends.
            // Example: with fireRate 0.5 and 0.25 s left, each fill is 0.5 − 0.25 / 1 = 0.25.
            float animWeaponValue = 0.5f - ((nextFire - Time.time) / (fireRate * 2));
            WeaponButton.transform.GetChild(0).GetComponent<Image>().fillAmount = animWeaponValue;
            WeaponButton.transform.GetChild(1).GetComponent<Image>().fillAmount = animWeaponValue;
          }
          else
          {
            WeaponButton.transform.GetChild(0).GetComponent<Image>().fillAmount = 0.5f;
            WeaponButton.transform.GetChild(1).GetComponent<Image>().fillAmount = 0.5f;
            animateWeaponActive = false;
          }
        }
      }
    }

    // Update all coin counts
    coinText.text = MetaPlayerVaribles.metaCoins.ToString();
  }

  public void OpenNoConnectionAvailableUI()
  {
    noConnectionUI.SetActive(true);
  }
  public void CloseNoConnectionAvailableUI()
  {
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    noConnectionUI.SetActive(false);

    // After a failed video attempt, closing the panel restarts the continue countdown.
    // continueGameElapsed was not reset, so it carries on from where ContinueWithVideo stopped it.
    if (unableToContinueWithVideo)
    {
      unableToContinueWithVideo = false;
      continueGame = true;
    }
  }

  public void OpenNoConnectionAvailableShipSelect()
  {
    noConnectionShipSelect.SetActive(true);
  }
  public void CloseNoConnectionAvailableShipSelect()
  {
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    noConnectionShipSelect.SetActive(false);
  }
  // PLANETS

  public string PickPlanet(){
    // Draws a planet name without replacement, so all eight appear once before the bag refills.
    // Example: after eight calls the list is empty, and the ninth call repopulates it.
    if(planetValues.Count == 0){
      PopulatePlanets();
    }
    int randomPlanet = Random.Range(0, planetValues.Count); 
    string pickedPlanet = planetValues[randomPlanet];
    planetValues.RemoveAt(randomPlanet);

    return pickedPlanet;
  }
  /// <summary>
  /// Same bag draw over the three hazard names. The local randomHazard here is separate from the
  /// field of that name, which this method leaves unchanged.
  /// </summary>
  public string PickHazard(){
    if(hazardValues.Count == 0){
      PopulateHazards();
    }
    int randomHazard = Random.Range(0, hazardValues.Count); 
    string pickedHazard = hazardValues[randomHazard];
    hazardValues.RemoveAt(randomHazard);

    return pickedHazard;
  }


  /// <summary>
  /// Builds the pre-run scene and is called from Start and ResetGameState. It shows the title
  /// buttons, places the first planet at the origin with planetCount 1, faces the rocket and spawns
  /// the next object above.
  /// </summary>
  private void StartScreen()
  {
    playButtonUI.SetActive(true);
    leaderboardButtonUI.SetActive(true);
    shipButtonUI.SetActive(true);
    optionsButtonUI.SetActive(true);
    dailyQuestButtonUI.SetActive(true);
    pauseButton.gameObject.SetActive(false);
    gameAddCoinsButton.SetActive(true);
    WeaponButton.SetActive(false);

    previousPlanet = Instantiate(planetObject, new Vector3(0, 0f, 0), Quaternion.identity);
    planetCount++;

    playerRocketMaster.transform.eulerAngles = new Vector3(0, -90, 0);

    planetIndicatorUI.SetActive(false);
    // No pickups are placed around the first planet while the tutorial is on.
    if(!tutorialEnabled){
      SpawnCrystal(1, previousPlanet.transform.position);
    }

    planetList.Add(previousPlanet);

    SpawnPlanet();
  }

  /// <summary>
  /// Rebuilds the ship model from the Resources prefab with the given name, saves it as the current
  /// ship and refreshes GlobalShipStats. It then tells PlayerController, NewThrustControl and both
  /// turn buttons about the new model.
  /// </summary>
  public void ReplaceShip(string ship)
  {
    MetaPlayerVaribles.currentShip = ship;
    PlayerPrefs.SetString("CurrentShip", MetaPlayerVaribles.currentShip);
    // Resources.Load returns null for a name with no prefab, and Instantiate then throws. The name
    // must be one of the statDictionary keys.
    GameObject newRocket = (GameObject)Instantiate(Resources.Load(ship));
    Quaternion restLocRot = newRocket.transform.localRotation;
    newRocket.transform.parent = rocket.transform.parent;
    newRocket.transform.localPosition = new Vector3(0, 0, 0);
    SwapShipStats(ship);

    // This branch runs only while the game-over screen is up, so a new ship can be chosen there.
    // The reset countdown starts over, and the debrief panel is refreshed with the new ship's
    // stats.
    if (continueGame || (coinContinueCount == 0 && videoContinueCount == 0))
    {
      // On the game-over screen the new model is turned 90 degrees further about y than its prefab
      // rotation.
      newRocket.transform.localEulerAngles = new Vector3(restLocRot.eulerAngles.x, restLocRot.eulerAngles.y + 90f, restLocRot.eulerAngles.z);

      // reset key counters
      countDownTick_01 = false;
      countDownTick_02 = false;
      countDownTick_03 = false;
      countDownTick_04 = false;
      countDownTick_05 = false;
      countDownTick_06 = false;
      continueGameElapsed = 0f;
      lostFocus = false;
      UpdateShipStats();
    }
    

    // DestroyImmediate is used so the old rocket is gone before PlayerController, NewThrustControl
    // and the ThrustControl turn buttons look for the new one.
    DestroyImmediate(rocket);
    rocket = newRocket;
    PlayerController PC = (PlayerController)playerRocketMaster.GetComponent(typeof(PlayerController));
    PC.ReplaceRocket();
    NewThrustControl TC = (NewThrustControl)turnControlUI.GetComponent(typeof(NewThrustControl));
		TC.NewRocket();

    // The canvas is turned back on first because ShipSelect hid it, and GameObject.Find cannot
    // reach the turn buttons on an inactive canvas.
    mainCanvas.SetActive(true);
    GameObject.Find("LeftButton").GetComponent<ThrustControl>().NewRocket();
    GameObject.Find("RightButton").GetComponent<ThrustControl>().NewRocket();
  }


  /// <summary>
  /// Resets every ship's three levels to 1 in both the keychain and the cloud variables, the high
  /// score to 0, the sixteen achievement flags to "false" and the sixteenth achievement's progress
  /// to 0. Coins are left as they are.
  /// </summary>
  public void ResetShipLevels()
  {
    foreach(string key in statDictionary.Keys){
      statDictionary[key].velLevel = 1;
      DataManagementScript.DMS_Instance.SetKeychainValue(key + "_VelLevel", statDictionary[key].velLevel.ToString());
      DataManagementScript.DMS_Instance.SetCloudOnceShipVariable(key, "VelLevel", statDictionary[key].velLevel.ToString());
      statDictionary[key].turnLevel = 1;
      DataManagementScript.DMS_Instance.SetKeychainValue(key + "_TurnLevel", statDictionary[key].velLevel.ToString());
      DataManagementScript.DMS_Instance.SetCloudOnceShipVariable(key, "TurnLevel", statDictionary[key].velLevel.ToString());
      statDictionary[key].fuelLevel = 1;
      DataManagementScript.DMS_Instance.SetKeychainValue(key + "_FuelLevel", statDictionary[key].velLevel.ToString());
      DataManagementScript.DMS_Instance.SetCloudOnceShipVariable(key, "FuelLevel", statDictionary[key].velLevel.ToString());
    }
    DataManagementScript.DMS_Instance.SetKeychainValue("HighScore", "0");
    CloudOnce.CloudVariables.HighScore = 0;

    DataManagementScript.DMS_Instance.SetKeychainValue("achievement01Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement02Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement03Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement04Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement05Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement06Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement07Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement08Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement09Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement10Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement11Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement12Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement13Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement14Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement15Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement16Complete", "false");
    DataManagementScript.DMS_Instance.SetKeychainValue("achievement16Progress", "0");
    CloudOnce.CloudVariables.achievement01Complete = "false";
    CloudOnce.CloudVariables.achievement02Complete = "false";
    CloudOnce.CloudVariables.achievement03Complete = "false";
    CloudOnce.CloudVariables.achievement04Complete = "false";
    CloudOnce.CloudVariables.achievement05Complete = "false";
    CloudOnce.CloudVariables.achievement06Complete = "false";
    CloudOnce.CloudVariables.achievement07Complete = "false";
    CloudOnce.CloudVariables.achievement08Complete = "false";
    CloudOnce.CloudVariables.achievement09Complete = "false";
    CloudOnce.CloudVariables.achievement10Complete = "false";
    CloudOnce.CloudVariables.achievement11Complete = "false";
    CloudOnce.CloudVariables.achievement12Complete = "false";
    CloudOnce.CloudVariables.achievement13Complete = "false";
    CloudOnce.CloudVariables.achievement14Complete = "false";
    CloudOnce.CloudVariables.achievement15Complete = "false";
    CloudOnce.CloudVariables.achievement16Complete = "false";
    CloudOnce.CloudVariables.achievement16Progress = 0;
  }

  /// <summary>
  /// Begins a run from the start screen by hiding the menu and telling the music, camera, player
  /// and death box to start. Fuel does not drain yet: gameStarted only turns true on the first
  /// EnterPlanet.
  /// </summary>
  private void StartGame()
  {
    // The tutorial shows while TutorialSkip is 0, which UpdateStoredValues writes when the key is
    // missing.
    if(PlayerPrefs.GetInt("TutorialSkip") == 0){
      TutorialUI.SetActive(true);
    }

    SFXController.sfxManager.GetComponent<SFXController>().PlayUIPlayStart();

    coinsCollected.text = "0";
    coinGameTotal = 0;

    playButtonUI.SetActive(false);
    leaderboardButtonUI.SetActive(false);
    shipButtonUI.SetActive(false);
    optionsButtonUI.SetActive(false);
    dailyQuestButtonUI.SetActive(false);
    highScore.transform.parent.parent.gameObject.SetActive(false);
    fuelBar.gameObject.SetActive(true);

    pauseButton.gameObject.SetActive(true);

    gameAddCoinsButton.SetActive(false);

    // START MUSIC AND DROP TITLE
    MusicController musicScript = (MusicController)musicPlayer.GetComponent(typeof(MusicController));
    musicScript.TransitionToTrack();

    CameraController cameraScript = (CameraController)mainCamera.GetComponent(typeof(CameraController));
    cameraScript.StartGame();

    // START GAME ON PLAYER SCRIPT
    PlayerController controllerScript = (PlayerController)playerRocketMaster.GetComponent(typeof(PlayerController));
    controllerScript.StartGame();

    DeathBox deathBoxScript = (DeathBox)deathBox.GetComponent(typeof(DeathBox));
    deathBoxScript.StartGame();
  }

  /// <summary>
  /// Hides the game camera and canvas and opens ship selection. If the continue countdown is
  /// running, lostFocus freezes it until ReplaceShip clears the flag.
  /// </summary>
  private void ShipSelect()
  {
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    if (continueGame)
    {
      lostFocus = true;
    }
    mainCamera.gameObject.SetActive(false);
    shipSelectUI.SetActive(true);
    mainCanvas.SetActive(false);
  }

  /// <summary>
  /// Hides the title layout and shows the daily quest panel. CloseQuestMenu shows the same set
  /// again.
  /// </summary>
  private void QuestMenu()
  {
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    titleQuadUI.SetActive(false);
    scoreHeaderUI.SetActive(false);
    coinDisplayUI.SetActive(false);
    bestUI.SetActive(false);
    countText.gameObject.SetActive(false);
    playButtonUI.SetActive(false);
    leaderboardButtonUI.SetActive(false);
    shipButtonUI.SetActive(false);
    optionsButtonUI.SetActive(false);
    dailyQuestButtonUI.SetActive(false);

    DailyQuestController.Instance.mainDailyQuestUI.SetActive(true);
  }

  public void CloseQuestMenu(){
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    titleQuadUI.SetActive(true);
    scoreHeaderUI.SetActive(true);
    coinDisplayUI.SetActive(true);
    bestUI.SetActive(true);
    countText.gameObject.SetActive(true);
    playButtonUI.SetActive(true);
    leaderboardButtonUI.SetActive(true);
    shipButtonUI.SetActive(true);
    optionsButtonUI.SetActive(true);
    dailyQuestButtonUI.SetActive(true);

    DailyQuestController.Instance.mainDailyQuestUI.SetActive(false);
  }
  //Options Button Behaviour
  private void OptionsMenu()
  {
    // The options panel is also the pause menu. PauseMenu shows it with the in-run HUD hidden.
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    titleQuadUI.SetActive(false);
    scoreHeaderUI.SetActive(false);
    coinDisplayUI.SetActive(false);
    bestUI.SetActive(false);
    countText.gameObject.SetActive(false);
    playButtonUI.SetActive(false);
    leaderboardButtonUI.SetActive(false);
    shipButtonUI.SetActive(false);
    optionsButtonUI.SetActive(false);
    dailyQuestButtonUI.SetActive(false);

    optionsMenuUI.SetActive(true);
  }

  /// <summary>
  /// Restores the title layout that OptionsMenu hid, without a click sound.
  /// </summary>
  public void CloseOptionsMenu()
  {
    titleQuadUI.SetActive(true);
    scoreHeaderUI.SetActive(true);
    coinDisplayUI.SetActive(true);
    bestUI.SetActive(true);
    countText.gameObject.SetActive(true);
    playButtonUI.SetActive(true);
    leaderboardButtonUI.SetActive(true);
    shipButtonUI.SetActive(true);
    optionsButtonUI.SetActive(true);
    dailyQuestButtonUI.SetActive(true);

    optionsMenuUI.SetActive(false);
  }

  // COIN PURCHASE
  private void CoinPurchaseOpen()
  {
    // Clearing the stream bounds makes any count-up start from new values. On the game-over screen
    // the continue countdown is stopped and rewound while the menu is open.
    fromCoins = 0;
    toCoins = 0;
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    if (gameStarted)
    {
      continueGame = false;
      continueGameElapsed = 0f;
    }
    else
    {
      playButtonUI.SetActive(false);
      leaderboardButtonUI.SetActive(false);
      shipButtonUI.SetActive(false);
      optionsButtonUI.SetActive(false);
      dailyQuestButtonUI.SetActive(false);
      titleQuadUI.SetActive(false);
    }
    gameCoinPurchaseMenu.SetActive(true);
  }

  /// <summary>
  /// Only starts the store purchase. Coins are credited in CoinPurchaseConfirmed_A.
  /// </summary>
  private void CoinPurchase_A()
  {
    IAPManager.Instance.BuyConsumable_A_Gold();
  }

  /// <summary>
  /// Credits 150 coins. The close button is hidden until the count-up in Update finishes and closes
  /// the menu. Example: a balance of 40 becomes 190, is saved to the keychain and cloud, and the
  /// label counts from 40 to 190 over 1.5 s.
  /// </summary>
  public void CoinPurchaseConfirmed_A()
  {
    gameCoinPurchaseClose.SetActive(false);
    SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
    fromCoins = MetaPlayerVaribles.metaCoins;
    MetaPlayerVaribles.metaCoins += 150;
    DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
    CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
    toCoins = MetaPlayerVaribles.metaCoins;
    CloudOnce.Cloud.Storage.Save();

    coinStream = true;
    streamStartTime = Time.unscaledTime;
  }

  /// <summary>
  /// Starts the second store purchase, credited in CoinPurchaseConfirmed_B.
  /// </summary>
  private void CoinPurchase_B()
  {
    IAPManager.Instance.BuyConsumable_B_Gold();
  }

  /// <summary>
  /// Same flow as CoinPurchaseConfirmed_A, crediting 750 coins.
  /// </summary>
  public void CoinPurchaseConfirmed_B()
  {
    gameCoinPurchaseClose.SetActive(false);
    SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
    fromCoins = MetaPlayerVaribles.metaCoins;
    MetaPlayerVaribles.metaCoins += 750;
    DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
    CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
    toCoins = MetaPlayerVaribles.metaCoins;
    CloudOnce.Cloud.Storage.Save();

    coinStream = true;
    streamStartTime = Time.unscaledTime;
  }

  /// <summary>
  /// Starts the third store purchase, credited in CoinPurchaseConfirmed_C.
  /// </summary>
  private void CoinPurchase_C()
  {
    IAPManager.Instance.BuyConsumable_C_Gold();
  }

  /// <summary>
  /// Same flow, crediting 1800 coins.
  /// </summary>
  public void CoinPurchaseConfirmed_C()
  {
    gameCoinPurchaseClose.SetActive(false);
    SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
    fromCoins = MetaPlayerVaribles.metaCoins;
    MetaPlayerVaribles.metaCoins += 1800;
    DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
    CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
    toCoins = MetaPlayerVaribles.metaCoins;
    CloudOnce.Cloud.Storage.Save();

    coinStream = true;
    streamStartTime = Time.unscaledTime;
  }

  /// <summary>
  /// Starts the fourth store purchase, credited in CoinPurchaseConfirmed_D.
  /// </summary>
  private void CoinPurchase_D()
  {
    IAPManager.Instance.BuyConsumable_D_Gold();
  }

  /// <summary>
  /// Same flow, crediting 6200 coins.
  /// </summary>
  public void CoinPurchaseConfirmed_D()
  {
    gameCoinPurchaseClose.SetActive(false);
    SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
    fromCoins = MetaPlayerVaribles.metaCoins;
    MetaPlayerVaribles.metaCoins += 6200;
    DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
    CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
    toCoins = MetaPlayerVaribles.metaCoins;
    CloudOnce.Cloud.Storage.Save();

    coinStream = true;
    streamStartTime = Time.unscaledTime;
  }

  /// <summary>
  /// Starts the fifth store purchase, credited in CoinPurchaseConfirmed_E.
  /// </summary>
  private void CoinPurchase_E()
  {
    IAPManager.Instance.BuyConsumable_E_Gold();
  }

  /// <summary>
  /// Same flow, crediting 13000 coins.
  /// </summary>
  public void CoinPurchaseConfirmed_E()
  {
    gameCoinPurchaseClose.SetActive(false);
    SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
    fromCoins = MetaPlayerVaribles.metaCoins;
    MetaPlayerVaribles.metaCoins += 13000;
    DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
    CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
    toCoins = MetaPlayerVaribles.metaCoins;
    CloudOnce.Cloud.Storage.Save();

    coinStream = true;
    streamStartTime = Time.unscaledTime;
  }

  private void CoinPurchaseClose()
  {
    // During a run this is the game-over screen, so closing restarts the 5-second continue
    // countdown from 0 with all six tick flags cleared. Outside a run it restores the title
    // buttons.
    if (gameStarted)
    {
      countDownTick_01 = false;
      countDownTick_02 = false;
      countDownTick_03 = false;
      countDownTick_04 = false;
      countDownTick_05 = false;
      countDownTick_06 = false;
      continueGame = true;
      continueGameElapsed = 0f;

      if (coinContinueCount > 0)
      {
        // Continue with coins costs 50, so the button is turned back on at 50 coins or more.
        if(MetaPlayerVaribles.metaCoins >= 50){
          EnableContinueWithCoins();
        }
      }
    }
    else
    {
      playButtonUI.SetActive(true);
      leaderboardButtonUI.SetActive(true);
      shipButtonUI.SetActive(true);
      optionsButtonUI.SetActive(true);
      dailyQuestButtonUI.SetActive(true);
      titleQuadUI.SetActive(true);
    }
    gameCoinPurchaseClose.SetActive(true);
    gameCoinPurchaseMenu.SetActive(false);
  }

  private void PauseMenu()
  {
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    SFXController.sfxManager.GetComponent<SFXController>().StopUILowFuel();
    // The low-fuel sound stops and lowFuel is cleared, so the warning state is rebuilt from the
    // fuel level once play resumes.
    lowFuel = false;

    titleQuadUI.SetActive(false);
    scoreHeaderUI.SetActive(false);
    coinDisplayUI.SetActive(false);
    bestUI.SetActive(false);
    fuelBar.gameObject.SetActive(false);
    countText.gameObject.SetActive(false);
    playButtonUI.SetActive(false);
    leaderboardButtonUI.SetActive(false);
    shipButtonUI.SetActive(false);
    optionsButtonUI.SetActive(false);
    dailyQuestButtonUI.SetActive(false);
    pauseButton.gameObject.SetActive(false);
    WeaponButton.SetActive(false);
    ejectOrbitUI.SetActive(false);
    planetIndicatorUI.SetActive(false);

    pauseOn = true;
    optionsMenuUI.SetActive(true);
    // Freezing time also stops FixedUpdate, and with it the fuel drain, spawning and
    // CountdownToDeath's waits.
    Time.timeScale = 0;
  }

  /// <summary>
  /// Starts the 3-second resume countdown in Update rather than unpausing at once. The coin balance
  /// is also written to the keychain and cloud variable without a cloud save.
  /// </summary>
  public void ResumePause()
  {
    closePause = true;
    closePauseElapsed = 0f;
    ResumeUI.SetActive(true);
    DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
    CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
  }

  /// <summary>
  /// Called by Update when the resume countdown ends.
  /// </summary>
  private void ClosePauseMenu()
  {
    ResumeUI.SetActive(false);
    titleQuadUI.SetActive(true);
    scoreHeaderUI.SetActive(true);
    coinDisplayUI.SetActive(true);
    fuelBar.gameObject.SetActive(true);
    countText.gameObject.SetActive(true);
    pauseButton.gameObject.SetActive(true);
    WeaponButton.SetActive(true);
    // Uses PlayerController's orbit flag to show either the eject button in orbit or the planet
    // arrow in free flight.
    if (PlayerController.inOrbit)
    {
      ejectOrbitUI.SetActive(true);
    }
    else
    {
      planetIndicatorUI.SetActive(true);
    }

    pauseOn = false;
    optionsMenuUI.SetActive(false);
    Time.timeScale = 1f;
  }
  

  /// <summary>
  /// The continue offer ran out. Time is restored first because CountdownToReset waits with
  /// WaitForSeconds, which does not advance at timeScale 0.
  /// </summary>
  private void CloseGameOverUI()
  {
    gameOverUI.SetActive(false);
    gameAddCoinsButton.SetActive(false);
    Time.timeScale = 1;
    SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
    continueGameElapsed = 0;
    StartCoroutine(CountdownToReset());
  }
  /// <summary>
  /// Ends the run at once from the game-over screen, with no broken-ship delay. The continue dialog
  /// is re-enabled so it is in place for the next game over.
  /// </summary>
  private void RestartButtonClicked()
  {
    SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
    continueGame = false;
    continueDialog.SetActive(true);
    noContinueUI.SetActive(false);
    gameOverUI.SetActive(false);
    Time.timeScale = 1;
    ResetGameState();
  }

  /// <summary>
  /// Called once the post-continue countdown ends. It restores the in-run HUD and unfreezes time.
  /// </summary>
  public void ResumeFromContinue()
  {
    continueDialog.SetActive(true);
    gameplaySummary.SetActive(true);
    gameOverUI.SetActive(false);
    ResumeUI.SetActive(false);
    resumeHeader.SetActive(false);
    pauseButton.gameObject.SetActive(true);
    // In orbit only the eject button returns. In free flight the weapon and planet arrow return.
    if (PlayerController.inOrbit)
    {
      ejectOrbitUI.SetActive(true);
    }
    else
    {
      WeaponButton.SetActive(true);
      planetIndicatorUI.SetActive(true);
    }

    Time.timeScale = 1f;
  }
  // PLANETS
  private void SpawnPlanet()
  {
    // Bosses spawn 20 units above the previous object, within 1.5 units of the rocket's x. Either
    // boss type has a 50% chance and each has its own rotation. Fuel drain drops to 0.4, and
    // planetSpawnOK stays false until BossKilled.
    if(planetCount % bossInterval == 0){
      float spaceBossPick = Random.value;
      GameObject bossPlanet = enemyBoss_0;
      float newBossSpawn = Random.Range(rocket.transform.position.x - 1.5f, rocket.transform.position.x + 1.5f);
      if(spaceBossPick < 0.5f){
        bossScaledProjectile_0 += 5;
        bossPlanet = enemyBoss_0;
        newPlanet = Instantiate(bossPlanet, new Vector3(newBossSpawn, previousPlanet.transform.position.y + 20f, 0), Quaternion.Euler(new Vector3(90f,180f,0f)));
      }
      else{
        bossScaledProjectile_1 += 5;
        bossPlanet = enemyBoss_1;
        newPlanet = Instantiate(bossPlanet, new Vector3(newBossSpawn, previousPlanet.transform.position.y + 20f, 0), Quaternion.Euler(new Vector3(0f,0f,0f)));
      }
      
      
      bossFuelConsumption = 0.4f;
      bossSpawnTime = 0f;
      planetCount++;
      planetList.Add(newPlanet);
      previousPlanet = newPlanet;
    }
    else{
      // A roll under 0.9 spawns a planet, otherwise an asteroid belt. With the tutorial on, spawns
      // while planetCount is 3 or less are forced to planets.
      float spaceItemPick = Random.value;

      if(tutorialEnabled && planetCount <= 3){
        spaceItemPick = 0f;
      }
      // SPAWN LOGIC
      // 90% Chance Planet Spawn
      if (spaceItemPick < 0.9)
      {
        // Each object is 10 units above the previous one, within 1.5 units of its x. Example:
        // previous at (0.4, 30) gives x in [−1.1, 1.9] and y 40. With the tutorial on and
        // planetCount at most 2, x is fixed at 1.
        float newPlanetSpawn = Random.Range(previousPlanet.transform.position.x - 1.5f, previousPlanet.transform.position.x + 1.5f);
        if(tutorialEnabled && planetCount <= 2){
          newPlanetSpawn = 1f;
        }
        newPlanet = Instantiate(planetObject, new Vector3(newPlanetSpawn, previousPlanet.transform.position.y + 10f, 0), Quaternion.identity);
        planetCount++;
        planetList.Add(newPlanet);
        previousPlanet = newPlanet;
        planetSpawnOK = true;
        
        // Every new planet gets a pickup roll. Belts get none.
        SpawnCrystal(1, newPlanet.transform.position);
      }
      else
      {
        // Spawn Asteroid Belt
        float newPlanetSpawn = Random.Range(previousPlanet.transform.position.x - 1.5f, previousPlanet.transform.position.x + 1.5f);
        newPlanet = Instantiate(asteroidBelt, new Vector3(newPlanetSpawn, previousPlanet.transform.position.y + 10f, 0), Quaternion.identity);

        planetCount++;
        planetList.Add(newPlanet);
        previousPlanet = newPlanet;
        planetSpawnOK = true;
      }
    }
  }


  /// <summary>
  /// Restores normal fuel drain, reopens the spawn latch and spawns the next object at once if a
  /// run is in progress.
  /// </summary>
  public void BossKilled(){
    bossFuelConsumption = 1f;
    planetSpawnOK = true;
    bossSpawnTime = 0f;
    if(gameStarted){
      SpawnPlanet();
    }
  }
  // ITEM PICKUPS
  private void SpawnCrystal(int totalSpawns, Vector3 center)
  {
    // Each pass places pickups on rings around center. Angles use sin for x and cos for y, so 0°
    // is straight above the center and angles grow clockwise. Example: 90° on radius 1.73 lands
    // 1.73 units to the right.
    for (int s = 0; s < totalSpawns; s++)
    {
      int crystalRingRND = Random.Range(0, orbitRadii.Length);
      int coinRingRND = Random.Range(0, orbitRadii.Length);
      // With three rings and two picks, this loop always finds a coin ring different from the
      // crystal ring.
      while (crystalRingRND == coinRingRND)
      {
        coinRingRND = Random.Range(0, orbitRadii.Length);
      }

      float radius = orbitRadii[crystalRingRND];
      float x_Angle = Random.value * 360;
      Vector3 pos;
      pos.x = center.x + radius * Mathf.Sin(x_Angle * Mathf.Deg2Rad); // Mathf.Deg2Rad = PI/180  (clockwise movement if pos is added instead of subtracted)
      pos.y = center.y + radius * Mathf.Cos(x_Angle * Mathf.Deg2Rad);
      pos.z = center.z;
      // The roll plus randIncrementor decides what appears: from 0.05 a crystal, from 0.6 also
      // coins, from 0.9 also a shield. All three tests use the same roll.
      float crystalRND = Random.value;
      crystalRND = crystalRND + randIncrementor;

      // RANDOM SPAWN CHANCE BASELINE
      if (crystalRND >= 0.05)
      {
        // Half the time a second crystal is placed 45° further round the same ring.
        if (Random.value >= 0.5f)
        {
          GameObject newCrystal = Instantiate(crystalPickup, pos, Random.rotation);
          Vector3 crystalPos_02;
          crystalPos_02.x = center.x + radius * Mathf.Sin((x_Angle + 45) * Mathf.Deg2Rad); // Mathf.Deg2Rad = PI/180  (clockwise movement if pos is added instead of subtracted)
          crystalPos_02.y = center.y + radius * Mathf.Cos((x_Angle + 45) * Mathf.Deg2Rad);
          crystalPos_02.z = center.z;

          GameObject newCrystal_02 = Instantiate(crystalPickup, crystalPos_02, Random.rotation);
        }
        else
        {
          GameObject newCrystal = Instantiate(crystalPickup, pos, Random.rotation);
        }
      }
      // SPAWN COINS
      if (crystalRND >= 0.6)
      {
        radius = orbitRadii[coinRingRND];
        x_Angle = Random.value * 360;
        // Two to five coins, since the upper bound is excluded, placed 15° apart on the coin ring.
        int randomCoins = Random.Range(2, 6);
        for (int i = 0; i < randomCoins; i++)
        {
          pos.x = center.x + radius * Mathf.Sin(x_Angle * Mathf.Deg2Rad); // Mathf.Deg2Rad = PI/180  (clockwise movement if pos is added instead of subtracted)
          pos.y = center.y + radius * Mathf.Cos(x_Angle * Mathf.Deg2Rad);
          pos.z = center.z;
          GameObject newCoin = Instantiate(coinPickup, pos, Quaternion.Euler(90f, 90f, 0f));
          x_Angle += 15f;
        }
      }
      
      // 10% Generate Shield Pickup
      if (crystalRND >= 0.9)
      {
        // The shield sits on the coin ring, 85° past the angle after the last coin.
        Vector3 shieldPos;
        shieldPos.x = center.x + radius * Mathf.Sin((x_Angle + 85) * Mathf.Deg2Rad); // Mathf.Deg2Rad = PI/180  (clockwise movement if pos is added instead of subtracted)
        shieldPos.y = center.y + radius * Mathf.Cos((x_Angle + 85) * Mathf.Deg2Rad);
        shieldPos.z = center.z;
        GameObject newShield = Instantiate(shieldPickup, shieldPos, Quaternion.Euler(new Vector3(-90, 0, 0)));
      }

      // Balance generation chance
      if (crystalRND <= 0.5)
      {
        // A roll of 0.5 or less adds 0.1 to the next roll, and a higher roll resets the bonus.
        // Example: raw rolls 0.3, 0.3, 0.35 become 0.3, 0.4 and 0.55, and the bonus then returns
        // to 0.
        randIncrementor += 0.1f;
      }
      else
      {
        randIncrementor = 0f;
      }
    }
  }

  public void FireShipWeapon()
  {
    // One shot per cooldown. It also starts the fill animation on WeaponButton in FixedUpdate.
    if (Time.time > nextFire)
    {
      nextFire = Time.time + fireRate;
      animateWeaponActive = true;
      Vector3 shotEuler = new Vector3(0f, 0f, 0);
      // The shot's z angle comes from the rocket's x Euler angle, mirrored as 180 − x when the
      // rocket's z angle does not round to 0.
      if (Mathf.Round(playerRocketMaster.transform.rotation.eulerAngles.z) == 0)
      {
        shotEuler = new Vector3(0f, 0f, playerRocketMaster.transform.rotation.eulerAngles.x);
      }
      else
      {
        shotEuler = new Vector3(0f, 0f, 180f - playerRocketMaster.transform.rotation.eulerAngles.x);
      }
      GameObject laserShot = Instantiate(shot, playerRocketMaster.transform.position, Quaternion.Euler(shotEuler));
      SFXController.sfxManager.GetComponent<SFXController>().PlayLaser();
    }
  }

  // TARGET INDICATORS
  private void TargetToPlanet(GameObject target)
  {
    // Only a Planet-tagged focus starts an orbit, and only from free flight.
    if ((target != null) && target.CompareTag("Planet") && !inOrbit)
    {
      EnterPlanet();
    }
  }

  private void MoveInOrbit()
  {
    PlayerController PC = (PlayerController)playerRocketMaster.GetComponent(typeof(PlayerController));
    PC.MoveInOrbit();
  }
  private void MoveOutOrbit()
  {
    PlayerController PC = (PlayerController)playerRocketMaster.GetComponent(typeof(PlayerController));
    PC.MoveOutOrbit();
  }

  private void LeaveOrbit()
  {
    // Eject is ignored while PlayerController is mid-transition into or out of orbit.
    if (!PlayerController.orbitTransition)
    {
      PlayerController PC = (PlayerController)playerRocketMaster.GetComponent(typeof(PlayerController));
      PC.EjectOrbit();
    }
  }

  /// <summary>
  /// Each orbit entered adds one point to the score shown during play and on the game-over screen.
  /// The first entry also sets gameStarted, which starts the fuel drain.
  /// </summary>
  public void EnterPlanet()
  {

    orbitCount++;

    DailyQuestController.Instance.EnterOrbit();
    AchievementController.Instance.HighScore();

    countText.text = orbitCount.ToString();
    gameOverCountText.text = orbitCount.ToString();
    gameStarted = true;
    inOrbit = true;
    planetIndicatorUI.SetActive(false);

    ejectOrbitUI.SetActive(true);
    WeaponButton.SetActive(false);

    turnControlUI.SetActive(false);
    orbitControlUI.SetActive(true);
  }

  public void ExitPlanet(GameObject planet)
  {
    inOrbit = false;
    // Removes the planet being left and any destroyed entries, so OffscreenIndicator only sees
    // planets still ahead.
    for(int i = 0; i < planetList.Count; i++){
      if(planetList[i] == null || planetList[i] == planet){
        planetList.RemoveAt(i);
      }
    }
    planetIndicatorUI.SetActive(true);

    ejectOrbitUI.SetActive(false);
    WeaponButton.SetActive(true);

    turnControlUI.SetActive(true);
    orbitControlUI.SetActive(false);
  }


  /// <summary>
  /// Clears the low-fuel warning and the death countdown and adds fuel, clamped to 0–1.
  /// </summary>
  public void AddFuel(float fuel)
  {
    if (lowFuel)
    {
      Renderer rocketRenderer = rocket.GetComponent<Renderer>();
      rocketRenderer.material.color = rocketColor;
      fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().color = Color.white;
      fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().text = "FUEL";
      headerWarning.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);
    headerFuel.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
    }

    // The quest fires when a refill reaches full in a run that dipped below 0.2. Example: 0.15 +
    // 0.9 = 1.05, so it fires and fuel is clamped to 1.
    if(currentFuelValue + fuel >= 1f && playerGotLowFuel){
      DailyQuestController.Instance.RagsToRiches();
    }
    currentFuelValue = Mathf.Clamp(currentFuelValue + fuel, 0, 1);
    noFuel = false;
    lowFuel = false;
    SFXController.sfxManager.GetComponent<SFXController>().StopUILowFuel();
    // Clearing testFuelTime lets a new CountdownToDeath start the next time the tank empties. The
    // running one sees noFuel false and stops before GameOver.
    testFuelTime = false;
    testLowFuel = false;
  }

  /// <summary>
  /// Sounds four warnings 1 s apart on scaled time, rechecking noFuel after each wait, then calls
  /// GameOver. Refuelling before the last check cancels the death. The flash speeds up to a 0.5 s
  /// period for the final second.
  /// </summary>
  private IEnumerator CountdownToDeath()
  {
    if (noFuel)
    {
      SFXController.sfxManager.GetComponent<SFXController>().PlayUIWarning();
      pingPongTime = 1f;
      yield return new WaitForSeconds(1f);
      if (noFuel)
      {
        SFXController.sfxManager.GetComponent<SFXController>().PlayUIWarning();
      }
      yield return new WaitForSeconds(1f);
      if (noFuel)
      {
        SFXController.sfxManager.GetComponent<SFXController>().PlayUIWarning();
        pingPongTime = 0.5f;
        yield return new WaitForSeconds(1f);
        if (noFuel)
        {
          SFXController.sfxManager.GetComponent<SFXController>().PlayUIWarning();
          GameOver();
        }
      }
    }
  }
  /// <summary>
  /// Blows up the rocket and saves the coin balance, then shows either the continue offer or, with
  /// no continues left, the final debrief.
  /// </summary>
  public void GameOver()
  {
    // During the 3 s of invulnerability only a death-box kill ends the run. killedByDeathbox is
    // cleared once a continue has read it, or by the reset.
    if (!playerInvulnerable || killedByDeathbox)
    {
      Instantiate(rocketExplosion, playerRocketMaster.transform.position, playerRocketMaster.transform.rotation);
      SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
      SFXController.sfxManager.GetComponent<SFXController>().StopUILowFuel();
      lowFuel = false;
      DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
      CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;

      if (coinContinueCount == 0 && videoContinueCount == 0)
      {
        StartCoroutine(NoContinueDebrief());
      }
      else
      {
        gameAddCoinsButton.SetActive(true);
        StartCoroutine(CountdownToDebrief());
      }
    }
  }

  private IEnumerator NoContinueDebrief(){

    // Instantiate appends "(Clone)", seven characters, to the model name. Dropping them and adding
    // "_broken" names the wreck prefab. Example: "rocket(Clone)" loads "rocket_broken".
    GameObject brokenShip = (GameObject)Instantiate(Resources.Load(rocket.name.Substring(0, rocket.name.Length - 7) +"_broken"));
    brokenShip.transform.position = rocket.transform.position;
    brokenShip.transform.rotation = rocket.transform.rotation;

    // MUTE THE "IN SPACE" MUSIC and DROP DOWN INTO TITLE MUSIC
    MusicController titleTrack = (MusicController)musicPlayer.GetComponent(typeof(MusicController));
    titleTrack.TransitionToTitle();

    playerRocketMaster.SetActive(false);
    ejectOrbitUI.SetActive(false);

    turnControlUI.SetActive(false);
    orbitControlUI.SetActive(false);
    WeaponButton.SetActive(false);

    // The wreck stays on screen for 3 s of scaled time before the game freezes and the no-continue
    // panel opens.
    yield return new WaitForSeconds(3);
    Time.timeScale = 0f;
    planetIndicatorUI.SetActive(false);
    pauseButton.gameObject.SetActive(false);

    continueDialog.SetActive(false);
    noContinueUI.SetActive(true);
    gameOverUI.SetActive(true);
    ShipStatUI.SetActive(true);
    gameOverUI.transform.GetChild(3).gameObject.SetActive(true);
    UpdateShipStats();

  }

  private IEnumerator CountdownToDebrief()
  {
    // A 0.1 s wait on scaled time lets the explosion start before the game freezes.
    yield return new WaitForSeconds(0.1f);

    Time.timeScale = 0f;
    // Coins are judged against 50, the price of a continue, here and in CoinPurchaseClose.
    if (MetaPlayerVaribles.metaCoins < 50)
    {
      DisableContinueWithCoins();
    }

    planetIndicatorUI.SetActive(false);
    coinsCollected.text = coinGameTotal.ToString();
    pauseButton.gameObject.SetActive(false);
    WeaponButton.SetActive(false);
    ejectOrbitUI.SetActive(false);
    gameOverUI.SetActive(true);
    ShipStatUI.SetActive(true);
    gameOverUI.transform.GetChild(3).gameObject.SetActive(true);
    UpdateShipStats();

    // The continue counters sit under the first child of each button: child 2 for coins, child 1
    // for video. A counter at 0 is tinted red.
    buttonContinuePurchaseCoins.transform.GetChild(0).gameObject.transform.GetChild(2).GetComponent<Text>().text = coinContinueCount.ToString();
    if (coinContinueCount == 0)
    {
      buttonContinuePurchaseCoins.transform.GetChild(0).gameObject.transform.GetChild(2).GetComponent<Text>().color = new Vector4(1f, 0f, 0f, 0.784f);
    }
    else
    {
      buttonContinuePurchaseCoins.transform.GetChild(0).gameObject.transform.GetChild(2).GetComponent<Text>().color = new Vector4(1f, 1f, 1f, 0.784f);
    }

    buttonContinuePurchaseVideo.transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<Text>().text = videoContinueCount.ToString();
    
    if (videoContinueCount == 0)
    {
      buttonContinuePurchaseVideo.transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<Text>().color = new Vector4(1f, 0f, 0f, 0.784f);
    }
    else
    {
      buttonContinuePurchaseVideo.transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<Text>().color = new Vector4(1f, 1f, 1f, 0.784f);
    }

    SFXController.sfxManager.GetComponent<SFXController>().StopUILowFuel();
    lowFuel = false;
    // Starts the 5-second continue offer in Update.
    continueGame = true;
  }

  /// <summary>
  /// Fills the stat panel from GlobalShipStats. A ship name matching no test keeps the previous
  /// sprite.
  /// </summary>
  private void UpdateShipStats()
  {
    string shipName = GlobalShipStats.shipName;
    ShipStatUI.transform.GetChild(2).GetComponent<Text>().text = shipName;
    ShipStatUI.transform.GetChild(3).GetComponent<Text>().text = GlobalShipStats.shipVelLevel + "/5";
    ShipStatUI.transform.GetChild(4).GetComponent<Text>().text = GlobalShipStats.shipTurnLevel + "/5";
		ShipStatUI.transform.GetChild(5).GetComponent<Text>().text = GlobalShipStats.shipFuelLevel + "/5";

    if (shipName == "Space Rocket")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[0];
    }
    if (shipName == "Tiger Fighter")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[1];
    }
    if (shipName == "Molten Cruiser")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[2];
    }
    if (shipName == "Helix")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[3];
    }
    if (shipName == "Probe")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[4];
    }
    if (shipName == "Shuttle")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[5];
    }
    if (shipName == "Manta")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[6];
    }
    if (shipName == "Cruiser")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[7];
    }
    if (shipName == "Twin Galaxy")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[8];
    }
    if (shipName == "Bandolier")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[9];
    }
    if (shipName == "Spaceman")
    {
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[10];
    }
    if (shipName == "Mako"){
      ShipStatUI.transform.GetChild(1).GetComponent<Image>().sprite = shipInfoImage[11];
    }
  }

  private void ContinueWithCoins()
  {
    // A continue costs 50 coins. The button is greyed out below that, and the handler checks
    // again.
    if (MetaPlayerVaribles.metaCoins >= 50)
    {
      SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
      MetaPlayerVaribles.metaCoins -= 50;
      DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
      CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
      coinText.text = MetaPlayerVaribles.metaCoins.ToString();
      // Stops the continue offer. The game stays frozen until the resume countdown ends.
      continueGame = false;
      continueGameElapsed = 0f;


      fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Vector4(0, 0.824f, 0.824f, 1);
      fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = new Vector4(0.1f, 1, 1, 1);
      fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().color = Color.white;
      fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().text = "FUEL";
      noFuel = false;
      lowFuel = false;
      SFXController.sfxManager.GetComponent<SFXController>().StopUILowFuel();
      testFuelTime = false;
      testLowFuel = false;
      headerWarning.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);
      headerFuel.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);

      Renderer rocketRenderer = rocket.GetComponent<Renderer>();
      rocketRenderer.material.color = Color.white;
      // Fuel refills to full, and the rocket is set to plain white instead of its grey base
      // colour.
      currentFuelValue = 1;
      coinContinueCount--;
      if (coinContinueCount <= 0)
      {
        DisableContinueWithCoins();
      }

      // SET PLAYER INVULNERABILITY
      playerInvulnerable = true;
      // Invulnerability begins: Update hides the shield child after 3 s of play, and GameOver
      // ignores other deaths until then.
      rocket.transform.GetChild(2).gameObject.SetActive(true);
      playerInvulnStartTime = Time.time;

      //RESET DEATH BOX TO NEW START LOCATION
      DeathBox deathBoxScript = (DeathBox)deathBox.GetComponent(typeof(DeathBox));
      deathBoxScript.ResetGame();

      // The death box follows the camera's x. It is placed 5 units below the camera view before it
      // starts again.
      deathBox.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y - 5f, 0);

      deathBoxScript = (DeathBox)deathBox.GetComponent(typeof(DeathBox));
      deathBoxScript.StartGame();
      // SET PLAYER IN ORBIT
      PlayerController controllerScript = (PlayerController)playerRocketMaster.GetComponent(typeof(PlayerController));
      // The rocket is put back into orbit through PlayerController.
      controllerScript.SetOrbit();

      // A death-box kill in free flight leaves the rocket moving. It is stopped, turned to face up
      // and its exhaust trail cleared.
      if (killedByDeathbox && !inOrbit)
      {
        playerRocketMaster.GetComponent<Rigidbody>().velocity = Vector3.zero;
        playerRocketMaster.transform.eulerAngles = new Vector3(0, -90, 0);
        ClearExhaustParticles();
      }
      killedByDeathbox = false;

      // Update game state for time restart
      countDownTick_01 = false;
      countDownTick_02 = false;
      countDownTick_03 = false;
      countDownTick_04 = false;
      // Runs the 3-second resume countdown in Update, which then calls ResumeFromContinue.
      continueGameResume = true;
      closePauseElapsed = 0;

      continueDialog.SetActive(false);
      gameplaySummary.SetActive(false);
      ResumeUI.SetActive(true);
      resumeHeader.SetActive(true);
      gameAddCoinsButton.SetActive(false);

      // DISABLE GAMEOVER MENU
      ShipStatUI.SetActive(false);
      gameOverUI.transform.GetChild(3).gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Offers a rewarded video as the continue. The continue offer is paused either way. Without a
  /// ready video the no-connection panel opens, and closing it resumes the offer.
  /// </summary>
  private void ContinueWithVideo()
  {
    if (Advertisement.isSupported)
    {
      Advertisement.Initialize(gameId, true);
    }

    if (Advertisement.IsReady("rewardedVideo"))
    {
      SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
      continueGame = false;
      gameAddCoinsButton.SetActive(false);

      // HandleShowResult receives how the video ended.
      var options = new ShowOptions {
        resultCallback = HandleShowResult
      };
      Advertisement.Show("rewardedVideo", options);
    }
    else
    {
      SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
      continueGame = false;
      unableToContinueWithVideo = true;
      OpenNoConnectionAvailableUI();
    }
  }
  /// <summary>
  /// Only a finished video grants the continue, with the same refill, invulnerability, death-box
  /// reset and resume countdown as ContinueWithCoins but no coin charge. A skipped or failed video
  /// is only logged.
  /// </summary>
  private void HandleShowResult(ShowResult result)
  {
    switch (result)
    {
      case ShowResult.Finished:
        Debug.Log("The ad was successfully shown.");

        // reset fuel
        continueGameElapsed = 0f;

        fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Vector4(0, 0.824f, 0.824f, 1);
        fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = new Vector4(0.1f, 1, 1, 1);
        fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().color = Color.white;
        fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().text = "FUEL";
        noFuel = false;
        lowFuel = false;
        SFXController.sfxManager.GetComponent<SFXController>().StopUILowFuel();
        testFuelTime = false;
        testLowFuel = false;
        headerWarning.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);
        headerFuel.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
        currentFuelValue = 1;

        //reset rocket
        Renderer rocketRenderer = rocket.GetComponent<Renderer>();
        rocketRenderer.material.color = Color.white;

        //adjust available continues
        videoContinueCount--;
        if (videoContinueCount <= 0)
        {
          DisableContinueWithVideo();
        }

        // SET PLAYER INVULNERABILITY
        playerInvulnerable = true;
        rocket.transform.GetChild(2).gameObject.SetActive(true);
        playerInvulnStartTime = Time.time;

        //RESET DEATH BOX TO NEW START LOCATION
        DeathBox deathBoxScript = (DeathBox)deathBox.GetComponent(typeof(DeathBox));
        deathBoxScript.ResetGame();

        deathBox.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y - 5f, 0);

        deathBoxScript = (DeathBox)deathBox.GetComponent(typeof(DeathBox));
        deathBoxScript.StartGame();

        // SET PLAYER IN ORBIT
        PlayerController controllerScript = (PlayerController)playerRocketMaster.GetComponent(typeof(PlayerController));
        controllerScript.SetOrbit();

        if (killedByDeathbox && !inOrbit)
        {
          playerRocketMaster.GetComponent<Rigidbody>().velocity = Vector3.zero;
          playerRocketMaster.transform.eulerAngles = new Vector3(0, -90, 0);
          ClearExhaustParticles();
        }
        killedByDeathbox = false;

        // Update game state for time restart
        countDownTick_01 = false;
        countDownTick_02 = false;
        countDownTick_03 = false;
        countDownTick_04 = false;
        continueGameResume = true;
        closePauseElapsed = 0;

        continueDialog.SetActive(false);
        gameplaySummary.SetActive(false);
        ResumeUI.SetActive(true);
        resumeHeader.SetActive(true);

        // DISABLE GAMEOVER MENU
        ShipStatUI.SetActive(false);
        gameOverUI.transform.GetChild(3).gameObject.SetActive(false);

        break;
      case ShowResult.Skipped:
        Debug.Log("The ad was skipped before reaching the end.");
        break;
      case ShowResult.Failed:
        Debug.LogError("The ad failed to be shown.");
        break;
    }
  }

  private void ClearExhaustParticles()
  {

    // Child 1 of the model holds 2 to 4 exhaust systems. Stopping with clear and playing again
    // removes the old trail. Example: a model with three systems restarts the center, back and
    // left ones.
    int exhaustParticleCount = rocket.transform.GetChild(1).gameObject.transform.childCount;
    if (exhaustParticleCount >= 2)
    {
      ParticleSystem centerPS = rocket.transform.GetChild(1).gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
      ParticleSystem backPS = rocket.transform.GetChild(1).gameObject.transform.GetChild(1).GetComponent<ParticleSystem>();

      centerPS.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
      centerPS.Play(true);

      backPS.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
      backPS.Play(true);
    }
    // The third and fourth systems are optional and are skipped when absent.
    if (exhaustParticleCount >= 3)
    {
      if (rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
      {
        ParticleSystem leftPS = rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>();

        leftPS.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        leftPS.Play(true);
      }
    }
    if (exhaustParticleCount >= 4)
    {
      if (rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>() != null)
      {
        ParticleSystem rightPS = rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>();

        rightPS.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        rightPS.Play(true);
      }
    }

  }

  /// <summary>
  /// Greys out the coin continue and makes it unclickable. CountdownToDebrief calls this below 50
  /// coins and ContinueWithCoins when the count runs out.
  /// </summary>
  private void DisableContinueWithCoins()
  {
    buttonContinuePurchaseCoins.interactable = false;
    buttonContinuePurchaseCoins.GetComponent<Image>().color = new Vector4(0.706f, 0.706f, 0.706f, 1f);
    buttonContinuePurchaseCoins.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = new Vector4(0.706f, 0.706f, 0.706f, 1f);
    buttonContinuePurchaseCoins.transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<Text>().color = new Vector4(0.706f, 0.706f, 0.706f, 1f);
  }
  /// <summary>
  /// Restores the coin continue's cyan button and white icon and text. CoinPurchaseClose and
  /// ResetGameState call this.
  /// </summary>
  private void EnableContinueWithCoins()
  {
    buttonContinuePurchaseCoins.interactable = true;
    buttonContinuePurchaseCoins.GetComponent<Image>().color = new Vector4(0f, 0.871f, 1f, 1f);
    buttonContinuePurchaseCoins.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
    buttonContinuePurchaseCoins.transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<Text>().color = new Vector4(1f, 1f, 1f, 1f);
  }
  /// <summary>
  /// Greys out the video continue. Its counter text is left as it is.
  /// </summary>
  private void DisableContinueWithVideo()
  {
    buttonContinuePurchaseVideo.interactable = false;
    buttonContinuePurchaseVideo.GetComponent<Image>().color = new Vector4(0.706f, 0.706f, 0.706f, 1f);
    buttonContinuePurchaseVideo.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = new Vector4(0.706f, 0.706f, 0.706f, 1f);
  }
  /// <summary>
  /// Restores the video continue's colours. ResetGameState calls this.
  /// </summary>
  private void EnableContinueWithVideo()
  {
    buttonContinuePurchaseVideo.interactable = true;
    buttonContinuePurchaseVideo.GetComponent<Image>().color = new Vector4(0f, 0.871f, 1f, 1f);
    buttonContinuePurchaseVideo.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
  }

  /// <summary>
  /// Shows the wreck, switches to the title music and hides the player, then resets after 3 s of
  /// scaled time. CloseGameOverUI restored timeScale first so the wait can elapse.
  /// </summary>
  private IEnumerator CountdownToReset()
  {

    GameObject brokenShip = (GameObject)Instantiate(Resources.Load(rocket.name.Substring(0, rocket.name.Length - 7) +"_broken"));
    brokenShip.transform.position = rocket.transform.position;
    brokenShip.transform.rotation = rocket.transform.rotation;

    // MUTE THE "IN SPACE" MUSIC and DROP DOWN INTO TITLE MUSIC
    MusicController titleTrack = (MusicController)musicPlayer.GetComponent(typeof(MusicController));
    titleTrack.TransitionToTitle();

    playerRocketMaster.SetActive(false);
    ejectOrbitUI.SetActive(false);
    turnControlUI.SetActive(false);
    orbitControlUI.SetActive(false);
    planetIndicatorUI.SetActive(false);


    WeaponButton.SetActive(false);

    yield return new WaitForSeconds(3);
    ResetGameState();
    gameOverUI.SetActive(false);
  }

  public delegate void GameRestart();
  /// <summary>
  /// Ends the run: saves a new high score and the coins, resets fuel, score, spawn and continue
  /// state, saves to the cloud, raises RestartGame and rebuilds the start screen. Everything after
  /// clearing killedByDeathbox runs only when RestartGame has a subscriber.
  /// </summary>
  public void ResetGameState()
  {
    Debug.Log("Reset Game State");
    killedByDeathbox = false;
    if (RestartGame != null)
    {
      string tempHighscore = CloudOnce.CloudVariables.HighScore.ToString();
      if (tempHighscore != string.Empty)
      {
        // The stored best is replaced and reported only when beaten. Example: stored 12 and 15
        // orbits saves and reports 15; stored 20 stays. An empty stored value is always replaced.
        if (int.Parse(tempHighscore) < orbitCount)
        {
          DataManagementScript.DMS_Instance.SetKeychainValue("HighScore", orbitCount.ToString());
          CloudOnce.CloudVariables.HighScore = orbitCount;
          tempHighscore = orbitCount.ToString();
          ReportScore(orbitCount, "LEADERBOARD_ID");
        }
      }
      else
      {
        DataManagementScript.DMS_Instance.SetKeychainValue("HighScore", orbitCount.ToString());
        CloudOnce.CloudVariables.HighScore = orbitCount;
        tempHighscore = orbitCount.ToString();
        ReportScore(orbitCount, "LEADERBOARD_ID");
      }
      DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
      CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;

      fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Vector4(0, 0.824f, 0.824f, 1);
      fuelBar.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<Image>().color = new Vector4(0.1f, 1, 1, 1);
      fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().color = Color.white;
      fuelBar.transform.GetChild(2).gameObject.GetComponent<Text>().text = "FUEL";
      headerWarning.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);
      headerFuel.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);


      highScore.text = tempHighscore;
      highScore.transform.parent.parent.gameObject.SetActive(true);
      fuelBar.gameObject.SetActive(false);


      gameStarted = false;
      inOrbit = false;

      noFuel = false;
      lowFuel = false;
      playerGotLowFuel = false;
      SFXController.sfxManager.GetComponent<SFXController>().StopUILowFuel();
      testFuelTime = false;
      testLowFuel = false;

      currentFuelValue = 1;

      // Only the list is emptied here. StartScreen refills it with the new first planet.
      planetList.Clear();

      bossScaledProjectile_0 = 0;
      bossScaledProjectile_1 = 0;
      planetCount = 0;
      planetTarget = 0;
      orbitCount = 0;
      countText.text = orbitCount.ToString();

      coinGameTotal = 0;
      coinsCollected.text = coinGameTotal.ToString();

      gameOverCountText.text = orbitCount.ToString();

      fuelBar.value = currentFuelValue;

      Renderer rocketRenderer = rocket.GetComponent<Renderer>();
      rocketRenderer.material.color = rocketColor;

      playerRocketMaster.SetActive(true);

      DeathBox deathBoxScript = (DeathBox)deathBox.GetComponent(typeof(DeathBox));
      deathBoxScript.ResetGame();

      // Reset Continue Purchase Values for New Session
      coinContinueCount = 1;
      // Each new run gets one coin continue and one video continue, and both buttons are restored.
      videoContinueCount = 1;
      CloudOnce.Cloud.Storage.Save();
      EnableContinueWithCoins();
      EnableContinueWithVideo();
      // Subscribers run before StartScreen places the new first planet.
      RestartGame();
      StartScreen();
    }
  }

  /// <summary>
  /// In free flight, finds the nearest planet above the rocket and, when it is off screen, moves
  /// and rotates an arrow on the screen edge toward it.
  /// </summary>
  private void OffscreenIndicator()
  {
    if (gameStarted && !inOrbit)
    {

      // Keeps planetTarget inside the list after entries are removed elsewhere.
      if (planetList.Count < planetTarget)
      {
        planetTarget = planetList.Count;
      }
      float shortestPlanetDiff = Mathf.Infinity;
      float shipYPos = rocket.transform.position.y;
      // Cycle through to remove BrokenPlanet references from list
      for (int i = 0; i < planetList.Count; i++)
      {
        // Destroyed entries compare equal to null and are dropped here. Only planets strictly
        // above the rocket can become the target. With none above, the previous index is kept.
        if (planetList[i] == null)
        {
          planetList.RemoveAt(i);
        }
        else if (planetList[i] != null)
        {
          float planetYPos = planetList[i].transform.position.y;
          if ((planetYPos - shipYPos) > 0)
          {
            float distToRocket = planetYPos - shipYPos;
            if (distToRocket < shortestPlanetDiff)
            {
              shortestPlanetDiff = distToRocket;
              planetTarget = i;
            }
          }
        }
      }

      // An empty list or a stale index is only logged, and the arrow is left as it was.
      if (planetList.Count == 0 || planetTarget >= planetList.Count)
      {
        Debug.Log("planetList is out of whack!  count: " + planetList.Count + "     planetTarget: " + planetTarget);
      }
      else{
        if ((planetList[planetTarget] != null) && (Camera.main != null))
        {

          // CHECK IF TARGET PLANET IS ON SCREEN, HIDE ARROW FIND ON SCREEN
          indicatorLoc = Camera.main.WorldToViewportPoint(planetList[planetTarget].transform.position);
          // Viewport coordinates 0–1 on both axes mean the target is on screen, so the arrow
          // hides.
          if ((indicatorLoc.x >= 0.0f) && (indicatorLoc.x <= 1.0f) && (indicatorLoc.y >= 0.0f) && (indicatorLoc.y <= 1.0f))
          {
            planetIndicatorUI.SetActive(false);
          }
          else
          {
            planetIndicatorUI.SetActive(true);
            // The target point is moved to a −1..1 range centred on the screen. Dividing by twice
            // its larger component puts it on the square border and shifting back returns it to
            // 0–1. Example: viewport (0.5, 1.6) becomes (0, 2.2), then (0, 0.5), then (0.5, 1.0).
            onScreenIndicatorLoc = new Vector2(indicatorLoc.x - 0.5f, indicatorLoc.y - 0.5f) * 2f;
            float max = Mathf.Max(Mathf.Abs(onScreenIndicatorLoc.x), Mathf.Abs(onScreenIndicatorLoc.y));
            onScreenIndicatorLoc = (onScreenIndicatorLoc / (max * 2f)) + new Vector2(0.5f, 0.5f);
            // The point is kept within 10–90% of the width and 30–80% of the height. The example
            // above ends at mid-width, 80% up.
            Vector3 finalArrowLoc = new Vector3(Mathf.Clamp(onScreenIndicatorLoc.x, 0.1f, 0.9f) * Screen.width, Mathf.Clamp(onScreenIndicatorLoc.y, 0.3f, 0.8f) * Screen.height, 0);
            // The arrow moves a fraction of Time.deltaTime × 5 toward its spot each step, so it
            // glides instead of jumping.
            planetIndicatorUI.transform.position = Vector3.Lerp(planetIndicatorUI.transform.position, finalArrowLoc, Time.deltaTime * 5);
            GameObject arrowImage = planetIndicatorUI.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
            Vector3 anchor = new Vector3(0.5f, 0.5f, 0f);
            // The arrow faces from the screen centre toward the target, and its z angle is then
            // turned by 180° to match the image's orientation.
            arrowImage.transform.rotation = Quaternion.LookRotation(indicatorLoc - anchor, Vector3.forward);
            arrowImage.transform.eulerAngles = new Vector3(0f, 0f, arrowImage.transform.eulerAngles.z - 180);
          }
        }
      }
    }
  }
}
