/*
 * Exposes the game's saved progress as static properties, each of which forwards its get and set
 * to one CloudOnce wrapper object held in a private static readonly field. Each field pairs a
 * string identifier with a default value. All fields except the coin balance also take a
 * PersistenceType, which sets the rule for which value wins when two copies under the same
 * identifier disagree. The stored data covers a coin balance, a high score, twelve entries that
 * each have a lock string and three upgrade levels, sixteen achievement flags with one progress
 * counter, and three daily quest slots plus a time string. Callers read and write plain ints and
 * strings, and no property adds checks of its own.
 */
using UnityEngine;

namespace CloudOnce
{
    /// <summary>
    /// Being static, the class has one shared set of wrappers for the whole program. Static field
    /// initializers build them by the time any property first reads its field. Nothing here
    /// replaces or resets a wrapper, so a value written through a property stays in it until
    /// written again.
    /// </summary>
    public static class CloudVariables
    {
        /// <summary>
        /// Gets or sets CoinValue.
        /// </summary>
        public static int CoinValue
        {
            // The getter returns whatever the currency wrapper holds at that moment. When nothing
            // has been stored under "CoinValue", the wrapper starts from the default of 0 passed
            // to its constructor below.
            get { return s_coinValue.Value; }
            // Unlike every other wrapper here, s_coinValue is a CloudCurrencyInt built without a
            // PersistenceType. How a written balance is reconciled with other copies is therefore
            // left to that type rather than to a Highest or Latest rule chosen in this class.
            set { s_coinValue.Value = value; }
        }

        /// <summary>
        /// Gets or sets HighScore.
        /// </summary>
        public static int HighScore
        {
            // HighScore merges under PersistenceType.Highest. If one copy holds 1200 and another
            // holds 950, the result is 1200, so writing a lower score here does not beat a higher
            // one held elsewhere.
            get { return s_highScore.Value; }
            // The setter passes any int straight through, including negatives and zero. The
            // property does no range check, and no comparison is made against the current best
            // before the write.
            set { s_highScore.Value = value; }
        }

        /// <summary>
        /// Gets or sets rocketLocked.
        /// </summary>
        public static string rocketLocked
        {
            // Lock state is kept as text, not as a bool. Among the defaults below, this is the
            // only lock string that starts as "unlocked"; all the others start as "locked". A
            // fresh save therefore reads as open only for this entry.
            get { return s_rocketLocked.Value; }
            // Lock strings merge under PersistenceType.Latest, so the most recently written copy
            // wins. That holds in both directions, including a later write of "locked" over an
            // earlier "unlocked".
            set { s_rocketLocked.Value = value; }
        }

