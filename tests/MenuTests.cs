/*
 * Holds the shared menu steps in Menus and the settings, credits, ship and leaderboard tests in
 * MenuTests. Every step goes through the host: Start or Restart builds the scene, Run takes text
 * commands such as seed, wait, click, down, up, drag, slide and show and returns their output, and
 * values are read back through Commands, TestScene.TextOf, the CloudOnce variables and
 * PlayerPrefs. Title and ToTitle bring a launch to a still title screen, CrashRun and EndRun drive
 * a run to game over and back, and SavedCloud and MusicLevel read saved and mixer state.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Shared steps of the menu and reward tests, all through the host's commands.
internal static class Menus
{
    // A fresh install at the title screen, the tutorial off and the daily quest panel closed.
    public static void Title(int seed)
    {
        // Zero seconds are run here so ToTitle can set the tutorial flag before the launch goes
        // on.
        TestScene.Start(null, 0f);
        ToTitle(seed);
    }

    // The launch of an already built scene (TestScene.Restart(0)) up to the title screen.
    public static void ToTitle(int seed)
    {
        // The flag must be written before the eight seconds of launch run, which is why Title
        // starts with a zero-second wait.
        PlayerPrefs.SetInt("TutorialSkip", 1);
        // Closing the daily quest panel last leaves the title buttons reachable for the clicks
        // that follow.
        TestScene.Run("seed " + seed, "wait 8", "click DailyQuestCloseButton");
    }

    // Plays a run that ends in the first planet: three taps inside the rings from the outer ring.
    public static void CrashRun()
    {
        TestScene.Run("click PlayButton", "wait 3");
        for (int i = 0; i < 3; i++)
        {
            // 576,1024 is taken as a point inside the rings; each tap moves one ring in, so from
            // the outer ring the third tap is the crash.
            TestScene.Run("down OrbitControlUI 576 1024", "up OrbitControlUI 576 1024", "wait 0.5");
        }
        TestScene.Run("wait 1");
        Assert.True(Commands.Named("GameOverUI").activeInHierarchy);
    }

    // Lets the continue countdown run out: the run resets and the title screen returns.
    public static void EndRun()
    {
        // 7.5 s outlasts the continue countdown, after which the run is reset and the Play button
        // shows again.
        TestScene.Run("wait 7.5");
        Assert.True(Commands.Named("PlayButton").activeInHierarchy);
    }

    // The cloud values as the last Cloud.Storage.Save() wrote them.
    public static string SavedCloud()
    {
        // Reads cloud.json from the current data folder, so values changed after the last save do
        // not show here.
        return System.IO.File.ReadAllText(System.IO.Path.Combine(EngineHost.DataDir, "cloud.json"));
    }

    public static float MusicLevel()
    {
        float level;
        // GetFloat returns false when the mixer has no exposed parameter of that name, so the
        // assert catches a renamed parameter before the level is used.
        Assert.True(Scene.musicMixer.GetFloat("volMusicMaster", out level));
        return level;
    }
}

// Settings and credits, the ship, and the leaderboard.
public class MenuTests
{
    [Fact]
    public void SlidersShowTheirPercentSetTheMusicAndCloseSavesThemForTheNextLaunch()
    {
        Menus.Title(1);
        // Each slider is set directly to a value from 0 to 1 and shown as a percentage: 0.5 as
        // 50%, 0.3 as 30%, and 0 on the music slider as OFF.
        TestScene.Run("click OptionsButton", "wait 0.1", "slide MasterVolumeSlider 0.5", "slide MusicVolumeSlider 0", "slide SFXVolumeSlider 0.3", "wait 0.1");

        Assert.Equal("50%", TestScene.TextOf("MasterVolumePercent"));
        Assert.Equal("OFF", TestScene.TextOf("MusicVolumePercent"));
        Assert.Equal("30%", TestScene.TextOf("SFXVolumePercent"));
        // With the music slider at 0 the mixer sits at -80; at 0.5 it is -30.
        Assert.Equal(-80f, Menus.MusicLevel());
        // The show command reports the last play of the button click sound, here at the SFX
        // slider's 0.3.
        Assert.Contains("last played sfxUIButtonClick at volume 0.3", TestScene.Run("show sfxUIButtonClick"));
        TestScene.Run("slide MusicVolumeSlider 0.5", "wait 0.1");
        Assert.Equal(-30f, Menus.MusicLevel());
        TestScene.Run("click TutorialEnableButton");
        // This button clears TutorialSkip, which ToTitle had set to 1, and shows its check mark.
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialSkip"));
        Assert.True(Commands.Named("TutorialCheck").activeInHierarchy);
        TestScene.Run("click OptionsMenuCloseButton");
        Assert.False(Commands.Named("OptionsMenu").activeSelf);

        // Restart launches again on the same data folder, so the mixer level and all three
        // percentages must come back from storage.
        TestScene.Restart(8f);
        Assert.Equal(-30f, Menus.MusicLevel());
        TestScene.Run("click OptionsButton", "wait 0.1");
        Assert.Equal("50%", TestScene.TextOf("MasterVolumePercent"));
        Assert.Equal("50%", TestScene.TextOf("MusicVolumePercent"));
        Assert.Equal("30%", TestScene.TextOf("SFXVolumePercent"));
    }

    [Fact]
    public void CreditsScrollPauseOnADragResume3sAfterAndCloseBringsBackEveryControl()
    {
        Menus.Title(1);
        Transform credits = Commands.Named("CreditsContainer").transform;
        // The credits are sampled 2.9 s after opening; one more second must raise the container,
        // so the scroll moves it up in local y.
        TestScene.Run("click OptionsButton", "wait 0.1", "click OptionsMenuCreditsButton", "wait 2.9");
        float top = credits.localPosition.y;
        TestScene.Run("wait 1");
        Assert.True(credits.localPosition.y > top);

        TestScene.Run("drag CreditsUI 576 1000", "up CreditsUI 576 1100");
        float paused = credits.localPosition.y;
        // A drag pauses the scroll: 2.9 s after release it has not moved, and by 3.4 s it has
        // started again.
        TestScene.Run("wait 2.9");
        Assert.Equal(paused, credits.localPosition.y);
        TestScene.Run("wait 0.5");
        Assert.True(credits.localPosition.y > paused);

        // A drag in the 3 s wait after a finished scroll, left midway: the credits scroll again.
        float bottom;
        // Samples every 0.2 s until two match, which is the end of the scroll; bottom is then its
        // final height.
        do
        {
            bottom = credits.localPosition.y;
            TestScene.Run("wait 0.2");
        }
        while (credits.localPosition.y != bottom);
        TestScene.Run("drag CreditsUI 576 1000");
        // The container is put halfway between its start and end while the finger is still down.
        credits.localPosition = new Vector3(0f, (top + bottom) / 2f, 0f);
        TestScene.Run("up CreditsUI 576 1100", "wait 3.5");
        // After release and 3.5 s the container is below the midpoint, so it did not stay where it
        // was left.
        Assert.True(credits.localPosition.y < (top + bottom) / 2f);

        TestScene.Run("click OptionsMenuCreditsCloseButton");
        Assert.False(Commands.Named("CreditsUI").activeSelf);
        string buttons = Commands.Buttons();
        // After closing the credits, the options buttons, a slider and the header must all be
        // back.
        foreach (string b in new[] { "TutorialEnableButton", "OptionsMenuCloseButton", "OptionsMenuCreditsButton" })
        {
            Assert.Contains(b, buttons);
        }
        Assert.True(Commands.Named("MasterVolumeSlider").activeInHierarchy);
        Assert.Equal("SETTINGS", TestScene.TextOf("SettingsHeaderText"));
    }

    [Fact]
    public void SavedShipStatsShowOnTheDebriefAndTheShipButtonOpensShipSelect()
    {
        TestScene.Start(null, 8f);
        PlayerPrefs.SetString("CurrentShip", "N_Fighter");
        CloudOnce.CloudVariables.N_Fighter_TurnLevel = 4;
        // Restarting with zero seconds lets ToTitle set its flags before the launch reads the
        // saved ship and turn level.
        TestScene.Restart(0f);
        Menus.ToTitle(1);
        Assert.Equal("N_Fighter(Clone)", Scene.rocketMaster.transform.GetChild(0).name);
        Assert.Equal(4, GlobalShipStats.shipTurnLevel);
        Menus.CrashRun();

        Assert.Equal("Tiger Fighter", TestScene.TextOf("ShipStatName"));
        // Levels show out of 5; the velocity level was never set, so it shows its default of 1.
        Assert.Equal("4/5", TestScene.TextOf("ShipStatTurn"));
        Assert.Equal("1/5", TestScene.TextOf("ShipStatVelocity"));
        // A ship picked while the game-over screen is up shows on the debrief at once.
        GameController.GC_Instance.ReplaceShip("rocket");
        // Space Rocket is the display name for the rocket id, whose turn level shows 1/5.
        Assert.Equal("Space Rocket", TestScene.TextOf("ShipStatName"));
        Assert.Equal("1/5", TestScene.TextOf("ShipStatTurn"));
        TestScene.Run("click ButtonRestart", "click ShipButton");
        Assert.True(Commands.Named("ShipSelectUI").activeInHierarchy);
        // Ship select turns off the main camera.
        Assert.False(Scene.mainCamera.gameObject.activeSelf);
        // A fresh install has no coins, shown as 0 on the ship select screen.
        Assert.Equal("0", TestScene.TextOf("ShipSelectCoinText"));
    }

    [Fact]
    public void ResetShipLevelsAndInitializeDataPutLevelsAndFlagsBackToDefaults()
    {
        TestScene.Start(null, 8f);
        DataManagementScript dms = DataManagementScript.DMS_Instance;
        // Ship values are set as strings through the same accessor the game uses; the level
        // getters return them as ints.
        dms.SetCloudOnceShipVariable("Ship_Bandolier", "VelLevel", "3");
        dms.SetCloudOnceShipVariable("Ship_Bandolier", "FuelLevel", "5");
        dms.SetCloudOnceShipVariable("Ship_Bandolier", "Locked", "unlocked");
        CloudOnce.CloudVariables.HighScore = 9;
        CloudOnce.CloudVariables.achievement05Complete = "true";
        CloudOnce.CloudVariables.CoinValue = 300;

        // ResetShipLevels puts every level checked here back to 1, clears the high score and the
        // achievement flag, and leaves the unlocked state alone.
        Scene.gameController.ResetShipLevels();
        Assert.Equal(1, dms.GetCloudOnceShipVariableStat("Ship_Bandolier", "VelLevel"));
        Assert.Equal(1, dms.GetCloudOnceShipVariableStat("Ship_Bandolier", "FuelLevel"));
        // The keychain key joins ship id and stat with an underscore, while the locked key below
        // has none.
        Assert.Equal("1", dms.GetKeychainValue("Ship_Bandolier_TurnLevel"));
        Assert.Equal(0, CloudOnce.CloudVariables.HighScore);
        Assert.Equal("false", CloudOnce.CloudVariables.achievement05Complete);
        Assert.Equal("unlocked", dms.GetCloudOnceShipVariableLocked("Ship_Bandolier"));

        // InitializeData goes further: it locks the ship again, keeps the starting rocket unlocked
        // and zeroes the coins in both the cloud value and the keychain.
        dms.InitializeData();
        Assert.Equal("locked", dms.GetCloudOnceShipVariableLocked("Ship_Bandolier"));
        Assert.Equal("locked", dms.GetKeychainValue("Ship_BandolierLocked"));
        Assert.Equal("unlocked", dms.GetCloudOnceShipVariableLocked("rocket"));
        Assert.Equal(0, CloudOnce.CloudVariables.CoinValue);
        Assert.Equal("0", dms.GetKeychainValue("CoinValue"));
    }

    [Fact]
    public void LeaderboardButtonShowsTheBoardAndANewBestIsReported()
    {
        // Recorded leaderboard calls are static, so they are cleared first.
        PlayGamesPlatform.ResetTestState();
        Menus.Title(1);
        TestScene.Run("click LeaderboardButton");
        Assert.Equal(new[] { "LEADERBOARD_ID" }, PlayGamesPlatform.LeaderboardsShown);

        Menus.CrashRun();
        TestScene.Run("click ButtonRestart");
        // The crash run scores 1, beating the fresh best of 0, so exactly one report of 1 is
        // recorded on restart.
        Assert.Equal(new[] { new KeyValuePair<string, long>("LEADERBOARD_ID", 1) }, PlayGamesPlatform.ReportedScores);
        Assert.Equal("1", TestScene.TextOf("HighScoreText"));
    }
}
