using GooglePlayGames;
using UnityEngine;
using Xunit;

// Achievements.
public class AchievementTests
{
    [Fact]
    public void FirstOrbitShowsTheBannerAndVideoCountsTheRewardUpAndSavesAndReportsTheUnlock()
    {
        PlayGamesPlatform.ResetTestState();
        Menus.Title(1);
        // The assertions below expect the first orbit and its banner to have happened within these
        // seven seconds after Play.
        TestScene.Run("click PlayButton", "wait 7");

        Assert.Equal("Orbit Your First Planet", TestScene.TextOf("AchievementText"));
        Assert.Equal("50", TestScene.TextOf("AchievementRewardValue"));
        Assert.Contains("VideoPlayer playing", TestScene.Run("show AchievementVideo"));
        Assert.Equal("true", CloudOnce.CloudVariables.achievement01Complete);
        Assert.Equal("true", DataManagementScript.DMS_Instance.GetKeychainValue("achievement01Complete"));
        // The unlock is reported to Play Games as full progress, 100.
        Assert.Equal(100, PlayGamesPlatform.ReportedProgress["ACHIEVEMENT_01_ID"]);
        // Right after the unlock the coin label still lags behind metaCoins; 1.5 s later it has
        // counted up to the new total, the run's coins plus the 50 reward.
        Assert.True(int.Parse(TestScene.TextOf("CoinText")) < MetaPlayerVaribles.metaCoins);
        TestScene.Run("wait 1.5");
        Assert.Equal(50 + GameController.coinGameTotal, MetaPlayerVaribles.metaCoins);
        Assert.Equal(MetaPlayerVaribles.metaCoins.ToString(), TestScene.TextOf("CoinText"));
    }

    [Fact]
    public void EachThresholdUnlocksOnceAndASecondUnlockWaitsItsTurn()
    {
        Menus.Title(1);
        // 29 coins stay under achievement09's threshold of 30; 41 more make 70, past both 30 and
        // achievement10's 60, so both unlock in the same run.
        for (int i = 0; i < 29; i++)
        {
            AchievementController.Instance.CollectCoin();
        }
        Assert.Equal("false", CloudOnce.CloudVariables.achievement09Complete);
        for (int i = 0; i < 41; i++)
        {
            AchievementController.Instance.CollectCoin();
        }
        Assert.Equal("true", CloudOnce.CloudVariables.achievement09Complete);
        Assert.Equal("true", CloudOnce.CloudVariables.achievement10Complete);

        // The two banners queue: the first shows after 1.5 s and is gone 5 s later with its 50
        // credited; the second appears only within the next 7 s and pays 100, which brings
        // metaCoins to 150.
        TestScene.Run("wait 1.5");
        Assert.Equal("Collect 30 Coins In A Run", TestScene.TextOf("AchievementText"));
        TestScene.Run("wait 5");
        Assert.Null(TestScene.TextOf("AchievementText"));
        Assert.Equal(50, MetaPlayerVaribles.metaCoins);
        TestScene.Run("wait 7");
        Assert.Equal("Collect 60 Coins In A Run", TestScene.TextOf("AchievementText"));
        Assert.Equal("100", TestScene.TextOf("AchievementRewardValue"));
        TestScene.Run("wait 8");
        Assert.Null(TestScene.TextOf("AchievementText"));
        Assert.Equal(150, MetaPlayerVaribles.metaCoins);
    }

    [Fact]
    public void BossKillsTowardAchievement16AddUpAcrossRunsAndLaunches()
    {
        PlayGamesPlatform.ResetTestState();
        Menus.Title(1);
        // Two boss kills in separate runs of one launch add up to 2 of 5, which is reported as 40;
        // achievement15 is complete by then too.
        AchievementController.Instance.DestroyObject("EnemyBoss");
        Menus.CrashRun();
        Menus.EndRun();
        AchievementController.Instance.DestroyObject("EnemyBoss");
        Assert.Equal(40, PlayGamesPlatform.ReportedProgress["ACHIEVEMENT_16_ID"]);
        Assert.Equal(2, CloudOnce.CloudVariables.achievement16Progress);
        Assert.Equal("true", CloudOnce.CloudVariables.achievement15Complete);

        // The restart keeps the count, so three more kills make 5: the report reaches 100,
        // achievement16 unlocks and its banner pays 150.
        TestScene.Restart(0f);
        Menus.ToTitle(1);
        for (int i = 0; i < 3; i++)
        {
            AchievementController.Instance.DestroyObject("EnemyBoss");
        }
        Assert.Equal(100, PlayGamesPlatform.ReportedProgress["ACHIEVEMENT_16_ID"]);
        Assert.Equal("true", CloudOnce.CloudVariables.achievement16Complete);
        TestScene.Run("wait 1.5");
        Assert.Equal("Destroy Enemy Mothership 5 times", TestScene.TextOf("AchievementText"));
        Assert.Equal("150", TestScene.TextOf("AchievementRewardValue"));
    }
}
