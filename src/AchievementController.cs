/*
 * Tracks sixteen achievements. Gameplay scripts reach the controller through the static Instance
 * and call its event methods, each of which advances counters and sets a completion flag once a
 * threshold is met. Completing an achievement queues its name and coin reward for display, writes
 * "true" to both the keychain and the CloudOnce cloud variable, and reports progress to the Social
 * API. UpdateAchievements loads the flags from the cloud variables at Start, and Reset, hooked to
 * GameController.RestartGame, zeroes the per-run counters so "in a run" goals start over each
 * game. The event methods only ever set flags to true, and each goal is skipped once its flag is
 * set.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour {

    public GameObject AchievementVideoObj;

    /// <summary>
    /// Completion flags numbered 01–16 to match positions 0–15 of achievementList and
    /// achievementReward; UpdateAchievements loads them, and every event method checks them before
    /// counting.
    /// </summary>
    bool achievement01Complete;
    bool achievement02Complete;
    bool achievement03Complete;
    bool achievement04Complete;
    bool achievement05Complete;
    bool achievement06Complete;
    bool achievement07Complete;
    bool achievement08Complete;
    bool achievement09Complete;
    bool achievement10Complete;
    bool achievement11Complete;
    bool achievement12Complete;
    bool achievement13Complete;
    bool achievement14Complete;
    bool achievement15Complete;
    bool achievement16Complete;
    /// <summary>
    /// Per-goal counters; 05–08 have none because those goals complete on a single call or on a
    /// total passed in by the caller.
    /// </summary>
    int achievement01Progress;
    int achievement02Progress;
    int achievement03Progress;
    /// <summary>
    /// Counts consecutive orbits of the same planet including the current one, so 1 is its floor;
    /// OrbitPlanet and Reset also put it back to 1 rather than 0.
    /// </summary>
    int achievement04Progress = 1;
    int achievement09Progress;
    int achievement10Progress;
    int achievement11Progress;
    int achievement12Progress;
    int achievement13Progress;
    int achievement14Progress;
    int achievement15Progress;
    int achievement16Progress;
    int orbitPlanetTotal;
    int orbitSinglePlanetTotal;
    int coinCollectTotal;
    int hazardDestroyTotal;
    /// <summary>
    /// Last planet passed to OrbitPlanet, compared with == to detect repeat orbits of the same
    /// object; null until the first orbit.
    /// </summary>
    GameObject previousPlanet;

    //Achievement References
    string ach01 = "Achievement01";
    string ach02 = "Achievement02";
    string ach03 = "Achievement03";
    string ach04 = "Achievement04";
    string ach05 = "Achievement05";
    string ach06 = "Achievement06";
    string ach07 = "Achievement07";
    string ach08 = "Achievement08";
    string ach09 = "Achievement09";
    string ach10 = "Achievement10";
    string ach11 = "Achievement11";
    string ach12 = "Achievement12";
    string ach13 = "Achievement13";
    string ach14 = "Achievement14";
    string ach15 = "Achievement15";
    string ach16 = "Achievement16";

    /// <summary>
    /// Display names in achievement order. DisplayAchievement(n) reads entry n - 1, so reordering
    /// entries changes which name each number shows, and this list must stay the same length as
    /// achievementReward.
    /// </summary>
    string[] achievementList = {"Orbit Your First Planet", "Orbit 25 Planets In A Run", "Orbit 50 Planets In A Run", "Orbit A Single Planet 5 Times", "Purchase Your First Ship", "Unlock 12 Ships", "Upgrade A Ship Stat", "Upgrade A Ship Completely", "Collect 30 Coins In A Run",
"Collect 60 Coins In A Run", "Destroy 10 Rocks In A Run", "Destroy 20 Rocks In A Run", "Destroy An Enemy Fighter", "Destroy A Space Station", "Destroy An Enemy Mothership", "Destroy Enemy Mothership 5 times"};

    /// <summary>
    /// Coin reward per achievement, indexed like achievementList; e.g. achievement 3 reads index 2
    /// and shows 100.
    /// </summary>
    int[] achievementReward = {50, 50, 100, 50, 25, 100, 50, 100, 50, 100, 50, 100, 50, 50, 100, 150};

    /// <summary>
    /// Set in Awake; other scripts such as BoltController reach this controller through it, and the
    /// last instance to wake replaces the reference.
    /// </summary>
    public static AchievementController Instance { get; set; }
	// Use this for initialization
	void Awake () {
        Instance = this;

        // Replaces the initial ach values with the identifiers later passed to
        // Social.ReportProgress; running in Awake puts this ahead of this object's Start.
        ach01 = "ACHIEVEMENT_01_ID";
        ach02 = "ACHIEVEMENT_02_ID";
        ach03 = "ACHIEVEMENT_03_ID";
        ach04 = "ACHIEVEMENT_04_ID";
        ach05 = "ACHIEVEMENT_05_ID";
        ach06 = "ACHIEVEMENT_06_ID";
        ach07 = "ACHIEVEMENT_07_ID";
        ach08 = "ACHIEVEMENT_08_ID";
        ach09 = "ACHIEVEMENT_09_ID";
        ach10 = "ACHIEVEMENT_10_ID";
        ach11 = "ACHIEVEMENT_11_ID";
        ach12 = "ACHIEVEMENT_12_ID";
        ach13 = "ACHIEVEMENT_13_ID";
        ach14 = "ACHIEVEMENT_14_ID";
        ach15 = "ACHIEVEMENT_15_ID";
        ach16 = "ACHIEVEMENT_16_ID";

    }
	
	/// <summary>
	/// Copies each stored completion string into its local flag: "true" gives true, any other
	/// non-empty text gives false, and an empty string counts as a missing value, so "false" is
	/// written to the keychain and the cloud variable to seed it. Achievement 16 also restores its
	/// cumulative boss count, and a count of 5 or more marks it complete whatever its string said.
	/// </summary>
	public void UpdateAchievements(){
        if(CloudOnce.CloudVariables.achievement01Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement01Complete == "true"){
                achievement01Complete = true;
            }
            else{
                achievement01Complete = false;
            }
        }
        else{
            // Seeds both stores with "false" so later loads take the non-empty branch.
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement01Complete", "false");
            CloudOnce.CloudVariables.achievement01Complete = "false";
            achievement01Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement02Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement02Complete == "true"){

                achievement02Complete = true;
            }
            else{
                achievement02Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement02Complete", "false");
            CloudOnce.CloudVariables.achievement02Complete = "false";
            achievement02Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement03Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement03Complete == "true"){
                achievement03Complete = true;
            }
            else{
                achievement03Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement03Complete", "false");
            CloudOnce.CloudVariables.achievement03Complete = "false";
            achievement03Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement04Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement04Complete == "true"){
                achievement04Complete = true;
            }
            else{
                achievement04Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement04Complete", "false");
            CloudOnce.CloudVariables.achievement04Complete = "false";
            achievement04Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement05Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement05Complete == "true"){
                achievement05Complete = true;
            }
            else{
                achievement05Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement05Complete", "false");
            CloudOnce.CloudVariables.achievement05Complete = "false";
            achievement05Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement06Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement06Complete == "true"){
                achievement06Complete = true;
            }
            else{
                achievement06Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement06Complete", "false");
            CloudOnce.CloudVariables.achievement06Complete = "false";
            achievement06Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement07Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement07Complete == "true"){
                achievement07Complete = true;
            }
            else{
                achievement07Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement07Complete", "false");
            CloudOnce.CloudVariables.achievement07Complete = "false";
            achievement07Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement08Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement08Complete == "true"){
                achievement08Complete = true;
            }
            else{
                achievement08Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement08Complete", "false");
            CloudOnce.CloudVariables.achievement08Complete = "false";
            achievement08Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement09Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement09Complete == "true"){
                achievement09Complete = true;
            }
            else{
                achievement09Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement09Complete", "false");
            CloudOnce.CloudVariables.achievement09Complete = "false";
            achievement09Complete = false;
        }
        if(CloudOnce.CloudVariables.achievement10Complete != string.Empty){
            if(CloudOnce.CloudVariables.achievement10Complete == "true"){
                achievement10Complete = true;
            }
            else{
                achievement10Complete = false;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement10Complete", "false");
            CloudOnce.CloudVariables.achievement10Complete = "false";
            achievement10Complete = false;
        }
        if (CloudOnce.CloudVariables.achievement11Complete != string.Empty)
        {
            if (CloudOnce.CloudVariables.achievement11Complete == "true")
            {
                achievement11Complete = true;
            }
            else
            {
                achievement11Complete = false;
            }
        }
        else
        {
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement11Complete", "false");
            CloudOnce.CloudVariables.achievement11Complete = "false";
            achievement11Complete = false;
        }
        if (CloudOnce.CloudVariables.achievement12Complete != string.Empty)
        {
            if (CloudOnce.CloudVariables.achievement12Complete == "true")
            {
                achievement12Complete = true;
            }
            else
            {
                achievement12Complete = false;
            }
        }
        else
        {
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement12Complete", "false");
            CloudOnce.CloudVariables.achievement12Complete = "false";
            achievement12Complete = false;
        }
        if (CloudOnce.CloudVariables.achievement13Complete != string.Empty)
        {
            if (CloudOnce.CloudVariables.achievement13Complete == "true")
            {
                achievement13Complete = true;
            }
            else
            {
                achievement13Complete = false;
            }
        }
        else
        {
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement13Complete", "false");
            CloudOnce.CloudVariables.achievement13Complete = "false";
            achievement13Complete = false;
        }
        if (CloudOnce.CloudVariables.achievement14Complete != string.Empty)
        {
            if (CloudOnce.CloudVariables.achievement14Complete == "true")
            {
                achievement14Complete = true;
            }
            else
            {
                achievement14Complete = false;
            }
        }
        else
        {
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement14Complete", "false");
            CloudOnce.CloudVariables.achievement14Complete = "false";
            achievement14Complete = false;
        }
        if (CloudOnce.CloudVariables.achievement15Complete != string.Empty)
        {
            if (CloudOnce.CloudVariables.achievement15Complete == "true")
            {
                achievement15Complete = true;
            }
            else
            {
                achievement15Complete = false;
            }
        }
        else
        {
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement15Complete", "false");
            CloudOnce.CloudVariables.achievement15Complete = "false";
            achievement15Complete = false;
        }
        if (CloudOnce.CloudVariables.achievement16Complete != string.Empty)
        {
            if (CloudOnce.CloudVariables.achievement16Complete == "true")
            {
                achievement16Complete = true;
            }
            else
            {
                achievement16Complete = false;
            }
        }
        else
        {
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement16Complete", "false");
            CloudOnce.CloudVariables.achievement16Complete = "false";
            achievement16Complete = false;
        }

        // The boss-kill count for achievement 16 is the only counter loaded from storage, so it
        // carries across runs and sessions while the others start from their field defaults.
        if(CloudOnce.CloudVariables.achievement16Progress.ToString() != string.Empty){
            achievement16Progress = int.Parse(CloudOnce.CloudVariables.achievement16Progress.ToString());
            // Example: a stored count of 5 sets the flag here, which stops DestroyObject from
            // counting further boss kills.
            if(achievement16Progress >= 5){
                achievement16Complete = true;
            }
        }
        else{
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement16Progress", "0");
            CloudOnce.CloudVariables.achievement16Progress = 0;
            achievement16Progress = 0;
        }
    }
	/// <summary>
	/// Subscribes Reset so every game restart clears the per-run counters, then loads the stored
	/// flags.
	/// </summary>
	void Start () {
        GameController.RestartGame += new GameController.GameRestart(Reset);
        UpdateAchievements();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Converts the 1-based achievement number to array indexes and passes number, name and reward
	/// to the video queue; e.g. 9 shows "Collect 30 Coins In A Run" with a reward of 50. Numbers
	/// outside 1–16 would index past the arrays.
	/// </summary>
	void DisplayAchievement(int achievementNumber){
        string achName = achievementList[achievementNumber - 1];
        int achReward = achievementReward[achievementNumber - 1];
        ScriptVideoOnRawImage.Instance.QueueVideo(achievementNumber, achName, achReward);
	}

	/// <summary>
	/// Called once per orbit. Achievement 1 completes on the first call. Achievement 4 needs the
	/// same planet five times in a row: for orbits A, A, A, A, A the first call resets the counter
	/// to 1 because previousPlanet differs, and the next four raise it to 5; an orbit of B in
	/// between sets it back to 1.
	/// </summary>
	public void OrbitPlanet(GameObject planet){
		if (achievement01Complete == false) {
			achievement01Progress++;
			if (achievement01Progress >= 1) {
				achievement01Complete = true;
				DisplayAchievement(1);
                DataManagementScript.DMS_Instance.SetKeychainValue("achievement01Complete", "true");
                CloudOnce.CloudVariables.achievement01Complete = "true";
                ReportAchievement(ach01, 100);
			}
		}

		if (achievement04Complete == false) {
			if (previousPlanet == planet) {
				achievement04Progress += 1;
				if (achievement04Progress >= 5) {
					achievement04Complete = true;
					DisplayAchievement (4);
                    DataManagementScript.DMS_Instance.SetKeychainValue("achievement04Complete", "true");
                    CloudOnce.CloudVariables.achievement04Complete = "true";
                    ReportAchievement(ach04, 100);
				}
			} else {
				achievement04Progress = 1;
			}
		}
		// Updated on every call, even after achievement 4 is done, so the comparison always sees
		// the immediately preceding orbit.
		previousPlanet = planet;

	}

	/// <summary>
	/// Each call adds one to both run counters, so the 25th call in a run completes achievement 2
	/// and the 50th completes achievement 3; Reset zeroes both between runs.
	/// </summary>
	public void HighScore(){
		if (achievement02Complete == false) {
			achievement02Progress++;
			if (achievement02Progress >= 25) {
				achievement02Complete = true;
				DisplayAchievement (2);
                DataManagementScript.DMS_Instance.SetKeychainValue("achievement02Complete", "true");
                CloudOnce.CloudVariables.achievement02Complete = "true";
                ReportAchievement(ach02, 100);
			}
		}
		if (achievement03Complete == false) {
			achievement03Progress++;
			if (achievement03Progress >= 50) {
				achievement03Complete = true;
				DisplayAchievement (3);
                DataManagementScript.DMS_Instance.SetKeychainValue("achievement03Complete", "true");
                CloudOnce.CloudVariables.achievement03Complete = "true";
                ReportAchievement(ach03, 100);
			}
		}

	}

	/// <summary>
	/// Tests the total passed in rather than counting calls: a total of 2 or more completes
	/// achievement 5, 12 or more completes achievement 6, and a single call with 12 completes both.
	/// </summary>
	public void PurchaseShip(int shipTotal){
		if (achievement05Complete == false) {
			if (shipTotal >= 2) {
				achievement05Complete = true;
				DisplayAchievement(5);
                DataManagementScript.DMS_Instance.SetKeychainValue("achievement05Complete", "true");
                CloudOnce.CloudVariables.achievement05Complete = "true";
                ReportAchievement(ach05, 100);
			}
		}
		if (achievement06Complete == false) {
			if (shipTotal >= 12) {
				achievement06Complete = true;
				DisplayAchievement(6);
                DataManagementScript.DMS_Instance.SetKeychainValue("achievement06Complete", "true");
                CloudOnce.CloudVariables.achievement06Complete = "true";
                ReportAchievement(ach06, 100);
			}
		}
	}

	/// <summary>
	/// Dispatches on the destroyed object's tag: "Hazard" and "Asteroid" count toward both rock
	/// goals (10 and 20 per run), "Enemy", "SpaceStation" and "EnemyBoss" complete their goals on
	/// the first match, and "EnemyBoss" also feeds the five-boss goal. Any other tag changes
	/// nothing.
	/// </summary>
	public void DestroyObject(string destroyedObj){
		if (achievement11Complete == false) {
			if (destroyedObj == "Hazard" || destroyedObj == "Asteroid") {
				achievement11Progress++;
				if (achievement11Progress >= 10) {
					achievement11Complete = true;
					DisplayAchievement(11);
                    DataManagementScript.DMS_Instance.SetKeychainValue("achievement11Complete", "true");
                    CloudOnce.CloudVariables.achievement11Complete = "true";
                    ReportAchievement(ach11, 100);
				}
			}
		}
		if (achievement12Complete == false) {
			if (destroyedObj == "Hazard" || destroyedObj == "Asteroid") {
				achievement12Progress++;
				if (achievement12Progress >= 20) {
					achievement12Complete = true;
					DisplayAchievement(12);
                    DataManagementScript.DMS_Instance.SetKeychainValue("achievement12Complete", "true");
                    CloudOnce.CloudVariables.achievement12Complete = "true";
                    ReportAchievement(ach12, 100);
				}
			}
		}
		if (achievement13Complete == false) {
			if (destroyedObj == "Enemy") {
				achievement13Progress++;
				if (achievement13Progress >= 1) {
					achievement13Complete = true;
					DisplayAchievement(13);
                    DataManagementScript.DMS_Instance.SetKeychainValue("achievement13Complete", "true");
                    CloudOnce.CloudVariables.achievement13Complete = "true";
                    ReportAchievement(ach13, 100);
				}
			}
		}
		if (achievement14Complete == false) {
			if (destroyedObj == "SpaceStation") {
				achievement14Progress++;
				if (achievement14Progress >= 1) {
					achievement14Complete = true;
					DisplayAchievement(14);
                    DataManagementScript.DMS_Instance.SetKeychainValue("achievement14Complete", "true");
                    CloudOnce.CloudVariables.achievement14Complete = "true";
                    ReportAchievement(ach14, 100);
				}
			}
		}
		if (achievement15Complete == false) {
			if (destroyedObj == "EnemyBoss") {
				achievement15Progress++;
				if (achievement15Progress >= 1) {
					achievement15Complete = true;
					DisplayAchievement(15);
                    DataManagementScript.DMS_Instance.SetKeychainValue("achievement15Complete", "true");
                    CloudOnce.CloudVariables.achievement15Complete = "true";
                    ReportAchievement(ach15, 100);
				}
			}
		}
		if (achievement16Complete == false) {
			if (destroyedObj == "EnemyBoss") {
				achievement16Progress++;
                // The boss count is saved to the cloud variable on each kill and reported as a
                // percentage at 20 per kill, so the third boss reports 60 and the fifth 100; Reset
                // does not clear this counter.
                CloudOnce.CloudVariables.achievement16Progress = achievement16Progress;
                ReportAchievement(ach16, achievement16Progress * 20);
				if (achievement16Progress >= 5) {
					achievement16Complete = true;
					DisplayAchievement(16);
                    DataManagementScript.DMS_Instance.SetKeychainValue("achievement16Complete", "true");
                    CloudOnce.CloudVariables.achievement16Complete = "true";
				}
			}
		}
	}

	/// <summary>
	/// Each collected coin advances both run goals; 30 in one run completes achievement 9 and 60
	/// completes achievement 10.
	/// </summary>
	public void CollectCoin(){
		if (achievement09Complete == false) {
			achievement09Progress++;
			if (achievement09Progress >= 30) {
				achievement09Complete = true;
				DisplayAchievement(9);
                DataManagementScript.DMS_Instance.SetKeychainValue("achievement09Complete", "true");
                CloudOnce.CloudVariables.achievement09Complete = "true";
                ReportAchievement(ach09, 100);
			}
		}
		if (achievement10Complete == false) {
			achievement10Progress++;
			if (achievement10Progress >= 60) {
				achievement10Complete = true;
				DisplayAchievement(10);
                DataManagementScript.DMS_Instance.SetKeychainValue("achievement10Complete", "true");
                CloudOnce.CloudVariables.achievement10Complete = "true";
                ReportAchievement(ach10, 100);
			}
		}
	}

	/// <summary>
	/// Completes achievement 7 on the first call; later calls do nothing.
	/// </summary>
	public void UpgradeShipStat(){
		if (achievement07Complete == false) {
			achievement07Complete = true;
			DisplayAchievement(7);
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement07Complete", "true");
            CloudOnce.CloudVariables.achievement07Complete = "true";
            ReportAchievement(ach07, 100);
		}
	}

	/// <summary>
	/// Completes achievement 8 on the first call; later calls do nothing.
	/// </summary>
	public void MaxShipStat(){
		if (achievement08Complete == false) {
			achievement08Complete = true;
			DisplayAchievement(8);
            DataManagementScript.DMS_Instance.SetKeychainValue("achievement08Complete", "true");
            CloudOnce.CloudVariables.achievement08Complete = "true";
            ReportAchievement(ach08, 100);
		}
	}

    /// <summary>
    /// Sends the percentage to Unity's Social API under the given identifier; the int is widened to
    /// the double that ReportProgress takes, and the callback only logs whether the report
    /// succeeded, with no retry here.
    /// </summary>
    void ReportAchievement(string achRef, int compPercent){
        Social.ReportProgress(achRef, compPercent, result =>
                              {
                                  if (result)
                                  {
                                      Debug.Log("Successfully reported achievement progress");
                                  }
                                  else
                                  {
                                      Debug.Log("Failed to report achievement");
                                  }
                              });
    }

	/// <summary>
	/// Run by the restart event: clears each per-run counter, returns achievement04Progress to its
	/// floor of 1, and leaves the completion flags, achievement16Progress and previousPlanet
	/// unchanged.
	/// </summary>
	public void Reset(){
        achievement01Progress = 0;
        achievement02Progress = 0;
        achievement03Progress = 0;
        achievement04Progress = 1;
        achievement09Progress = 0;
        achievement10Progress = 0;
        achievement11Progress = 0;
        achievement12Progress = 0;
        achievement13Progress = 0;
        achievement14Progress = 0;
        achievement15Progress = 0;
    }
}
