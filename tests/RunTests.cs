/*
 * Plays runs through the host and checks the core loop: orbiting and ring hops, ejecting to the
 * next planet, turning and firing, fuel, pickups, shields, hazard planets, game over with its
 * continues, pause and restart. Play starts a scene, optionally on a folder prepared by
 * SavedCoinsFolder, and Until advances the loop frame by frame until a condition holds, which most
 * tests use instead of fixed waits. Controller state is read and written by reflection through
 * Field and SetField, and CrashIntoPlanet, Hop and GameOverShown are the shared steps.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// A run, fuel, pickups, the weapon, hazards, game over and continue, pause, and the rules they
// rest on.
public class RunTests
{
    private static GameController Game
    {
        get { return GameController.GC_Instance; }
    }

    private static PlayerController Player
    {
        // Looked up on each use because every Play builds a new scene with a new rocket.
        get { return Scene.rocketMaster.GetComponent<PlayerController>(); }
    }

    // A fresh install (or the given folder): the tutorial is switched off in the settings, then Play.
    private static void Play(int seed = 1, string dataDir = null)
    {
        // A null dataDir gives a fresh install; a folder from SavedCoinsFolder relaunches on its
        // saved values. Zero seconds are run here so the seed is set before the launch runs.
        TestScene.Start(dataDir, 0f);
        // TutorialEnableButton is the control the settings test uses to change TutorialSkip; after
        // the menu closes and half a second passes, Play starts the run.
        TestScene.Run("seed " + seed, "wait 8", "click OptionsButton", "wait 0.1", "click TutorialEnableButton", "click OptionsMenuCloseButton", "wait 0.5", "click PlayButton");
    }

    // Runs the loop until the condition holds (at most the given seconds); false if it never did.
    private static bool Until(System.Func<bool> condition, float seconds)
    {
        // The condition is checked before each frame and once more after the last, so one already
        // true returns without running a frame. With a frame time of 0.02, five seconds is about
        // 250 frames.
        for (float t = 0f; t < seconds; t += EngineHost.FrameTime)
        {
            if (condition())
            {
                return true;
            }
            EngineHost.RunFrame();
        }
        return condition();
    }

    private static T Field<T>(object target, string name)
    {
        // Looks up an instance field, public or not, by name on the object's runtime type; a wrong
        // name makes GetField return null and the call throw.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    private static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    private static int Count<T>() where T : Component
    {
        int n = 0;
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            // Counts components, not objects, across every object in the scene.
            n += go.GetComponents<T>().Length;
        }
        return n;
    }

    private static Vector3 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    private static string Tap(string control, Vector3 screen)
    {
        // Screen coordinates are truncated to whole pixels for the command text; down and up at
        // the same point make a tap.
        string at = " " + ((int)screen.x) + " " + ((int)screen.y);
        return TestScene.Run("down " + control + at, "up " + control + at);
    }

    [Fact]
    public void RocketOrbitsHopsRingsAndEjectsToTheNextPlanet()
    {
        Play();
        // The first orbit is on the outer ring, radius 2.03, with the planet count at 1.
        Assert.True(Until(() => PlayerController.inOrbit, 5f));
        Assert.Equal("1", TestScene.TextOf("CountText"));
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);

        // A tap on the planet's own screen point is inside the rings and moves one ring in, to
        // 1.73; a tap near the screen corner moves back out.
        Tap("OrbitControlUI", ScreenOf(PlayerController.center.position));
        Assert.Equal(1.73f, PlayerController.orbitRingRadius);
        Tap("OrbitControlUI", new Vector3(5f, 5f, 0f));
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);

        // A second finger inside the rings while the first rests outside them: its own point counts.
        var second = new UnityEngine.EventSystems.PointerEventData(null) { pointerId = 1, position = ScreenOf(PlayerController.center.position) };
        NewOrbitControl orbit = Commands.Named("OrbitControlUI").GetComponent<NewOrbitControl>();
        // The mouse sits outside the rings while the event carries the centre, so the drop to 1.73
        // comes from the event's position.
        Input.mousePosition = new Vector3(5f, 5f, 0f);
        orbit.OnPointerDown(second);
        orbit.OnPointerUp(second);
        Assert.Equal(1.73f, PlayerController.orbitRingRadius);
        // Returns to the outer ring before the eject.
        Tap("OrbitControlUI", new Vector3(5f, 5f, 0f));

        int planets = Game.planetCount;
        float cameraY = Camera.main.transform.position.y;
        TestScene.Run("click EjectButton");
        Assert.True(Until(() => !PlayerController.inOrbit, 5f));
        // Within 6 s the next orbit raises the count to 2 and more planets exist; a second later
        // the camera has risen over 2 units.
        Assert.True(Until(() => TestScene.TextOf("CountText") == "2", 6f));
        Assert.True(Game.planetCount > planets);
        TestScene.Run("wait 1");
        Assert.True(Camera.main.transform.position.y > cameraY + 2f);
    }

    [Fact]
    public void DragOnTheTurnControlTurnsAndATapFiresOnceEveryHalfSecond()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        TestScene.Run("click EjectButton");
        Until(() => !PlayerController.inOrbit, 5f);

        // Heading is the rocket root's x Euler angle; the drag must change it.
        float heading = Scene.rocketMaster.transform.eulerAngles.x;
        TestScene.Run("down TurnControlUI 500 800", "drag TurnControlUI 700 800", "wait 0.5", "up TurnControlUI 700 800");
        Assert.NotEqual(heading, Scene.rocketMaster.transform.eulerAngles.x, 0);

        Tap("TurnControlUI", new Vector3(500f, 800f, 0f));
        // Two taps in a row fire one bolt, since the second falls inside the cooldown.
        Tap("TurnControlUI", new Vector3(500f, 800f, 0f));
        Assert.Equal(1, Count<BoltController>());
        TestScene.Run("wait 0.1");
        // At 0.1 s the weapon button's fill is still under half, showing the recharge.
        Assert.True(Commands.Named("WeaponButton_Fill0").GetComponent<UnityEngine.UI.Image>().fillAmount < 0.5f);
        TestScene.Run("wait 0.5");
        Tap("TurnControlUI", new Vector3(500f, 800f, 0f));
        // After 0.6 s in all the next tap fires again; the first bolt still exists, so the count
        // is 2.
        Assert.Equal(2, Count<BoltController>());
    }

    // From the outer ring, three moves in: mid, inner, then the crash into the planet.
    private static void CrashIntoPlanet()
    {
        // From the outer ring, three MoveInOrbit calls go to mid, inner and then into the planet.
        Until(() => PlayerController.inOrbit, 5f);
        for (int i = 0; i < 3; i++)
        {
            Player.MoveInOrbit();
        }
    }

    private static bool GameOverShown()
    {
        GameObject over = Commands.Named("GameOverUI");
        // Game over counts as shown only with both the game-over panel and its continue dialog
        // active.
        return over.activeInHierarchy && Commands.Named("ContinueDialog").activeInHierarchy;
    }

    private static string SavedCoinsFolder(int coins, int best = 0)
    {
        // Builds a fresh install, writes the coins and best score, saves them to cloud.json and
        // returns the folder so Play can relaunch on it.
        TestScene.Start(null, 8f);
        CloudOnce.CloudVariables.CoinValue = coins;
        CloudOnce.CloudVariables.HighScore = best;
        CloudOnce.Cloud.Storage.Save();
        return EngineHost.DataDir;
    }

    [Fact]
    public void FuelDrainsWarnsBelowAFifthAndRunsOutAfterThreeWarnings()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        float before = Game.fuelBar.value;
        TestScene.Run("wait 1");
        // Drain in one second is 50 × 0.00075 = 0.0375 of the bar, checked to three decimals.
        Assert.Equal(before - 50 * 0.00075f, Game.fuelBar.value, 3);
        Assert.Equal("FUEL", TestScene.TextOf("FuelBar_Label"));

        // A private fuel value of 0.05, below a fifth of the bar, switches the label to WARNING
        // within 0.1 s.
        SetField(Game, "currentFuelValue", 0.05f);
        TestScene.Run("wait 0.1");
        Assert.Equal("WARNING", TestScene.TextOf("FuelBar_Label"));
        // A crystal spawned on the rocket is picked up at once, refuelling above 0.2 and clearing
        // the warning.
        Object.Instantiate(Game.crystalPickup, Scene.rocketMaster.transform.position, Quaternion.identity);
        TestScene.Run("wait 0.1");
        Assert.Equal("FUEL", TestScene.TextOf("FuelBar_Label"));
        Assert.True(Game.fuelBar.value > 0.2f);

        SetField(Game, "currentFuelValue", 0.01f);
        // At 0.01 the bar empties within a second; game over comes later than 2.5 s but within 4 s
        // after that.
        Assert.True(Until(() => Game.fuelBar.value == 0f, 1f));
        TestScene.Run("wait 2.5");
        Assert.False(GameOverShown());
        Assert.True(Until(GameOverShown, 1.5f));
    }

    [Fact]
    public void FuelDrainFollowsTheShipsFuelLevelAndConsumption()
    {
        string dir = SavedCoinsFolder(0);
        // The fuel level is saved into the folder before Play relaunches on it.
        CloudOnce.CloudVariables.rocket_FuelLevel = 5;
        CloudOnce.Cloud.Storage.Save();
        Play(1, dir);
        Until(() => PlayerController.inOrbit, 5f);
        float before = Game.fuelBar.value;
        TestScene.Run("wait 1");
        // With fuel level 5 the rate is ((5 − 1) × 5 + 45 − 120) / −100000 = −55 / −100000 =
        // 0.00055, so one second drains 50 × 0.00055 = 0.0275, checked to four decimals.
        Assert.Equal(before - 50 * (((5 - 1) * 5 + 45 - 120) / -100000f), Game.fuelBar.value, 4);
    }

    [Fact]
    public void CoinFliesToTheDisplayAndAShieldAbsorbsOneHit()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        // The base is taken net of this run's coins so that, whatever coinGameTotal becomes,
        // metaCoins must equal base plus it.
        int coins = MetaPlayerVaribles.metaCoins - GameController.coinGameTotal;
        Vector3 start = Scene.rocketMaster.transform.position;
        GameObject coin = Object.Instantiate(Game.coinPickup, start, Quaternion.identity);
        TestScene.Run("wait 1");
        // Within a second the coin has moved over a unit from its spawn point, and by three
        // seconds it is destroyed and counted.
        Assert.True(Vector3.Distance(coin.transform.position, start) > 1f);
        TestScene.Run("wait 2");
        Assert.True(coin == null);
        Assert.True(GameController.coinGameTotal >= 1);
        Assert.Equal(coins + GameController.coinGameTotal, MetaPlayerVaribles.metaCoins);

        Object.Instantiate(Game.shieldPickup, Scene.rocketMaster.transform.position, Quaternion.identity);
        TestScene.Run("wait 0.1");
        Assert.Equal(1, PlayerController.shieldLevel);
        // The shield's visual is the first child of the ship model.
        Assert.True(Scene.rocketMaster.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        // A volcanic hazard on the rocket spends the shield and hides it instead of ending the
        // run.
        Object.Instantiate(Game.VolcanicHazard, Scene.rocketMaster.transform.position, Quaternion.identity);
        TestScene.Run("wait 0.3");
        Assert.Equal(0, PlayerController.shieldLevel);
        Assert.False(Scene.rocketMaster.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.False(GameOverShown());
    }

    [Fact]
    public void MovingInFromTheInnerRingCrashesAfterTheGraceUnlessSetOrbitRescuesAndMovingOutFromTheOuterEjects()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        // From the outer ring MoveOutOrbit starts a transition while the ring radius stays 2.03.
        Player.MoveOutOrbit();
        Assert.True(PlayerController.orbitTransition);
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);

        // Each Play starts a new scene, so the three cases here are independent.
        Play();
        CrashIntoPlanet();
        // Three moves in leave the radius at 0.9; game over is not up at 0.2 s but is by 0.7 s,
        // which is the grace.
        Assert.Equal(0.9f, PlayerController.orbitRingRadius);
        TestScene.Run("wait 0.2");
        Assert.False(GameOverShown());
        Assert.True(Until(GameOverShown, 0.5f));

        Play();
        CrashIntoPlanet();
        TestScene.Run("wait 0.1");
        // SetOrbit within that grace puts the rocket on ring 1.43 and keeps it in orbit with no
        // game over a second later.
        Player.SetOrbit();
        Assert.Equal(1.43f, PlayerController.orbitRingRadius);
        TestScene.Run("wait 1");
        Assert.False(GameOverShown());
        Assert.True(PlayerController.inOrbit);
    }

    [Fact]
    public void AnOrbitedPlanetDestroyedDuringTheEjectLeavesTheLapAndEjectStateClear()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        // Waits up to 8 s for a full lap so the lap flag is set before the planet goes.
        Assert.True(Until(() => Field<bool>(Player, "rotation_360_CountComplete"), 8f));
        TestScene.Run("click EjectButton");
        // As a station shot down while the player orbits it: the planet root is destroyed.
        Object.Destroy(PlayerController.center.gameObject);
        // With the orbited planet destroyed during the eject, the rocket leaves orbit within a
        // second, and the transition, the lap flag and the lap total are all cleared.
        Assert.True(Until(() => !PlayerController.inOrbit, 1f));
        Assert.False(PlayerController.orbitTransition);
        Assert.False(Field<bool>(Player, "rotation_360_CountComplete"));
        Assert.Equal(0f, Field<float>(Player, "rotationTotal_b"));
    }

    [Fact]
    public void EjectLeavesOrbitOnlyAtTheExitWindow()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        // The centre is read after EjectOrbit but before the rocket leaves, so it is the planet
        // being left.
        Player.EjectOrbit();
        Transform planet = PlayerController.center;
        Assert.True(Until(() => !PlayerController.inOrbit, 5f));
        Vector3 offset = Scene.rocketMaster.transform.position - planet.position;
        // LookRotation of the vector from rocket back to planet gives the bearing; the exit must
        // be within 10 degrees of yaw 270 or 90, with a pitch of at most 10.
        Vector3 bearing = Quaternion.LookRotation(-offset).eulerAngles;
        bool forward = bearing.y >= 260f && bearing.y <= 280f;
        bool backward = bearing.y >= 80f && bearing.y <= 100f;
        Assert.True((forward || backward) && bearing.x <= 10f, bearing.ToString());
    }

    [Fact]
    public void GameOverOffersOneContinueWithCoinsThenTheTitleWithTheBest()
    {
        GooglePlayGames.PlayGamesPlatform.ResetTestState();
        // 110 saved coins pay for a coin continue and leave 60, so the continue costs 50.
        Play(1, SavedCoinsFolder(110));
        CrashIntoPlanet();
        Assert.True(Until(GameOverShown, 1f));
        Assert.True(Commands.Named("ContinuePurchaseCoins").GetComponent<UnityEngine.UI.Button>().interactable);

        TestScene.Run("click ContinuePurchaseCoins");
        Assert.Equal(60, MetaPlayerVaribles.metaCoins);
        Assert.Equal("RESUME IN", TestScene.TextOf("ResumeInText"));
        TestScene.Run("wait 3.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Commands.Named("GameOverUI").activeInHierarchy);
        // After the three-second countdown time runs again, the panel is gone and the ship model's
        // third child is active.
        Assert.True(Scene.rocketMaster.transform.GetChild(0).GetChild(2).gameObject.activeSelf);

        TestScene.Run("wait 3");
        CrashIntoPlanet();
        Assert.True(Until(GameOverShown, 1f));
        // The second crash in the same run finds the coin continue disabled; 9 s let the countdown
        // run out to the title, where the best of 1 is saved and reported.
        Assert.False(Commands.Named("ContinuePurchaseCoins").GetComponent<UnityEngine.UI.Button>().interactable);
        TestScene.Run("wait 9");
        Assert.Contains("PlayButton", Commands.Buttons());
        Assert.Equal("1", TestScene.TextOf("HighScoreText"));
        Assert.Equal(1, CloudOnce.CloudVariables.HighScore);
        Assert.Contains(GooglePlayGames.PlayGamesPlatform.ReportedScores, r => r.Value == 1);

        // The next run uses both continues; the third crash shows the debrief without them, and
        // Restart brings the title back.
        TestScene.Run("click PlayButton");
        CrashIntoPlanet();
        Assert.True(Until(GameOverShown, 1f));
        // Here the coin and video continues are each used once; 6.5 s cover each countdown before
        // the next crash.
        TestScene.Run("click ContinuePurchaseCoins", "wait 6.5");
        CrashIntoPlanet();
        Assert.True(Until(GameOverShown, 1f));
        TestScene.Run("click ContinuePurchaseVideo", "wait 6.5");
        CrashIntoPlanet();
        // With both used, the third crash shows NoContinueUI instead of the continue dialog.
        Assert.True(Until(() => Commands.Named("NoContinueUI").activeInHierarchy, 4f));
        TestScene.Run("click ButtonRestart");
        Assert.Contains("PlayButton", Commands.Buttons());
    }

    [Fact]
    public void VideoContinueWaitsForTheAdAndNotReadyOpensTheNoConnectionDialog()
    {
        // The advertisement flags are static, so they are reset before the test and in finally.
        UnityEngine.Advertisements.Advertisement.ResetTestState();
        UnityEngine.Advertisements.Advertisement.SimulateNotReady = true;
        try
        {
            Play();
            CrashIntoPlanet();
            Until(GameOverShown, 1f);
            TestScene.Run("click ContinuePurchaseVideo");
            Assert.True(Commands.Named("NoConnectionUI").activeInHierarchy);
            // Six seconds in the no-connection dialog do not end the game over; once ads are
            // ready, the video continue starts the countdown and disables its button.
            TestScene.Run("wait 6", "click NoConnectionCloseButton");
            Assert.True(GameOverShown());

            UnityEngine.Advertisements.Advertisement.SimulateNotReady = false;
            TestScene.Run("click ContinuePurchaseVideo", "wait 0.1");
            Assert.Equal("RESUME IN", TestScene.TextOf("ResumeInText"));
            Assert.False(Commands.Named("ContinuePurchaseVideo").GetComponent<UnityEngine.UI.Button>().interactable);
        }
        finally
        {
            UnityEngine.Advertisements.Advertisement.ResetTestState();
        }
    }

    [Fact]
    public void PauseStopsTimeAndClosingCountsThreeTwoOneOnUnscaledTime()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        TestScene.Run("click PauseButton", "wait 0.1");
        // Pause sets the time scale to 0 and opens the options menu.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Commands.Named("OptionsMenu").activeInHierarchy);
        Vector3 paused = Scene.rocketMaster.transform.position;

        // Closing starts a 3-2-1 count; 1.2 s in it shows 2 while the rocket has not moved, so the
        // count runs on unscaled time.
        TestScene.Run("click OptionsMenuCloseButton", "wait 1.2");
        Assert.Equal("RESUME IN", TestScene.TextOf("ResumeInText"));
        Assert.Equal("2", TestScene.TextOf("CountdownText"));
        Assert.Equal(paused, Scene.rocketMaster.transform.position);
        TestScene.Run("wait 2.5");
        Assert.Equal(1f, Time.timeScale);
        // 2.5 s later time runs again and the rocket has moved.
        Assert.NotEqual(paused, Scene.rocketMaster.transform.position);
    }

    // Leaves the orbited planet by the eject button and waits for the next orbit.
    private static bool Hop()
    {
        TestScene.Run("click EjectButton");
        // Each stage waits up to 6 s; false if either the exit or the next orbit never comes.
        return Until(() => !PlayerController.inOrbit, 6f) && Until(() => PlayerController.inOrbit, 6f);
    }

    private static string OrbitedBody()
    {
        // The orbited body's tag is read from the second child of the planet root.
        return PlayerController.center.GetChild(1).tag;
    }

    private static int CountTagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Length;
    }

    [Fact]
    public void HazardPlanetsComeEveryFewPlanetsAndBlackHolesPullInwardEachSecond()
    {
        Play(10);
        Until(() => PlayerController.inOrbit, 5f);
        // On seed 10 the first three planets are plain and the fourth is a black hole.
        for (int i = 1; i < 4; i++)
        {
            Assert.Equal("RootPlanet", OrbitedBody());
            Assert.True(Hop());
        }
        Assert.Equal("BlackHole", OrbitedBody());
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);
        TestScene.Run("wait 1.1");
        // The black hole moves the rocket in one ring after about a second, from 2.03 to 1.73.
        Assert.Equal(1.73f, PlayerController.orbitRingRadius);

        Assert.True(Hop());
        Assert.True(Hop());
        Assert.Equal("Volcanic", OrbitedBody());
        int hazards = CountTagged("Hazard");
        // Two more hops reach a volcanic planet, whose hazard count rises within 4.2 s.
        Assert.True(Until(() => CountTagged("Hazard") > hazards, 4.2f));
    }

    [Fact]
    public void AStationShotDownLeavesTheNextResetWhole()
    {
        Play(6);
        // Seed 6 with three ejects is the path to the space station used here.
        TestScene.Run("wait 3", "click EjectButton", "wait 4", "click EjectButton", "wait 4", "click EjectButton", "wait 1.3");
        // The clipAtPointCount value before firing is the base for the explosion count below.
        int explosions = AudioSource.clipAtPointCount;
        for (int i = 0; i < 20 && GameObject.Find("SpaceStation") != null; i++)
        {
            // Taps on the turn control fire; up to 20 taps half a second apart, stopping once the
            // station is gone.
            TestScene.Run("down TurnControlUI 576 400", "up TurnControlUI 576 400", "wait 0.5");
        }
        Assert.Null(GameObject.Find("SpaceStation"));
        // Bolts that reach the station while it explodes do not start its seven explosions again.
        Assert.Equal(explosions + 7, AudioSource.clipAtPointCount);
        // The run must still end and reach the title within 60 s with no exception logged.
        Assert.True(Until(() => Commands.Buttons().Contains("PlayButton"), 60f));
        Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TheDeathBoxEndsTheRunInOrbitAndAContinueAfterItsKillInFlightStopsTheShip()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        // Left in orbit, the rocket is reached by the death box within 40 s, which ends the run
        // and sets killedByDeathbox.
        Assert.True(Until(GameOverShown, 40f));
        Assert.True(GameController.killedByDeathbox);

        Play(1, SavedCoinsFolder(60));
        Until(() => PlayerController.inOrbit, 5f);
        TestScene.Run("click EjectButton");
        Until(() => !PlayerController.inOrbit, 5f);
        TestScene.Run("wait 0.5");
        // Moving the death box onto the rocket in flight kills it at once.
        Scene.deathBox.transform.position = Scene.rocketMaster.transform.position;
        Assert.True(Until(GameOverShown, 1f));
        TestScene.Run("click ContinuePurchaseCoins");
        // The coin continue clears the flag, stops the rocket, faces it at 270 degrees of yaw and
        // puts the death box back in line with the camera's x.
        Assert.False(GameController.killedByDeathbox);
        Assert.Equal(Vector3.zero, Scene.rocketMaster.GetComponent<Rigidbody>().velocity);
        Assert.Equal(new Vector3(0f, 270f, 0f), Scene.rocketMaster.transform.eulerAngles);
        Assert.Equal(Camera.main.transform.position.x, Scene.deathBox.transform.position.x, 3);
    }

    [Fact]
    public void RestartClearsTheLapTotalsAndTheShield()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        TestScene.Run("wait 3");
        // After 3 s of orbit the lap total is positive and a shield is then collected, so both
        // have something to clear.
        Assert.True(Field<float>(Player, "rotationTotal_b") > 0f);
        Object.Instantiate(Game.shieldPickup, Scene.rocketMaster.transform.position, Quaternion.identity);
        TestScene.Run("wait 0.1");
        Assert.Equal(1, PlayerController.shieldLevel);
        CrashIntoPlanet();
        Until(GameOverShown, 1f);

        TestScene.Run("click ButtonRestart");
        // Restart zeroes both lap totals and the shield level.
        Assert.Equal(0f, Field<float>(Player, "rotationTotal_b"));
        Assert.Equal(0f, Field<float>(Player, "rotationTotal_c"));
        Assert.Equal(0, PlayerController.shieldLevel);
    }

    [Fact]
    public void BestScoreIsSavedAndReportedOnlyWhenHigher()
    {
        GooglePlayGames.PlayGamesPlatform.ResetTestState();
        Play(1, SavedCoinsFolder(0, 5));
        CrashIntoPlanet();
        Until(GameOverShown, 1f);
        TestScene.Run("click ButtonRestart");
        // The run's score is below the saved best of 5, so the best stays 5 and no score is
        // reported.
        Assert.Equal(5, CloudOnce.CloudVariables.HighScore);
        Assert.Equal("5", TestScene.TextOf("HighScoreText"));
        Assert.Empty(GooglePlayGames.PlayGamesPlatform.ReportedScores);
    }

    [Fact]
    public void ClosingTheStoreAtGameOverTurnsTheCoinContinueBackOnFromFiftyCoins()
    {
        Play(1, SavedCoinsFolder(40));
        CrashIntoPlanet();
        Until(GameOverShown, 1f);
        UnityEngine.UI.Button coins = Commands.Named("ContinuePurchaseCoins").GetComponent<UnityEngine.UI.Button>();
        // With 40 coins the coin continue starts off.
        Assert.False(coins.interactable);
        TestScene.Run("click GameAddCoinsButton");
        // Coins are set to 60 while the store is open, as a purchase would; closing the store
        // rechecks them and turns the continue on.
        MetaPlayerVaribles.metaCoins = 60;
        TestScene.Run("click GameCoinPurchaseCloseButton");
        Assert.True(coins.interactable);
    }

    [Fact]
    public void TurnButtonsTurnTheShipSwappedInAtLaunch()
    {
        string dir = SavedCoinsFolder(0);
        PlayerPrefs.SetString("CurrentShip", "N_Fighter");
        // PlayerPrefs.Save writes the ship choice into the folder before Play relaunches on it.
        PlayerPrefs.Save();
        Play(1, dir);
        Until(() => PlayerController.inOrbit, 5f);
        TestScene.Run("click EjectButton");
        Until(() => !PlayerController.inOrbit, 5f);
        Transform ship = Scene.rocketMaster.transform.GetChild(0);
        Assert.Equal("N_Fighter(Clone)", ship.name);
        float heading = Scene.rocketMaster.transform.eulerAngles.x;
        float tilt = ship.localEulerAngles.y;

        // Holding RightButton for 0.3 s must change both the heading and the ship model's tilt.
        TestScene.Run("down RightButton 0 0", "wait 0.3");
        Assert.NotEqual(heading, Scene.rocketMaster.transform.eulerAngles.x, 0);
        Assert.NotEqual(tilt, ship.localEulerAngles.y, 0);
        TestScene.Run("up RightButton 0 0");
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void RestartEndsTheContinueCountdownSoTheNextRunIsNotResetAgain()
    {
        Play();
        CrashIntoPlanet();
        Until(GameOverShown, 1f);
        // Seven seconds after Play outlasts the countdown; the ship still flying and orbiting
        // shows the earlier game over's countdown did not reset this run.
        TestScene.Run("click ButtonRestart", "wait 0.5", "click PlayButton", "wait 7");
        Assert.True(Scene.rocketMaster.activeSelf);
        Assert.True(GameController.gameStarted);
        Assert.True(PlayerController.inOrbit);
    }

    [Fact]
    public void RestartWithinTheCameraMoveToAPlanetLetsTheTitleCameraDrift()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        TestScene.Run("click EjectButton");
        Until(() => !PlayerController.inOrbit, 5f);
        CrashIntoPlanet();
        Assert.True(Until(GameOverShown, 1f));
        // Restart comes during the camera move; the title camera must keep moving between 2 and 4
        // s after.
        TestScene.Run("click ButtonRestart", "wait 2");
        Vector3 before = Camera.main.transform.position;
        TestScene.Run("wait 2");
        Assert.NotEqual(before, Camera.main.transform.position);
        Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception"));
    }
}
