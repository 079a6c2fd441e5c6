/*
 * Launches the game through TestScene and checks the title screen, the defaults of a fresh
 * install, a refused Google Play sign-in, and saved values surviving a relaunch on the same data
 * folder. AssertTitleScreen is the shared check for all three launches.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Launch to the title screen, and saved data kept in the data folder.
public class LaunchTests
{
    private static void AssertTitleScreen()
    {
        Assert.False(Commands.Named("LoadScreen").activeInHierarchy);
        // Buttons returns one string, so each Assert.Contains below is a substring check on it.
        string buttons = Commands.Buttons();
        foreach (string b in new[] { "PlayButton", "ShipButton", "OptionsButton", "DailyQuestButton", "LeaderboardButton", "GameAddCoinsButton" })
        {
            Assert.Contains(b, buttons);
        }
        // On the title screen the first planet sits at the world origin.
        Assert.Equal(Vector3.zero, GameController.GC_Instance.planetList[0].transform.position);
    }

    [Fact]
    public void FreshInstallLoadsToTitleWithZeroCoinsAndThreeQuests()
    {
        TestScene.Start(null, 8f);

        Assert.True(DataManagementScript.dataLoaded);
        AssertTitleScreen();
        Assert.Equal("0", TestScene.TextOf("CoinText"));
        Assert.Equal("0", TestScene.TextOf("HighScoreText"));
        for (int i = 0; i < 3; i++)
        {
            Assert.NotEqual("", TestScene.TextOf("DailyQuest0" + i + "TitleText"));
            Assert.StartsWith("0/", TestScene.TextOf("DailyQuest0" + i + "ProgressText"));
        }
        Assert.Equal("rocket(Clone)", Scene.rocketMaster.transform.GetChild(0).name);
    }

    [Fact]
    public void RefusedSignInStillReachesTheTitle()
    {
        // The sign-in flags are static, so they are reset before the test and again in finally,
        // keeping a refusal from reaching later tests.
        PlayGamesPlatform.ResetTestState();
        PlayGamesPlatform.RefuseSignIn = true;
        try
        {
            TestScene.Start(null, 8f);
            AssertTitleScreen();
            Assert.NotEqual("", TestScene.TextOf("DailyQuest00TitleText"));
        }
        finally
        {
            PlayGamesPlatform.ResetTestState();
        }
    }

    [Fact]
    public void SecondRunOnTheSameFolderRestoresCoinsBestShipAndQuests()
    {
        TestScene.Start(null, 8f);
        string quest = TestScene.TextOf("DailyQuest01TitleText");
        // Values are changed in memory after the first launch; Restart then relaunches on the same
        // data folder, so the asserts show they were stored and read back.
        CloudOnce.CloudVariables.CoinValue = 120;
        CloudOnce.CloudVariables.HighScore = 7;
        CloudOnce.CloudVariables.N_Fighter_VelLevel = 3;
        PlayerPrefs.SetString("CurrentShip", "N_Fighter");

        TestScene.Restart(8f);

        Assert.Equal("120", TestScene.TextOf("CoinText"));
        Assert.Equal("7", TestScene.TextOf("HighScoreText"));
        Assert.Equal("N_Fighter(Clone)", Scene.rocketMaster.transform.GetChild(0).name);
        // The saved ship id maps to this display name and brings its stored velocity level with
        // it.
        Assert.Equal("Tiger Fighter", GlobalShipStats.shipName);
        Assert.Equal(3, GlobalShipStats.shipVelLevel);
        Assert.Equal(quest, TestScene.TextOf("DailyQuest01TitleText"));
    }
}
