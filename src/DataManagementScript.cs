/*
 * Keeps the player's saved progress in two stores side by side: the device keychain and CloudOnce
 * cloud variables. In the keychain, every entry is a string with a save timestamp in front of it.
 * The cloud variables hold typed coins, score, ship states and achievement flags. InitializeData
 * writes the same starting values to both stores, and the ship accessors turn a ship name plus a
 * stat name into the matching cloud variable for reads and writes. The keychain helpers store each
 * value as "timestamp;value" and strip the timestamp again on read, while other scripts reach the
 * live component through the static DMS_Instance that Awake assigns.
 */
using System;
using UnityEngine;
using FSG.iOSKeychain;

/// <summary>
/// A MonoBehaviour so it can sit in a scene and register itself in Awake; none of its methods run
/// per frame, they only act when another script calls them.
/// </summary>
public class DataManagementScript : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by every scene and instance; nothing in this class reads or changes
    /// it, so its value comes entirely from other scripts.
    /// </summary>
    public static bool dataLoaded;
    /// <summary>
    /// Static handle to the component, assigned in Awake; it stays null until some instance of this
    /// script has woken.
    /// </summary>
    public static DataManagementScript DMS_Instance { get; set; }
    /// <summary>
    /// Static connection flag that starts false; this class neither reads nor sets it.
    /// </summary>
    public static bool connectedToGameSparks = false;
    private void Awake() 
    {
    	// Each Awake overwrites the handle, so if two of these components exist, the one that woke
    	// last is the one DMS_Instance points to.
    	DMS_Instance = this;
    }  
    
    /// <summary>
    /// Sets the default values for any data value stored locally.
    /// </summary>
    public void InitializeData(){
        // Every write goes through SetKeychainValue, so each default is stored as a timestamp, a
        // semicolon and the text shown here, and numbers such as "0" are kept as strings. Calling
        // this method overwrites whatever progress was already in both stores with these starting
        // values.
        SetKeychainValue("CoinValue", "0");
        SetKeychainValue("HighScore", "0");

        // LOAD SHIP VARIABLES
        SetKeychainValue("rocketLocked", "unlocked");
        // Each ship has four keys built from its name: name + "Locked" with no underscore, and
        // name + "_VelLevel", "_TurnLevel" and "_FuelLevel". The rocket is the only ship whose
        // starting state is "unlocked", and every level starts at "1".
        SetKeychainValue("rocket_VelLevel", "1");
        SetKeychainValue("rocket_TurnLevel", "1");
        SetKeychainValue("rocket_FuelLevel", "1");

        // The remaining ships follow the same four-key pattern, all starting "locked" at level 1.
        // Adding a ship means adding its four keys here, its four cloud assignments below, and a
        // branch in each of the three ship accessors, because none of them has a generic lookup.
        SetKeychainValue("N_FighterLocked", "locked");
        SetKeychainValue("N_Fighter_VelLevel", "1");
        SetKeychainValue("N_Fighter_TurnLevel", "1");
        SetKeychainValue("N_Fighter_FuelLevel", "1");

        SetKeychainValue("MoltenCruiserLocked", "locked");
        SetKeychainValue("MoltenCruiser_VelLevel", "1");
        SetKeychainValue("MoltenCruiser_TurnLevel", "1");
        SetKeychainValue("MoltenCruiser_FuelLevel", "1");

        SetKeychainValue("FighterJetLocked", "locked");
        SetKeychainValue("FighterJet_VelLevel", "1");
        SetKeychainValue("FighterJet_TurnLevel", "1");
        SetKeychainValue("FighterJet_FuelLevel", "1");

        SetKeychainValue("Ship_Montana_03Locked", "locked");
        SetKeychainValue("Ship_Montana_03_VelLevel", "1");
        SetKeychainValue("Ship_Montana_03_TurnLevel", "1");
        SetKeychainValue("Ship_Montana_03_FuelLevel", "1");

        SetKeychainValue("Ship_Montana_02Locked", "locked");
        SetKeychainValue("Ship_Montana_02_VelLevel", "1");
        SetKeychainValue("Ship_Montana_02_TurnLevel", "1");
        SetKeychainValue("Ship_Montana_02_FuelLevel", "1");

        SetKeychainValue("Ship_Montana_00Locked", "locked");
        SetKeychainValue("Ship_Montana_00_VelLevel", "1");
        SetKeychainValue("Ship_Montana_00_TurnLevel", "1");
        SetKeychainValue("Ship_Montana_00_FuelLevel", "1");

        SetKeychainValue("Ship_Montana_01Locked", "locked");
        SetKeychainValue("Ship_Montana_01_VelLevel", "1");
        SetKeychainValue("Ship_Montana_01_TurnLevel", "1");
        SetKeychainValue("Ship_Montana_01_FuelLevel", "1");

        SetKeychainValue("Ship_Montana_04Locked", "locked");
        SetKeychainValue("Ship_Montana_04_VelLevel", "1");
        SetKeychainValue("Ship_Montana_04_TurnLevel", "1");
        SetKeychainValue("Ship_Montana_04_FuelLevel", "1");

        SetKeychainValue("Ship_BandolierLocked", "locked");
        SetKeychainValue("Ship_Bandolier_VelLevel", "1");
        SetKeychainValue("Ship_Bandolier_TurnLevel", "1");
        SetKeychainValue("Ship_Bandolier_FuelLevel", "1");

        SetKeychainValue("ShipSpiffLocked", "locked");
        SetKeychainValue("ShipSpiff_VelLevel", "1");
        SetKeychainValue("ShipSpiff_TurnLevel", "1");
        SetKeychainValue("ShipSpiff_FuelLevel", "1");

        SetKeychainValue("Ship_Fighter_BLocked", "locked");
        SetKeychainValue("Ship_Fighter_B_VelLevel", "1");
        SetKeychainValue("Ship_Fighter_B_TurnLevel", "1");
        SetKeychainValue("Ship_Fighter_B_FuelLevel", "1");

        // LOAD ACHIEVEMENT VARIABLES
        SetKeychainValue("achievement01Complete", "false");
        // Achievement flags are the text "false" in both stores rather than booleans, so they must
        // be compared as strings.
        SetKeychainValue("achievement02Complete", "false");
        SetKeychainValue("achievement03Complete", "false");
        SetKeychainValue("achievement04Complete", "false");
        SetKeychainValue("achievement05Complete", "false");
        SetKeychainValue("achievement06Complete", "false");
        SetKeychainValue("achievement07Complete", "false");
        SetKeychainValue("achievement08Complete", "false");
        SetKeychainValue("achievement09Complete", "false");
        SetKeychainValue("achievement10Complete", "false");
        SetKeychainValue("achievement11Complete", "false");
        SetKeychainValue("achievement12Complete", "false");
        SetKeychainValue("achievement13Complete", "false");
        SetKeychainValue("achievement14Complete", "false");
        SetKeychainValue("achievement15Complete", "false");
        SetKeychainValue("achievement16Complete", "false");
        // This is the only progress counter among the achievements; it is the string "0" here and
        // the integer 0 in the cloud block below.
        SetKeychainValue("achievement16Progress", "0");

        // INITIALIZE CLOUD ONCE VALUES
        CloudOnce.CloudVariables.CoinValue = 0;
        // Cloud variables are typed: coins, score and levels are integers, while locked states and
        // achievement flags stay strings, so the same value has different types in the two stores.
        // These lines only assign the CloudOnce variables; this method calls no cloud save.
        CloudOnce.CloudVariables.HighScore = 0;

        // LOAD SHIP VARIABLES
        CloudOnce.CloudVariables.rocketLocked = "unlocked";
        // Same per-ship layout as the keychain block: a string locked state followed by three
        // integer levels set to 1.
        CloudOnce.CloudVariables.rocket_VelLevel = 1;
        CloudOnce.CloudVariables.rocket_TurnLevel = 1;
        CloudOnce.CloudVariables.rocket_FuelLevel = 1;

        CloudOnce.CloudVariables.N_FighterLocked = "locked";
        CloudOnce.CloudVariables.N_Fighter_VelLevel = 1;
        CloudOnce.CloudVariables.N_Fighter_TurnLevel = 1;
        CloudOnce.CloudVariables.N_Fighter_FuelLevel = 1;

        CloudOnce.CloudVariables.MoltenCruiserLocked = "locked";
        CloudOnce.CloudVariables.MoltenCruiser_VelLevel = 1;
        CloudOnce.CloudVariables.MoltenCruiser_TurnLevel = 1;
        CloudOnce.CloudVariables.MoltenCruiser_FuelLevel = 1;

        CloudOnce.CloudVariables.FighterJetLocked = "locked";
        CloudOnce.CloudVariables.FighterJet_VelLevel = 1;
        CloudOnce.CloudVariables.FighterJet_TurnLevel = 1;
        CloudOnce.CloudVariables.FighterJet_FuelLevel = 1;

        CloudOnce.CloudVariables.Ship_Montana_03Locked = "locked";
        CloudOnce.CloudVariables.Ship_Montana_03_VelLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_03_TurnLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_03_FuelLevel = 1;

        CloudOnce.CloudVariables.Ship_Montana_02Locked = "locked";
        CloudOnce.CloudVariables.Ship_Montana_02_VelLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_02_TurnLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_02_FuelLevel = 1;

        CloudOnce.CloudVariables.Ship_Montana_00Locked = "locked";
        CloudOnce.CloudVariables.Ship_Montana_00_VelLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_00_TurnLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_00_FuelLevel = 1;

        CloudOnce.CloudVariables.Ship_Montana_01Locked = "locked";
        CloudOnce.CloudVariables.Ship_Montana_01_VelLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_01_TurnLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_01_FuelLevel = 1;

        CloudOnce.CloudVariables.Ship_Montana_04Locked = "locked";
        CloudOnce.CloudVariables.Ship_Montana_04_VelLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_04_TurnLevel = 1;
        CloudOnce.CloudVariables.Ship_Montana_04_FuelLevel = 1;

        CloudOnce.CloudVariables.Ship_BandolierLocked = "locked";
        CloudOnce.CloudVariables.Ship_Bandolier_VelLevel = 1;
        CloudOnce.CloudVariables.Ship_Bandolier_TurnLevel = 1;
        CloudOnce.CloudVariables.Ship_Bandolier_FuelLevel = 1;

        CloudOnce.CloudVariables.ShipSpiffLocked = "locked";
        CloudOnce.CloudVariables.ShipSpiff_VelLevel = 1;
        CloudOnce.CloudVariables.ShipSpiff_TurnLevel = 1;
        CloudOnce.CloudVariables.ShipSpiff_FuelLevel = 1;

        CloudOnce.CloudVariables.Ship_Fighter_BLocked = "locked";
        CloudOnce.CloudVariables.Ship_Fighter_B_VelLevel = 1;
        CloudOnce.CloudVariables.Ship_Fighter_B_TurnLevel = 1;
        CloudOnce.CloudVariables.Ship_Fighter_B_FuelLevel = 1;

        // LOAD ACHIEVEMENT VARIABLES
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
    /// Sets the given stat of the passed in ship in the cloud variables
    /// </summary>
    public void SetCloudOnceShipVariable(string shipName, string shipStat, string value) {
        // Rocket
        if(shipName == "rocket"){
            // Matching is exact and case-sensitive: the rocket is "rocket" in lower case, the
            // other ships use the prefixes from InitializeData, and the stats are "Locked",
            // "VelLevel", "TurnLevel" or "FuelLevel". An unrecognised ship or stat changes nothing
            // and raises no error. Every ship block is tested even after a match, but at most one
            // assignment can fire per call.
            if(shipStat == "Locked"){
                // The locked state is stored as raw text, so whatever string is passed becomes the
                // cloud value without any check against "locked" or "unlocked".
                CloudOnce.CloudVariables.rocketLocked = value;
            }
            if(shipStat == "VelLevel"){
                // Level stats go through int.Parse, so ("rocket", "VelLevel", "3") sets
                // rocket_VelLevel to 3. A value of "3.0" or an empty string throws FormatException
                // and null throws ArgumentNullException, and in each case the variable is left
                // unchanged.
                CloudOnce.CloudVariables.rocket_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel"){
                CloudOnce.CloudVariables.rocket_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel"){
                CloudOnce.CloudVariables.rocket_FuelLevel = int.Parse(value);
            }
        }

        // N_Fighter
        if(shipName == "N_Fighter"){
            // Each ship block differs only in which four cloud variables it touches, so a typo in
            // one name string here silently makes that ship unwritable.
            if(shipStat == "Locked"){
                CloudOnce.CloudVariables.N_FighterLocked = value;
            }
            if(shipStat == "VelLevel"){
                CloudOnce.CloudVariables.N_Fighter_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel"){
                CloudOnce.CloudVariables.N_Fighter_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel"){
                CloudOnce.CloudVariables.N_Fighter_FuelLevel = int.Parse(value);
            }
        }

        // MoltenCruiser
        if(shipName == "MoltenCruiser"){
            if(shipStat == "Locked"){
                CloudOnce.CloudVariables.MoltenCruiserLocked = value;
            }
            if(shipStat == "VelLevel"){
                CloudOnce.CloudVariables.MoltenCruiser_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel"){
                CloudOnce.CloudVariables.MoltenCruiser_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel"){
                CloudOnce.CloudVariables.MoltenCruiser_FuelLevel = int.Parse(value);
            }
        }

        // FighterJet
        if(shipName == "FighterJet"){
            if(shipStat == "Locked"){
                CloudOnce.CloudVariables.FighterJetLocked = value;
            }
            if(shipStat == "VelLevel"){
                CloudOnce.CloudVariables.FighterJet_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel"){
                CloudOnce.CloudVariables.FighterJet_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.FighterJet_FuelLevel = int.Parse(value);
            }
        }

        // Ship_Montana_03
        if(shipName == "Ship_Montana_03"){
            if(shipStat == "Locked"){
                CloudOnce.CloudVariables.Ship_Montana_03Locked = value;
            }
            if(shipStat == "VelLevel"){
                CloudOnce.CloudVariables.Ship_Montana_03_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel"){
                CloudOnce.CloudVariables.Ship_Montana_03_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel"){
                CloudOnce.CloudVariables.Ship_Montana_03_FuelLevel = int.Parse(value);
            }
        }

        // Ship_Montana_02
        if(shipName == "Ship_Montana_02") {
            if(shipStat == "Locked") {
                CloudOnce.CloudVariables.Ship_Montana_02Locked = value;
            }
            if(shipStat == "VelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_02_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel") {
                CloudOnce.CloudVariables.Ship_Montana_02_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_02_FuelLevel = int.Parse(value);
            }
        }

        // Ship_Montana_00
        if(shipName == "Ship_Montana_00") {
            if(shipStat == "Locked") {
                CloudOnce.CloudVariables.Ship_Montana_00Locked = value;
            }
            if(shipStat == "VelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_00_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel") {
                CloudOnce.CloudVariables.Ship_Montana_00_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_00_FuelLevel = int.Parse(value);
            }
        }

        // Ship_Montana_01
        if(shipName == "Ship_Montana_01") {
            if(shipStat == "Locked") {
                CloudOnce.CloudVariables.Ship_Montana_01Locked = value;
            }
            if(shipStat == "VelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_01_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel") {
                CloudOnce.CloudVariables.Ship_Montana_01_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_01_FuelLevel = int.Parse(value);
            }
        }

        // Ship_Montana_04
        if(shipName == "Ship_Montana_04") {
            if(shipStat == "Locked") {
                CloudOnce.CloudVariables.Ship_Montana_04Locked = value;
            }
            if(shipStat == "VelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_04_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel") {
                CloudOnce.CloudVariables.Ship_Montana_04_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.Ship_Montana_04_FuelLevel = int.Parse(value);
            }
        }

        // Ship_Bandolier
        if(shipName == "Ship_Bandolier") {
            if(shipStat == "Locked") {
                CloudOnce.CloudVariables.Ship_BandolierLocked = value;
            }
            if(shipStat == "VelLevel") {
                CloudOnce.CloudVariables.Ship_Bandolier_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel") {
                CloudOnce.CloudVariables.Ship_Bandolier_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.Ship_Bandolier_FuelLevel = int.Parse(value);
            }
        }

        // ShipSpiff
        if(shipName == "ShipSpiff") {
            if(shipStat == "Locked") {
                CloudOnce.CloudVariables.ShipSpiffLocked = value;
            }
            if(shipStat == "VelLevel") {
                CloudOnce.CloudVariables.ShipSpiff_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel") {
                CloudOnce.CloudVariables.ShipSpiff_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.ShipSpiff_FuelLevel = int.Parse(value);
            }
        }

        // Ship_Fighter_B
        if(shipName == "Ship_Fighter_B") {
            if(shipStat == "Locked") {
                CloudOnce.CloudVariables.Ship_Fighter_BLocked = value;
            }
            if(shipStat == "VelLevel") {
                CloudOnce.CloudVariables.Ship_Fighter_B_VelLevel = int.Parse(value);
            }
            if(shipStat == "TurnLevel") {
                CloudOnce.CloudVariables.Ship_Fighter_B_TurnLevel = int.Parse(value);
            }
            if(shipStat == "FuelLevel") {
                CloudOnce.CloudVariables.Ship_Fighter_B_FuelLevel = int.Parse(value);
            }
        }
    }

    /// <summary>
    /// Returns the locked state of the passed in ship
    /// </summary>
    public string GetCloudOnceShipVariableLocked(string shipName){
        // Rocket
        if(shipName == "rocket"){
            // Returns the cloud string exactly as stored, so whatever text
            // SetCloudOnceShipVariable last wrote for "Locked" reads back unchanged. Names match
            // with the same exact, case-sensitive comparison as the setter.
            return CloudOnce.CloudVariables.rocketLocked;
        }

        // N_Fighter
        if(shipName == "N_Fighter"){
            return CloudOnce.CloudVariables.N_FighterLocked;
        }

        // Molten_Cruiser
        if(shipName == "MoltenCruiser") {
            return CloudOnce.CloudVariables.MoltenCruiserLocked;
        }

        // FighterJet
        if(shipName == "FighterJet"){
            return CloudOnce.CloudVariables.FighterJetLocked;
        }

        // Ship_Montana_03
        if(shipName == "Ship_Montana_03") {
            return CloudOnce.CloudVariables.Ship_Montana_03Locked;
        }

        // Ship_Montana_02
        if(shipName == "Ship_Montana_02") {
            return CloudOnce.CloudVariables.Ship_Montana_02Locked;
        }

        // Ship_Montana_00
        if(shipName == "Ship_Montana_00") {
            return CloudOnce.CloudVariables.Ship_Montana_00Locked;
        }

        // Ship_Montana_01
        if(shipName == "Ship_Montana_01") {
            return CloudOnce.CloudVariables.Ship_Montana_01Locked;
        }

        // Ship_Montana_04
        if(shipName == "Ship_Montana_04") {
            return CloudOnce.CloudVariables.Ship_Montana_04Locked;
        }

        // Ship_Bandolier
        if(shipName == "Ship_Bandolier") {
            return CloudOnce.CloudVariables.Ship_BandolierLocked;
        }

        // ShipSpiff
        if(shipName == "ShipSpiff") {
            return CloudOnce.CloudVariables.ShipSpiffLocked;
        }

        // Ship_Fighter_B
        if(shipName == "Ship_Fighter_B") {
            return CloudOnce.CloudVariables.Ship_Fighter_BLocked;
        }

        // Any name without a branch, including null or a wrong case such as "Rocket", reads as
        // "locked", so a misspelled ship appears locked instead of causing an error.
        return "locked";
    }
    
    /// <summary>
    /// Gets the ship stat.
    /// </summary>
    /// <returns>The ship stat.</returns>
    /// <param name="shipName">Ship name.</param>
    /// <param name="shipStat">Ship stat.</param>
    public int GetCloudOnceShipVariableStat(string shipName, string shipStat) {
        // Rocket
        if(shipName == "rocket") {
            // Each ship block returns as soon as the stat matches. A stat outside the three level
            // names, including "Locked", falls through to that ship's own return 1.
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.rocket_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.rocket_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.rocket_FuelLevel;
            }
            // 1 is the starting level written by InitializeData, so an unknown stat looks the same
            // as a level that was never upgraded.
            return 1;
        }

        // N_Fighter
        if(shipName == "N_Fighter") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.N_Fighter_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.N_Fighter_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.N_Fighter_FuelLevel;
            }
            return 1;
        }

        // MoltenCruiser
        if(shipName == "MoltenCruiser") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.MoltenCruiser_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.MoltenCruiser_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.MoltenCruiser_FuelLevel;
            }
            return 1;
        }

        // FighterJet
        if(shipName == "FighterJet") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.FighterJet_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.FighterJet_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.FighterJet_FuelLevel;
            }
            return 1;
        }

        // Ship_Montana_03
        if(shipName == "Ship_Montana_03") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_03_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_03_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_03_FuelLevel;
            }
            return 1;
        }

        // Ship_Montana_02
        if(shipName == "Ship_Montana_02") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_02_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_02_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_02_FuelLevel;
            }
            return 1;
        }

        // Ship_Montana_00
        if(shipName == "Ship_Montana_00") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_00_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_00_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_00_FuelLevel;
            }
            return 1;
        }

        // Ship_Montana_01
        if(shipName == "Ship_Montana_01") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_01_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_01_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_01_FuelLevel;
            }
            return 1;
        }

        // Ship_Montana_04
        if(shipName == "Ship_Montana_04") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_04_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_04_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.Ship_Montana_04_FuelLevel;
            }
            return 1;
        }

        // Ship_Bandolier
        if(shipName == "Ship_Bandolier") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.Ship_Bandolier_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.Ship_Bandolier_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.Ship_Bandolier_FuelLevel;
            }
            return 1;
        }

        // ShipSpiff
        if(shipName == "ShipSpiff") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.ShipSpiff_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.ShipSpiff_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.ShipSpiff_FuelLevel;
            }
            return 1;
        }

        // Ship_Fighter_B
        if(shipName == "Ship_Fighter_B") {
            if(shipStat == "VelLevel") {
                return CloudOnce.CloudVariables.Ship_Fighter_B_VelLevel;
            }
            if(shipStat == "TurnLevel") {
                return CloudOnce.CloudVariables.Ship_Fighter_B_TurnLevel;
            }
            if(shipStat == "FuelLevel") {
                return CloudOnce.CloudVariables.Ship_Fighter_B_FuelLevel;
            }
            return 1;
        }

        // An unknown ship name also yields 1; for example ("Rocket", "VelLevel") returns 1
        // whatever the rocket's real level is, because of the capital R.
        return 1;
    }

    /// <summary>
    /// Prefixes the value with the current local time in DateTime's sortable "s" pattern
    /// (year-month-day, a T, then hours:minutes:seconds) and a semicolon. That pattern contains no
    /// semicolon, so the first ';' in the stored text always ends the timestamp.
    /// </summary>
    public void SetKeychainValue(string key, string value) {
        Keychain.SetValue(key, System.DateTime.Now.ToString("s") + ";" + value); 
    }

    /// <summary>
    /// Reverses SetKeychainValue: it reads the raw stored text and returns only the part after the
    /// timestamp.
    /// </summary>
    public string GetKeychainValue(string key) {
        // The raw text still carries the timestamp, e.g. a default rocket level reads as the
        // "s"-format stamp, a semicolon, then "1".
        string keyVal = Keychain.GetValue(key);
    
        // An empty raw value is returned unchanged. A value saved as "" also reads back as "",
        // because "stamp;" splits into the stamp and an empty second part.
        if (keyVal == string.Empty) {
            return keyVal;
        } else {
            // Split(';') cuts at every semicolon, so "stamp;value" gives two parts, with the
            // timestamp at index 0 and the value at index 1.
            string[] splitString = keyVal.Split(';');
        
            // Text with no semicolon, such as an entry not written through SetKeychainValue,
            // yields an empty string rather than the raw text.
            if (splitString.Length == 1) {
                return string.Empty;
            }
    
            // Only the piece between the first and second semicolon is returned, so a value saved
            // as "a;b" reads back as "a"; stored values must not contain semicolons.
            return splitString[1];
        }
    }
}
