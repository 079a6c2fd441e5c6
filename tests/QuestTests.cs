/*
 * Checks daily quests through launches that seed stored quest values: which quests are rolled or
 * restored for a date, their titles, progress and rewards, and how completion pays coins after a
 * run. LaunchWithQuests and the date tests write CloudOnce values after a first launch and
 * relaunch on the same folder, so the game reads them as saved state. Progress is driven either by
 * calling DailyQuestController directly or by playing a run with Menus.CrashRun.
 */
using UnityEngine;
using Xunit;

// Daily quests.
public class QuestTests
{
    private static string Today()
    {
        // Local date in the same year-month-day form the game stores in DailyQuestTime, so a
        // stored value equal to this counts as the same day.
        return System.DateTime.Now.ToString("yyyy-MM-dd");
    }

    // A second launch of a fresh install with today's stored quests set to these numbers.
    private static void LaunchWithQuests(int seed, int q0, int q1, int q2)
    {
        TestScene.Start(null, 8f);
        CloudOnce.CloudVariables.DailyQuestTime = Today();
        CloudOnce.CloudVariables.DailyQuestNumber00 = q0;
        CloudOnce.CloudVariables.DailyQuestNumber01 = q1;
        CloudOnce.CloudVariables.DailyQuestNumber02 = q2;
        // Restarting with zero seconds lets ToTitle set its flags first; with today's date stored,
        // the launch restores these quest numbers instead of rolling new ones.
        TestScene.Restart(0f);
        Menus.ToTitle(seed);
    }

    [Fact]
    public void QuestMenuOpensAndAQuestDoneInARunShowsItsRewardAfterTheRun()
    {
        // Seed 6 makes the first planet a moon; quest 8 is "Crash into the moon".
        LaunchWithQuests(6, 8, 12, 25);
        Assert.Equal("Planet_Moon(Clone)", GameController.GC_Instance.planetList[0].transform.GetChild(1).name);
        TestScene.Run("click DailyQuestButton");
        Assert.Equal("Lunacy!", TestScene.TextOf("DailyQuest00TitleText"));
        // This quest needs one crash into the moon, so it starts at 0/1.
        Assert.Equal("0/1", TestScene.TextOf("DailyQuest00ProgressText"));
        TestScene.Run("click DailyQuestCloseButton");
        Assert.False(Commands.Named("DailyQuestUI").activeSelf);

        Menus.CrashRun();
        // The slot already shows COMPLETE on the game-over screen, before the reward is paid.
        Assert.Equal("COMPLETE", Commands.Named("DailyQuest00ProgressText").GetComponent<UnityEngine.UI.Text>().text);
        Menus.EndRun();
        TestScene.Run("wait 0.8");
        Assert.True(Commands.Named("DailyQuestCompleteUI").activeSelf);
        int counting = int.Parse(TestScene.TextOf("CoinText"));
        // 0.8 s after the title returns, the coin display is still counting up to the reward, so
        // only a value from 1 to 9 is allowed here.
        Assert.InRange(counting, 1, 9);
        TestScene.Run("wait 1.5");
        Assert.Equal("10", TestScene.TextOf("CoinText"));
        Assert.Equal("10", TestScene.TextOf("DailyQuestCompleteRewardText"));
        // DailyQuestComplete00 set to 1 marks slot 0 as paid.
        Assert.Equal(1, CloudOnce.CloudVariables.DailyQuestComplete00);

        TestScene.Run("click DailyQuestCompleteCloseButton");
        Assert.False(Commands.Named("DailyQuestCompleteUI").activeSelf);
        // The reward reaches the saved cloud file once the completion screen is closed.
        Assert.Contains("\"CoinValue\": 10", Menus.SavedCloud());
    }

    [Fact]
    public void ANewDateRollsThreeQuestsAndTheSameDateRestoresThemWithProgress()
    {
        TestScene.Start(null, 8f);
        // A stored date in the past makes this launch a new day.
        CloudOnce.CloudVariables.DailyQuestTime = "2000-01-01";
        CloudOnce.CloudVariables.DailyQuestProgress02 = 3;
        TestScene.Restart(0f);
        Menus.ToTitle(1);
        // The new day stores today's date and zeroes the progress carried over.
        Assert.Equal(Today(), CloudOnce.CloudVariables.DailyQuestTime);
        Assert.Equal(0, CloudOnce.CloudVariables.DailyQuestProgress02);
        TestScene.Run("click DailyQuestButton");
        Assert.StartsWith("0/", TestScene.TextOf("DailyQuest02ProgressText"));

        // These writes come after the previous launch stored today's date, so the next launch is
        // the same day and keeps them.
        CloudOnce.CloudVariables.DailyQuestNumber01 = 14;
        CloudOnce.CloudVariables.DailyQuestProgress01 = 3;
        TestScene.Restart(0f);
        Menus.ToTitle(2);
        TestScene.Run("click DailyQuestButton");
        Assert.Equal("Stardust", TestScene.TextOf("DailyQuest01TitleText"));
        // Quest 14 needs 5, so stored progress 3 shows as 3/5 with slot 1's reward of 25.
        Assert.Equal("3/5", TestScene.TextOf("DailyQuest01ProgressText"));
        Assert.Equal("25", TestScene.TextOf("DailyQuest01RewardText"));
    }