        /// <summary>
        /// Gets or sets rocket_VelLevel.
        /// </summary>
        public static int rocket_VelLevel
        {
            // Each entry has three level properties that start at 1, not 0, and merge under
            // Highest. Merging a copy at level 2 with one at level 4 gives 4.
            get { return s_rocket_VelLevel.Value; }
            set { s_rocket_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets rocket_TurnLevel.
        /// </summary>
        public static int rocket_TurnLevel
        {
            // The turn level has its own wrapper, keyed by "rocket_TurnLevel". Raising it does not
            // touch the velocity or fuel levels of the same entry.
            get { return s_rocket_TurnLevel.Value; }
            set { s_rocket_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets rocket_FuelLevel.
        /// </summary>
        public static int rocket_FuelLevel
        {
            // This is the last of the three levels for this entry. The same trio of Vel, Turn and
            // Fuel levels, with the same default of 1 and the same Highest rule, repeats for each
            // of the eleven entries below.
            get { return s_rocket_FuelLevel.Value; }
            set { s_rocket_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets N_FighterLocked.
        /// </summary>
        public static string N_FighterLocked
        {
            // This follows the same pattern as rocketLocked, but its default is "locked". Until
            // some write stores another value, the getter returns the text "locked".
            get { return s_n_FighterLocked.Value; }
            set { s_n_FighterLocked.Value = value; }
        }

        /// <summary>
        /// Gets or sets N_Fighter_VelLevel.
        /// </summary>
        public static int N_Fighter_VelLevel
        {
            // Property N_Fighter_VelLevel maps to field s_n_Fighter_VelLevel and identifier
            // "N_Fighter_VelLevel". The stored value is keyed by the identifier string, not by the
            // field or property name. Renaming the property alone therefore leaves stored data in
            // place, while changing the string points the wrapper at a different key that starts
            // from the default.
            get { return s_n_Fighter_VelLevel.Value; }
            set { s_n_Fighter_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets N_Fighter_TurnLevel.
        /// </summary>
        public static int N_Fighter_TurnLevel
        {
            // This is a plain pass-through to the turn-level wrapper. The getter and setter add no
            // caching, so each read returns the wrapper's current Value.
            get { return s_n_Fighter_TurnLevel.Value; }
            set { s_n_Fighter_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets N_Fighter_FuelLevel.
        /// </summary>
        public static int N_Fighter_FuelLevel
        {
            // Writing 0 here is accepted as is. On a later merge, however, Highest lets any copy
            // holding 1 or more win over the 0.
            get { return s_n_Fighter_FuelLevel.Value; }
            set { s_n_Fighter_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets MoltenCruiserLocked.
        /// </summary>
        public static string MoltenCruiserLocked
        {
            // This is another lock string that starts as "locked". Any text can be stored, so a
            // value spelled differently from "locked" or "unlocked" is kept exactly as written.
            get { return s_moltenCruiserLocked.Value; }
            set { s_moltenCruiserLocked.Value = value; }
        }

        /// <summary>
        /// Gets or sets MoltenCruiser_VelLevel.
        /// </summary>
        public static int MoltenCruiser_VelLevel
        {
            // The velocity level for this entry starts at 1. A copy at 1 merged with one at 6
            // gives 6.
            get { return s_moltenCruiser_VelLevel.Value; }
            set { s_moltenCruiser_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets MoltenCruiser_TurnLevel.
        /// </summary>
        public static int MoltenCruiser_TurnLevel
        {
            get { return s_moltenCruiser_TurnLevel.Value; }
            set { s_moltenCruiser_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets MoltenCruiser_FuelLevel.
        /// </summary>
        public static int MoltenCruiser_FuelLevel
        {
            get { return s_moltenCruiser_FuelLevel.Value; }
            set { s_moltenCruiser_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets FighterJetLocked.
        /// </summary>
        public static string FighterJetLocked
        {
            // This lock string defaults to "locked" and merges under Latest, like every lock
            // string after rocketLocked.
            get { return s_fighterJetLocked.Value; }
            set { s_fighterJetLocked.Value = value; }
        }

        /// <summary>
        /// Gets or sets FighterJet_VelLevel.
        /// </summary>
        public static int FighterJet_VelLevel
        {
            // The velocity level goes through the same forwarding pattern. Only the identifier
            // "FighterJet_VelLevel" sets it apart from its siblings.
            get { return s_fighterJet_VelLevel.Value; }
            set { s_fighterJet_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets FighterJet_TurnLevel.
        /// </summary>
        public static int FighterJet_TurnLevel
        {
            get { return s_fighterJet_TurnLevel.Value; }
            set { s_fighterJet_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets FighterJet_FuelLevel.
        /// </summary>
        public static int FighterJet_FuelLevel
        {
            get { return s_fighterJet_FuelLevel.Value; }
            set { s_fighterJet_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_03Locked.
        /// </summary>
        public static string Ship_Montana_03Locked
        {
            // The Montana entries are declared in the order 03, 02, 00, 01, 04. Each one is keyed
            // by its own identifier, so declaration order has no effect on which stored value a
            // property reads.
            get { return s_ship_Montana_03Locked.Value; }
            set { s_ship_Montana_03Locked.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_03_VelLevel.
        /// </summary>
        public static int Ship_Montana_03_VelLevel
        {
            // The velocity level for Montana 03 starts at 1 under Highest. A merge of 3 and 2
            // keeps 3.
            get { return s_ship_Montana_03_VelLevel.Value; }
            set { s_ship_Montana_03_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_03_TurnLevel.
        /// </summary>
        public static int Ship_Montana_03_TurnLevel
        {
            get { return s_ship_Montana_03_TurnLevel.Value; }
            set { s_ship_Montana_03_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_03_FuelLevel.
        /// </summary>
        public static int Ship_Montana_03_FuelLevel
        {
            get { return s_ship_Montana_03_FuelLevel.Value; }
            set { s_ship_Montana_03_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_02Locked.
        /// </summary>
        public static string Ship_Montana_02Locked
        {
            // This is the lock string for the Montana 02 entry, defaulting to "locked" and merging
            // under Latest.
            get { return s_ship_Montana_02Locked.Value; }
            set { s_ship_Montana_02Locked.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_02_VelLevel.
        /// </summary>
        public static int Ship_Montana_02_VelLevel
        {
            get { return s_ship_Montana_02_VelLevel.Value; }
            set { s_ship_Montana_02_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_02_TurnLevel.
        /// </summary>
        public static int Ship_Montana_02_TurnLevel
        {
            get { return s_ship_Montana_02_TurnLevel.Value; }
            set { s_ship_Montana_02_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_02_FuelLevel.
        /// </summary>
        public static int Ship_Montana_02_FuelLevel
        {
            // The fuel level for Montana 02 has the same default and merge rule as every other
            // level property.
            get { return s_ship_Montana_02_FuelLevel.Value; }
            set { s_ship_Montana_02_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_00Locked.
        /// </summary>
        public static string Ship_Montana_00Locked
        {
            // This is the lock string for the Montana 00 entry. The number in the name is part of
            // the identifier text and is not an index into any collection.
            get { return s_ship_Montana_00Locked.Value; }
            set { s_ship_Montana_00Locked.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_00_VelLevel.
        /// </summary>
        public static int Ship_Montana_00_VelLevel
        {
            get { return s_ship_Montana_00_VelLevel.Value; }
            set { s_ship_Montana_00_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_00_TurnLevel.
        /// </summary>
        public static int Ship_Montana_00_TurnLevel
        {
            get { return s_ship_Montana_00_TurnLevel.Value; }
            set { s_ship_Montana_00_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_00_FuelLevel.
        /// </summary>
        public static int Ship_Montana_00_FuelLevel
        {
            get { return s_ship_Montana_00_FuelLevel.Value; }
            set { s_ship_Montana_00_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_01Locked.
        /// </summary>
        public static string Ship_Montana_01Locked
        {
            // This is the lock string for the Montana 01 entry, with the same default and rule as
            // the other locked entries.
            get { return s_ship_Montana_01Locked.Value; }
            set { s_ship_Montana_01Locked.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_01_VelLevel.
        /// </summary>
        public static int Ship_Montana_01_VelLevel
        {
            get { return s_ship_Montana_01_VelLevel.Value; }
            set { s_ship_Montana_01_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_01_TurnLevel.
        /// </summary>
        public static int Ship_Montana_01_TurnLevel
        {
            get { return s_ship_Montana_01_TurnLevel.Value; }
            set { s_ship_Montana_01_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_01_FuelLevel.
        /// </summary>
        public static int Ship_Montana_01_FuelLevel
        {
            get { return s_ship_Montana_01_FuelLevel.Value; }
            set { s_ship_Montana_01_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_04Locked.
        /// </summary>
        public static string Ship_Montana_04Locked
        {
            // This is the lock string for Montana 04, the last Montana entry declared. It defaults
            // to "locked".
            get { return s_ship_Montana_04Locked.Value; }
            set { s_ship_Montana_04Locked.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_04_VelLevel.
        /// </summary>
        public static int Ship_Montana_04_VelLevel
        {
            get { return s_ship_Montana_04_VelLevel.Value; }
            set { s_ship_Montana_04_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_04_TurnLevel.
        /// </summary>
        public static int Ship_Montana_04_TurnLevel
        {
            get { return s_ship_Montana_04_TurnLevel.Value; }
            set { s_ship_Montana_04_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Montana_04_FuelLevel.
        /// </summary>
        public static int Ship_Montana_04_FuelLevel
        {
            // The fuel level for Montana 04 has a default of 1 and merges under Highest.
            get { return s_ship_Montana_04_FuelLevel.Value; }
            set { s_ship_Montana_04_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_BandolierLocked.
        /// </summary>
        public static string Ship_BandolierLocked
        {
            // This is the lock string for the Bandolier entry. Its identifier is
            // "Ship_BandolierLocked", with no underscore between the name and Locked, matching the
            // property name.
            get { return s_ship_BandolierLocked.Value; }
            set { s_ship_BandolierLocked.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Bandolier_VelLevel.
        /// </summary>
        public static int Ship_Bandolier_VelLevel
        {
            // The velocity level for Bandolier forwards to s_ship_Bandolier_VelLevel.
            get { return s_ship_Bandolier_VelLevel.Value; }
            set { s_ship_Bandolier_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Bandolier_TurnLevel.
        /// </summary>
        public static int Ship_Bandolier_TurnLevel
        {
            get { return s_ship_Bandolier_TurnLevel.Value; }
            set { s_ship_Bandolier_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Bandolier_FuelLevel.
        /// </summary>
        public static int Ship_Bandolier_FuelLevel
        {
            get { return s_ship_Bandolier_FuelLevel.Value; }
            set { s_ship_Bandolier_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets ShipSpiffLocked.
        /// </summary>
        public static string ShipSpiffLocked
        {
            // This is the lock string for the Spiff entry. Both its identifier and its property
            // name start with "ShipSpiff" and have no underscore after "Ship".
            get { return s_shipSpiffLocked.Value; }
            set { s_shipSpiffLocked.Value = value; }
        }

        /// <summary>
        /// Gets or sets ShipSpiff_VelLevel.
        /// </summary>
        public static int ShipSpiff_VelLevel
        {
            get { return s_shipSpiff_VelLevel.Value; }
            set { s_shipSpiff_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets ShipSpiff_TurnLevel.
        /// </summary>
        public static int ShipSpiff_TurnLevel
        {
            get { return s_shipSpiff_TurnLevel.Value; }
            set { s_shipSpiff_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets ShipSpiff_FuelLevel.
        /// </summary>
        public static int ShipSpiff_FuelLevel
        {
            // The fuel level for Spiff merges under Highest from a default of 1.
            get { return s_shipSpiff_FuelLevel.Value; }
            set { s_shipSpiff_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Fighter_BLocked.
        /// </summary>
        public static string Ship_Fighter_BLocked
        {
            // This is the lock string for the Fighter_B entry, which is the last lock string in
            // the class.
            get { return s_ship_Fighter_BLocked.Value; }
            set { s_ship_Fighter_BLocked.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Fighter_B_VelLevel.
        /// </summary>
        public static int Ship_Fighter_B_VelLevel
        {
            get { return s_ship_Fighter_B_VelLevel.Value; }
            set { s_ship_Fighter_B_VelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Fighter_B_TurnLevel.
        /// </summary>
        public static int Ship_Fighter_B_TurnLevel
        {
            get { return s_ship_Fighter_B_TurnLevel.Value; }
            set { s_ship_Fighter_B_TurnLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets Ship_Fighter_B_FuelLevel.
        /// </summary>
        public static int Ship_Fighter_B_FuelLevel
        {
            // This is the last upgrade level in the class. Twelve entries times three levels gives
            // thirty-six level wrappers in all.
            get { return s_ship_Fighter_B_FuelLevel.Value; }
            set { s_ship_Fighter_B_FuelLevel.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement01Complete.
        /// </summary>
        public static string achievement01Complete
        {
            // Achievement flags are strings whose default text is "false". They are not bools, so
            // the getter returns the stored text unchanged.
            get { return s_achievement01Complete.Value; }
            // Flags merge under Latest, so the most recent write wins a merge. A later "false"
            // therefore replaces an earlier "true" just as readily as the reverse.
            set { s_achievement01Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement02Complete.
        /// </summary>
        public static string achievement02Complete
        {
            get { return s_achievement02Complete.Value; }
            set { s_achievement02Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement03Complete.
        /// </summary>
        public static string achievement03Complete
        {
            get { return s_achievement03Complete.Value; }
            set { s_achievement03Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement04Complete.
        /// </summary>
        public static string achievement04Complete
        {
            get { return s_achievement04Complete.Value; }
            set { s_achievement04Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement05Complete.
        /// </summary>
        public static string achievement05Complete
        {
            get { return s_achievement05Complete.Value; }
            set { s_achievement05Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement06Complete.
        /// </summary>
        public static string achievement06Complete
        {
            get { return s_achievement06Complete.Value; }
            set { s_achievement06Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement07Complete.
        /// </summary>
        public static string achievement07Complete
        {
            get { return s_achievement07Complete.Value; }
            set { s_achievement07Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement08Complete.
        /// </summary>
        public static string achievement08Complete
        {
            get { return s_achievement08Complete.Value; }
            set { s_achievement08Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement09Complete.
        /// </summary>
        public static string achievement09Complete
        {
            // Achievements 01 through 16 share one pattern: a Latest string defaulting to "false".
            // Only the number in the identifier differs.
            get { return s_achievement09Complete.Value; }
            set { s_achievement09Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement10Complete.
        /// </summary>
        public static string achievement10Complete
        {
            get { return s_achievement10Complete.Value; }
            set { s_achievement10Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement11Complete.
        /// </summary>
        public static string achievement11Complete
        {
            get { return s_achievement11Complete.Value; }
            set { s_achievement11Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement12Complete.
        /// </summary>
        public static string achievement12Complete
        {
            get { return s_achievement12Complete.Value; }
            set { s_achievement12Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement13Complete.
        /// </summary>
        public static string achievement13Complete
        {
            get { return s_achievement13Complete.Value; }
            set { s_achievement13Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement14Complete.
        /// </summary>
        public static string achievement14Complete
        {
            get { return s_achievement14Complete.Value; }
            set { s_achievement14Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement15Complete.
        /// </summary>
        public static string achievement15Complete
        {
            get { return s_achievement15Complete.Value; }
            set { s_achievement15Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement16Complete.
        /// </summary>
        public static string achievement16Complete
        {
            // achievement16Complete is the only achievement flag with a companion counter,
            // achievement16Progress. The flag and the counter are stored independently, so setting
            // one never changes the other.
            get { return s_achievement16Complete.Value; }
            set { s_achievement16Complete.Value = value; }
        }

        /// <summary>
        /// Gets or sets achievement16Progress.
        /// </summary>
        public static int achievement16Progress
        {
            // Unlike the flag, this counter is an int that merges under Highest. Copies at 7 and
            // 12 merge to 12, so lowering the count does not beat a higher copy.
            get { return s_achievement16Progress.Value; }
            set { s_achievement16Progress.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestTime.
        /// </summary>
        public static string DailyQuestTime
        {
            // The daily quest time is a string whose default is the text "0", not a number. Any
            // parsing into a time is left to callers.
            get { return s_dailyQuestTime.Value; }
            set { s_dailyQuestTime.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestNumber00.
        /// </summary>
        public static int DailyQuestNumber00
        {
            // Each of the three daily quest slots, 00 to 02, has a Number, Complete and Progress
            // int. This is the Number for slot 00.
            get { return s_dailyQuestNumber00.Value; }
            set { s_dailyQuestNumber00.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestNumber01.
        /// </summary>
        public static int DailyQuestNumber01
        {
            get { return s_dailyQuestNumber01.Value; }
            set { s_dailyQuestNumber01.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestNumber02.
        /// </summary>
        public static int DailyQuestNumber02
        {
            get { return s_dailyQuestNumber02.Value; }
            set { s_dailyQuestNumber02.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestComplete00.
        /// </summary>
        public static int DailyQuestComplete00
        {
            // Daily quest completion is an int with a default of 0, whereas achievement completion
            // is stored as text. Code handling the two kinds must treat them differently.
            get { return s_dailyQuestComplete00.Value; }
            set { s_dailyQuestComplete00.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestComplete01.
        /// </summary>
        public static int DailyQuestComplete01
        {
            get { return s_dailyQuestComplete01.Value; }
            set { s_dailyQuestComplete01.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestComplete02.
        /// </summary>
        public static int DailyQuestComplete02
        {
            get { return s_dailyQuestComplete02.Value; }
            set { s_dailyQuestComplete02.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestProgress00.
        /// </summary>
        public static int DailyQuestProgress00
        {
            // Daily quest progress merges under Latest, not Highest. A newer write of 0 therefore
            // wins over an older 9, unlike achievement16Progress.
            get { return s_dailyQuestProgress00.Value; }
            set { s_dailyQuestProgress00.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestProgress01.
        /// </summary>
        public static int DailyQuestProgress01
        {
            get { return s_dailyQuestProgress01.Value; }
            set { s_dailyQuestProgress01.Value = value; }
        }

        /// <summary>
        /// Gets or sets DailyQuestProgress02.
        /// </summary>
        public static int DailyQuestProgress02
        {
            // This is the last forwarding property. Every property above reads and writes one
            // field declared below.
            get { return s_dailyQuestProgress02.Value; }
            set { s_dailyQuestProgress02.Value = value; }
        }

        /// <summary>
        /// The arguments are the identifier, a default of 0, and false. Changing the "CoinValue"
        /// string would make the wrapper look under a different key and start from 0.
        /// </summary>
        private static readonly CloudPrefs.CloudCurrencyInt s_coinValue = new CloudPrefs.CloudCurrencyInt("CoinValue", 0, false);
        /// <summary>
        /// The high score starts from 0 under Highest, so any positive score written later wins a
        /// merge against a fresh copy.
        /// </summary>
        private static readonly CloudPrefs.CloudInt s_highScore = new CloudPrefs.CloudInt("HighScore", PersistenceType.Highest, 0);
        /// <summary>
        /// This is the only lock wrapper whose default is "unlocked". Under Latest, a newer write
        /// can still change it either way.
        /// </summary>
        private static readonly CloudPrefs.CloudString s_rocketLocked = new CloudPrefs.CloudString("rocketLocked", PersistenceType.Latest, "unlocked");
        /// <summary>
        /// Level wrappers take the identifier, PersistenceType.Highest and a default of 1, always
        /// in that argument order.
        /// </summary>
        private static readonly CloudPrefs.CloudInt s_rocket_VelLevel = new CloudPrefs.CloudInt("rocket_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_rocket_TurnLevel = new CloudPrefs.CloudInt("rocket_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_rocket_FuelLevel = new CloudPrefs.CloudInt("rocket_FuelLevel", PersistenceType.Highest, 1);
        /// <summary>
        /// From here through the Fighter_B fields, each entry repeats a fixed group of four: a
        /// Latest lock string defaulting to "locked", then Vel, Turn and Fuel ints defaulting to 1
        /// under Highest. Adding an entry needs all four fields plus four forwarding properties
        /// above.
        /// </summary>
        private static readonly CloudPrefs.CloudString s_n_FighterLocked = new CloudPrefs.CloudString("N_FighterLocked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_n_Fighter_VelLevel = new CloudPrefs.CloudInt("N_Fighter_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_n_Fighter_TurnLevel = new CloudPrefs.CloudInt("N_Fighter_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_n_Fighter_FuelLevel = new CloudPrefs.CloudInt("N_Fighter_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_moltenCruiserLocked = new CloudPrefs.CloudString("MoltenCruiserLocked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_moltenCruiser_VelLevel = new CloudPrefs.CloudInt("MoltenCruiser_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_moltenCruiser_TurnLevel = new CloudPrefs.CloudInt("MoltenCruiser_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_moltenCruiser_FuelLevel = new CloudPrefs.CloudInt("MoltenCruiser_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_fighterJetLocked = new CloudPrefs.CloudString("FighterJetLocked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_fighterJet_VelLevel = new CloudPrefs.CloudInt("FighterJet_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_fighterJet_TurnLevel = new CloudPrefs.CloudInt("FighterJet_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_fighterJet_FuelLevel = new CloudPrefs.CloudInt("FighterJet_FuelLevel", PersistenceType.Highest, 1);
        /// <summary>
        /// Every identifier string in this list is distinct, so each value is kept under its own
        /// key.
        /// </summary>
        private static readonly CloudPrefs.CloudString s_ship_Montana_03Locked = new CloudPrefs.CloudString("Ship_Montana_03Locked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_ship_Montana_03_VelLevel = new CloudPrefs.CloudInt("Ship_Montana_03_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_03_TurnLevel = new CloudPrefs.CloudInt("Ship_Montana_03_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_03_FuelLevel = new CloudPrefs.CloudInt("Ship_Montana_03_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_ship_Montana_02Locked = new CloudPrefs.CloudString("Ship_Montana_02Locked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_ship_Montana_02_VelLevel = new CloudPrefs.CloudInt("Ship_Montana_02_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_02_TurnLevel = new CloudPrefs.CloudInt("Ship_Montana_02_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_02_FuelLevel = new CloudPrefs.CloudInt("Ship_Montana_02_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_ship_Montana_00Locked = new CloudPrefs.CloudString("Ship_Montana_00Locked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_ship_Montana_00_VelLevel = new CloudPrefs.CloudInt("Ship_Montana_00_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_00_TurnLevel = new CloudPrefs.CloudInt("Ship_Montana_00_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_00_FuelLevel = new CloudPrefs.CloudInt("Ship_Montana_00_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_ship_Montana_01Locked = new CloudPrefs.CloudString("Ship_Montana_01Locked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_ship_Montana_01_VelLevel = new CloudPrefs.CloudInt("Ship_Montana_01_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_01_TurnLevel = new CloudPrefs.CloudInt("Ship_Montana_01_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_01_FuelLevel = new CloudPrefs.CloudInt("Ship_Montana_01_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_ship_Montana_04Locked = new CloudPrefs.CloudString("Ship_Montana_04Locked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_ship_Montana_04_VelLevel = new CloudPrefs.CloudInt("Ship_Montana_04_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_04_TurnLevel = new CloudPrefs.CloudInt("Ship_Montana_04_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Montana_04_FuelLevel = new CloudPrefs.CloudInt("Ship_Montana_04_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_ship_BandolierLocked = new CloudPrefs.CloudString("Ship_BandolierLocked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_ship_Bandolier_VelLevel = new CloudPrefs.CloudInt("Ship_Bandolier_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Bandolier_TurnLevel = new CloudPrefs.CloudInt("Ship_Bandolier_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Bandolier_FuelLevel = new CloudPrefs.CloudInt("Ship_Bandolier_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_shipSpiffLocked = new CloudPrefs.CloudString("ShipSpiffLocked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_shipSpiff_VelLevel = new CloudPrefs.CloudInt("ShipSpiff_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_shipSpiff_TurnLevel = new CloudPrefs.CloudInt("ShipSpiff_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_shipSpiff_FuelLevel = new CloudPrefs.CloudInt("ShipSpiff_FuelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudString s_ship_Fighter_BLocked = new CloudPrefs.CloudString("Ship_Fighter_BLocked", PersistenceType.Latest, "locked");
        private static readonly CloudPrefs.CloudInt s_ship_Fighter_B_VelLevel = new CloudPrefs.CloudInt("Ship_Fighter_B_VelLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Fighter_B_TurnLevel = new CloudPrefs.CloudInt("Ship_Fighter_B_TurnLevel", PersistenceType.Highest, 1);
        private static readonly CloudPrefs.CloudInt s_ship_Fighter_B_FuelLevel = new CloudPrefs.CloudInt("Ship_Fighter_B_FuelLevel", PersistenceType.Highest, 1);
        /// <summary>
        /// Achievement wrappers are CloudString with Latest and the text "false", one per number
        /// from 01 to 16.
        /// </summary>
        private static readonly CloudPrefs.CloudString s_achievement01Complete = new CloudPrefs.CloudString("achievement01Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement02Complete = new CloudPrefs.CloudString("achievement02Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement03Complete = new CloudPrefs.CloudString("achievement03Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement04Complete = new CloudPrefs.CloudString("achievement04Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement05Complete = new CloudPrefs.CloudString("achievement05Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement06Complete = new CloudPrefs.CloudString("achievement06Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement07Complete = new CloudPrefs.CloudString("achievement07Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement08Complete = new CloudPrefs.CloudString("achievement08Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement09Complete = new CloudPrefs.CloudString("achievement09Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement10Complete = new CloudPrefs.CloudString("achievement10Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement11Complete = new CloudPrefs.CloudString("achievement11Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement12Complete = new CloudPrefs.CloudString("achievement12Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement13Complete = new CloudPrefs.CloudString("achievement13Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement14Complete = new CloudPrefs.CloudString("achievement14Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement15Complete = new CloudPrefs.CloudString("achievement15Complete", PersistenceType.Latest, "false");
        private static readonly CloudPrefs.CloudString s_achievement16Complete = new CloudPrefs.CloudString("achievement16Complete", PersistenceType.Latest, "false");
        /// <summary>
        /// This is the only Highest wrapper among the achievement and quest fields. Its default of
        /// 0 is what the counter reads before any write.
        /// </summary>
        private static readonly CloudPrefs.CloudInt s_achievement16Progress = new CloudPrefs.CloudInt("achievement16Progress", PersistenceType.Highest, 0);
        /// <summary>
        /// This is a CloudString with the text default "0" under Latest. The property hands that
        /// string back unconverted.
        /// </summary>
        private static readonly CloudPrefs.CloudString s_dailyQuestTime = new CloudPrefs.CloudString("DailyQuestTime", PersistenceType.Latest, "0");
        /// <summary>
        /// Every daily quest wrapper, the time string included, uses Latest. A value dropping from
        /// 5 to 0 therefore wins a merge when it is the newer write.
        /// </summary>
        private static readonly CloudPrefs.CloudInt s_dailyQuestNumber00 = new CloudPrefs.CloudInt("DailyQuestNumber00", PersistenceType.Latest, 0);
        private static readonly CloudPrefs.CloudInt s_dailyQuestNumber01 = new CloudPrefs.CloudInt("DailyQuestNumber01", PersistenceType.Latest, 0);
        private static readonly CloudPrefs.CloudInt s_dailyQuestNumber02 = new CloudPrefs.CloudInt("DailyQuestNumber02", PersistenceType.Latest, 0);
        /// <summary>
        /// The completion ints for the three slots start at 0. Their merge rule is Latest, the same
        /// as the slot numbers.
        /// </summary>
        private static readonly CloudPrefs.CloudInt s_dailyQuestComplete00 = new CloudPrefs.CloudInt("DailyQuestComplete00", PersistenceType.Latest, 0);
        private static readonly CloudPrefs.CloudInt s_dailyQuestComplete01 = new CloudPrefs.CloudInt("DailyQuestComplete01", PersistenceType.Latest, 0);
        private static readonly CloudPrefs.CloudInt s_dailyQuestComplete02 = new CloudPrefs.CloudInt("DailyQuestComplete02", PersistenceType.Latest, 0);
        /// <summary>
        /// The progress ints for the three slots start at 0 and merge under Latest.
        /// </summary>
        private static readonly CloudPrefs.CloudInt s_dailyQuestProgress00 = new CloudPrefs.CloudInt("DailyQuestProgress00", PersistenceType.Latest, 0);
        private static readonly CloudPrefs.CloudInt s_dailyQuestProgress01 = new CloudPrefs.CloudInt("DailyQuestProgress01", PersistenceType.Latest, 0);
        /// <summary>
        /// This is the last field. It serves DailyQuestProgress02, which completes the three slots
        /// of Number, Complete and Progress.
        /// </summary>
        private static readonly CloudPrefs.CloudInt s_dailyQuestProgress02 = new CloudPrefs.CloudInt("DailyQuestProgress02", PersistenceType.Latest, 0);
    }
}
