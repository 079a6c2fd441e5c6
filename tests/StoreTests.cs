/*
 * Exercises the coin store against UnityPurchasing's test controls. ResetTestState clears earlier
 * purchase records, and AnswerNextPurchasePaid makes the next purchase succeed; purchases without
 * it fail. The tests check the product ids, the count-up of the coin text, the cloud save and
 * metaCoins, starting from the title, ship select and game over. Letters and Amounts are parallel:
 * index i pairs a button suffix with the coins that purchase grants.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The coin store and the billing stand-in.
public class StoreTests
{
    private static readonly string[] Letters = { "A", "B", "C", "D", "E" };
    /// <summary>
    /// The five amounts sum to 21900, so buying each one twice gives the 43800 checked at the end.
    /// </summary>
    private static readonly int[] Amounts = { 150, 750, 1800, 6200, 13000 };

    [Fact]
    public void StoreOpensFromTheTitleAndAnUnpaidAnswerGrantsNothing()
    {
        // The reset means PurchasesInitiated holds only this test's five ids, in click order.
        UnityPurchasing.ResetTestState();
        Menus.Title(1);
        TestScene.Run("click GameAddCoinsButton");
        Assert.True(Commands.Named("GameCoinPurchaseMenu").activeInHierarchy);
        // The Play button is hidden while the store menu is open.
        Assert.False(Commands.Named("PlayButton").activeInHierarchy);
        foreach (string letter in Letters)
        {
            TestScene.Run("click GameButtonPurchaseCoins_" + letter);
        }
        // The wait lets the failed answers arrive before the log lines are counted.
        TestScene.Run("wait 2");

        Assert.Equal(new[] { "gold_a", "gold_b", "gold_c", "gold_d", "gold_e" }, UnityPurchasing.PurchasesInitiated);
        // Each click leaves exactly one OnPurchaseFailed line.
        Assert.Equal(5, EngineHost.LogLines.FindAll(l => l.StartsWith("OnPurchaseFailed")).Count);
        Assert.Equal("0", TestScene.TextOf("CoinText"));
        Assert.Equal(0, CloudOnce.CloudVariables.CoinValue);
        TestScene.Run("click GameCoinPurchaseCloseButton");
        Assert.False(Commands.Named("GameCoinPurchaseMenu").activeInHierarchy);
        Assert.True(Commands.Named("PlayButton").activeInHierarchy);
    }

    [Fact]
    public void AStoreNotYetInitializedOpensTheNoConnectionDialogOfTheOpenStore()
    {
        // No seconds are run, so the store has not finished initializing when the buttons are
        // clicked.
        TestScene.Start(null, 0f);
        // One frame: the billing stand-in answers the initialization on the next one.
        TestScene.Run("wait 0.02", "click GameAddCoinsButton", "click GameButtonPurchaseCoins_A");
        Assert.True(Commands.Named("NoConnectionUI").activeInHierarchy);
        TestScene.Run("click NoConnectionCloseButton", "click GameCoinPurchaseCloseButton", "click ShipButton");
        // On ship select the buy method is called directly, and it opens that screen's own
        // no-connection dialog.
        IAPManager.Instance.BuyConsumable_B_Gold();
        Assert.True(Commands.Named("NoConnectionShipSelect").activeInHierarchy);
        Assert.False(Commands.Named("NoConnectionUI").activeInHierarchy);
    }

    [Fact]
    public void APaidAnswerGrantsEachAmountWithACountUpAndACloudSaveInGameAndOnShipSelect()
    {
        UnityPurchasing.ResetTestState();
        Menus.Title(1);
        int total = 0;
        for (int i = 0; i < 5; i++)
        {
            UnityPurchasing.AnswerNextPurchasePaid();
            TestScene.Run("click GameAddCoinsButton", "click GameButtonPurchaseCoins_" + Letters[i], "wait 0.8");
            // After 0.8 s the text is still counting up, strictly between the old and new totals;
            // for A, that is between 1 and 149.
            Assert.InRange(int.Parse(TestScene.TextOf("CoinText")), total + 1, total + Amounts[i] - 1);
            total += Amounts[i];
            // The cloud save already holds the full new total while the text is still counting.
            Assert.Contains("\"CoinValue\": " + total, Menus.SavedCloud());
            TestScene.Run("wait 1");
            Assert.Equal(total.ToString(), TestScene.TextOf("CoinText"));
            // A paid purchase closes the store menu.
            Assert.False(Commands.Named("GameCoinPurchaseMenu").activeInHierarchy);
        }

        TestScene.Run("click ShipButton");
        // These are called directly instead of through store clicks, in the same A to E order as
        // Amounts.
        System.Action[] buy = { IAPManager.Instance.BuyConsumable_A_Gold, IAPManager.Instance.BuyConsumable_B_Gold, IAPManager.Instance.BuyConsumable_C_Gold, IAPManager.Instance.BuyConsumable_D_Gold, IAPManager.Instance.BuyConsumable_E_Gold };
        for (int i = 0; i < 5; i++)
        {
            UnityPurchasing.AnswerNextPurchasePaid();
            buy[i]();
            TestScene.Run("wait 0.8");
            Assert.InRange(int.Parse(TestScene.TextOf("ShipSelectCoinText")), total + 1, total + Amounts[i] - 1);
            total += Amounts[i];
            Assert.Contains("\"CoinValue\": " + total, Menus.SavedCloud());
            TestScene.Run("wait 1");
            Assert.Equal(total.ToString(), TestScene.TextOf("ShipSelectCoinText"));
        }
        // Each of the five amounts was bought twice: 2 × 21900.
        Assert.Equal(43800, MetaPlayerVaribles.metaCoins);
    }

    [Fact]
    public void StoreOpensOnGameOverStopsTheCountdownAndClosingStartsItAgain()
    {
        UnityPurchasing.ResetTestState();
        Menus.Title(1);
        Menus.CrashRun();
        // The 1.5-second wait would change the countdown text if the open store did not hold it.
        TestScene.Run("click GameAddCoinsButton", "wait 1.5");
        Assert.True(Commands.Named("GameCoinPurchaseMenu").activeInHierarchy);
        string held = TestScene.TextOf("ContinueCountdownText");
        TestScene.Run("wait 5");
        Assert.Equal(held, TestScene.TextOf("ContinueCountdownText"));

        TestScene.Run("click GameCoinPurchaseCloseButton", "wait 0.5");
        // Closing the store restarts the countdown at 5 instead of resuming the held value.
        Assert.Equal("5", TestScene.TextOf("ContinueCountdownText"));
        Assert.True(Commands.Named("GameOverUI").activeInHierarchy);
    }
}