    [Fact]
    public void AStoredDateAheadOfTodayIsNotANewDay()
    {
        TestScene.Start(null, 8f);
        CloudOnce.CloudVariables.DailyQuestTime = "2999-01-01";
        CloudOnce.CloudVariables.DailyQuestNumber01 = 14;
        CloudOnce.CloudVariables.DailyQuestProgress01 = 3;
        TestScene.Restart(8f);

        // A stored date later than today leaves the date, quest and progress untouched and logs a
        // message instead of rolling new quests.
        Assert.Equal("2999-01-01", CloudOnce.CloudVariables.DailyQuestTime);
        Assert.Equal(14, CloudOnce.CloudVariables.DailyQuestNumber01);
        Assert.Equal(3, CloudOnce.CloudVariables.DailyQuestProgress01);
        Assert.Contains(EngineHost.LogLines, l => l.Contains("Current Date is Earlier than quest date"));
    }

    [Fact]
    public void EachSlotDrawsFromItsRewardTier()
    {
        Menus.Title(3);
        TestScene.Run("click DailyQuestButton");
        for (int i = 0; i < 100; i++)
        {
            // Each call rolls all three slots again; 100 rolls check that each stays in its range:
            // 0 to 9 pays 10, 10 to 19 pays 25, 20 to 27 pays 50.
            DailyQuestController.Instance.UpdateDailyQuests();
            Assert.InRange(CloudOnce.CloudVariables.DailyQuestNumber00, 0, 9);
            Assert.InRange(CloudOnce.CloudVariables.DailyQuestNumber01, 10, 19);
            Assert.InRange(CloudOnce.CloudVariables.DailyQuestNumber02, 20, 27);
            Assert.Equal("10", TestScene.TextOf("DailyQuest00RewardText"));
            Assert.Equal("25", TestScene.TextOf("DailyQuest01RewardText"));
            Assert.Equal("50", TestScene.TextOf("DailyQuest02RewardText"));
        }
    }

    [Fact]
    public void ProgressStopsAtItsTargetAndACompletedQuestCountsOnceThenTheNextScreenShows()
    {
        // Quest 14: destroy 5 asteroids (25 coins); quest 25: kill 3 enemy fighters (50 coins).
        LaunchWithQuests(1, 3, 14, 25);
        // Seven asteroids against a target of 5: progress must stop at 5, as asserted after the
        // run.
        for (int i = 0; i < 7; i++)
        {
            DailyQuestController.Instance.DestroyAsteroid();
        }
        for (int i = 0; i < 3; i++)
        {
            DailyQuestController.Instance.KillFighters();
        }
        Menus.CrashRun();
        // metaCoins is read after the crash but before any reward is paid, so it is the base for
        // both rewards.
        int coins = MetaPlayerVaribles.metaCoins;
        Menus.EndRun();
        TestScene.Run("wait 2");
        Assert.Equal(5, CloudOnce.CloudVariables.DailyQuestProgress01);
        Assert.Equal("Stardust", TestScene.TextOf("DailyQuestCompleteTitleText"));
        // The first completion screen is slot 1's quest, paying 25.
        Assert.Equal((coins + 25).ToString(), TestScene.TextOf("CoinText"));

        TestScene.Run("click DailyQuestCompleteCloseButton", "wait 2.5");
        // Closing it saves the 25 and, 2.5 s later, shows slot 2's quest; the coin text is then
        // base plus 25 and 50, that is plus 75.
        Assert.Contains("\"CoinValue\": " + (coins + 25), Menus.SavedCloud());
        Assert.Equal("The Last Starfighter", TestScene.TextOf("DailyQuestCompleteTitleText"));
        Assert.Equal((coins + 75).ToString(), TestScene.TextOf("CoinText"));
        TestScene.Run("click DailyQuestCompleteCloseButton");

        // One more asteroid after the quest is done: the next run shows no completion screen and
        // pays nothing, and progress stays at 5.
        DailyQuestController.Instance.DestroyAsteroid();
        Menus.CrashRun();
        coins = MetaPlayerVaribles.metaCoins;
        Menus.EndRun();
        TestScene.Run("wait 2");
        Assert.False(Commands.Named("DailyQuestCompleteUI").activeSelf);
        Assert.Equal(5, CloudOnce.CloudVariables.DailyQuestProgress01);
        Assert.Equal(coins, MetaPlayerVaribles.metaCoins);
    }

    [Fact]
    public void PerRunQuestsStartAgainOnRestartWhileOthersKeepTheirProgress()
    {
        // Quest 3: kill 10 cows (kept all day); quest 10: collect 20 fuel in a run.
        LaunchWithQuests(1, 3, 10, 25);
        // Four of each: the cow quest counts toward 10 and the fuel quest toward 20.
        for (int i = 0; i < 4; i++)
        {
            DailyQuestController.Instance.DestroyCow();
            DailyQuestController.Instance.CollectFuel();
        }
        Assert.Equal("4/20", Commands.Named("DailyQuest01ProgressText").GetComponent<UnityEngine.UI.Text>().text);
        Menus.CrashRun();
        Menus.EndRun();
        TestScene.Run("click DailyQuestButton");
        // After the run the cow quest keeps 4/10, while the per-run fuel quest is back to 0/20,
        // both on screen and in storage.
        Assert.Equal("4/10", TestScene.TextOf("DailyQuest00ProgressText"));
        Assert.Equal("0/20", TestScene.TextOf("DailyQuest01ProgressText"));
        Assert.Equal(4, CloudOnce.CloudVariables.DailyQuestProgress00);
        Assert.Equal(0, CloudOnce.CloudVariables.DailyQuestProgress01);
    }
}
