/*
 * Checks DataManagementScript's saved-data helpers on a fresh engine and data directory. The
 * keychain wrapper writes through FSG.iOSKeychain.Keychain and reads the value part back, and ship
 * settings are written and read through CloudOnce cloud variables that go by ship and stat.
 */
using UnityEngine;
using Xunit;

// Saved-data rules: keychain entries are "timestamp;value", ship values go by ship name and stat.
public class DataTests
{
    private static DataManagementScript LoadDataManager()
    {
        // A reset engine with a new data directory keeps values saved by earlier tests out; the
        // component is added before LoadScene runs.
        EngineHost.Reset();
        EngineHost.DataDir = TestScene.NewDataDir();
        DataManagementScript dms = new GameObject("DataManager").AddComponent<DataManagementScript>();
        EngineHost.LoadScene();
        return dms;
    }

    [Fact]
    public void KeychainStoresTimestampAndValueAndReadsTheValueBack()
    {
        DataManagementScript dms = LoadDataManager();
        dms.SetKeychainValue("CoinValue", "42");

        string stored = FSG.iOSKeychain.Keychain.GetValue("CoinValue");
        Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d;42$", stored);
        Assert.Equal("42", dms.GetKeychainValue("CoinValue"));
        // A key that was never written and an entry without the ';' separator both read back as an
        // empty string.
        Assert.Equal("", dms.GetKeychainValue("NeverWritten"));
        FSG.iOSKeychain.Keychain.SetValue("NoSeparator", "plain");
        Assert.Equal("", dms.GetKeychainValue("NoSeparator"));
    }

    [Fact]
    public void ShipStatsRoundTripThroughCloudVariablesByShipAndStat()
    {
        DataManagementScript dms = LoadDataManager();
        dms.SetCloudOnceShipVariable("Ship_Bandolier", "TurnLevel", "4");
        dms.SetCloudOnceShipVariable("Ship_Bandolier", "Locked", "unlocked");

        Assert.Equal(4, dms.GetCloudOnceShipVariableStat("Ship_Bandolier", "TurnLevel"));
        Assert.Equal(4, CloudOnce.CloudVariables.Ship_Bandolier_TurnLevel);
        // A stat that was never set reads as 1, and an unknown ship reads as 1 for its stats and
        // "locked".
        Assert.Equal(1, dms.GetCloudOnceShipVariableStat("Ship_Bandolier", "VelLevel"));
        Assert.Equal("unlocked", dms.GetCloudOnceShipVariableLocked("Ship_Bandolier"));
        Assert.Equal(1, dms.GetCloudOnceShipVariableStat("NoSuchShip", "VelLevel"));
        Assert.Equal("locked", dms.GetCloudOnceShipVariableLocked("NoSuchShip"));
    }
}
