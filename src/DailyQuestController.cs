/*
 * Tracks three daily quests, one drawn from each reward tier of a 28-entry quest table, and plays
 * a reward pop-up for any that finish during a run. InitDailyQuests compares today's date with the
 * stored one. It then either rolls new quests through UpdateDailyQuests or restores the saved
 * quest numbers, completion flags and progress. Every stored value is written both to the keychain
 * through DataManagementScript and to CloudOnce cloud variables. The public event methods such as
 * DestroyUFO route through UpdateQuest and CompleteDailyQuest to flag a finished slot. When
 * GameController raises RestartGame, Reset saves progress and may set gameOver, after which Update
 * animates each finished slot in turn and grants its coins, and the close button chains to the
 * next one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Slots are numbered 0 to 2. Each slot holds one quest number, which indexes the parallel title,
/// description, reward and progress tables below.
/// </summary>
public class DailyQuestController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; if more than one instance wakes, the last one to do so is kept.
	/// </summary>
	public static DailyQuestController Instance { get; set; }

    /// <summary>
    /// Shows the completion video: Start gives it a RenderTexture sized to its rect, and Update
    /// points the VideoPlayer at that texture before playing.
    /// </summary>
    public RawImage questCompleteImage;

	/// <summary>
	/// Panel holding the three slot rows; Start switches it on, and InitDailyQuests switches it off
	/// again on a launch with no stored timestamp.
	/// </summary>
	public GameObject mainDailyQuestUI;

	/// <summary>
	/// Per-slot row texts for title, description, reward amount and progress, where progress shows
	/// either "n/max" or "COMPLETE".
	/// </summary>
	public Text dailyQuest00TitleText;
	public Text dailyQuest00DescriptionText;
	public Text dailyQuest00RewardText;
	public Text dailyQuest00ProgressText;
	public Text dailyQuest01TitleText;
	public Text dailyQuest01DescriptionText;
	public Text dailyQuest01RewardText;
	public Text dailyQuest01ProgressText;
    public Text dailyQuest02TitleText;
	public Text dailyQuest02DescriptionText;
	public Text dailyQuest02RewardText;
	public Text dailyQuest02ProgressText;

	/// <summary>
	/// Completion backgrounds, found in Awake as child index 2 of each slot row's parent;
	/// CompleteDailyQuest and the same-day restore switch them on.
	/// </summary>
	GameObject questComplete00BG;
	GameObject questComplete01BG;
	GameObject questComplete02BG;

	/// <summary>
	/// Pop-up shown after a run for each quest finished during it; Awake caches its pieces by child
	/// index, so reordering its children in the hierarchy changes what those lookups find.
	/// </summary>
	public GameObject dailyQuestCompleteUI;

	Image questCompleteFrameImage;
	Image questCompleteHeaderImage;
	Text questCompleteTitleText;

	GameObject questCompleteCloseButtonObj;

	/// <summary>
	/// Labels inside the pop-up's child 5, filled from the quest tables and revealed one by one by
	/// Update's timeline.
	/// </summary>
	Text completedQuestTitle;
	Text completedQuestDesc;
	Text completedQuestReward;
	Text completedQuestProgress;

	VideoPlayer videoPlayer;

	/// <summary>
	/// Shared by all three slots' animations so each label is switched on once per display; the
	/// close button clears them before the next slot's pop-up plays.
	/// </summary>
	bool completeTitleDisplayed = false;
	bool completeRewardDisplayed = false;
	bool completeDescDisplayed = false;
	bool completeCompleteDisplayed = false;

	/// <summary>
	/// Set by CompleteDailyQuest when a slot finishes mid-run. For slot 0 the flag also drives its
	/// animation in Update; for slots 1 and 2 it moves into the Queued flag when their turn comes,
	/// via Reset or the close button.
	/// </summary>
	bool quest00CompleteDuringPlay = false;
	bool quest01CompleteDuringPlay = false;
	bool quest02CompleteDuringPlay = false;
	bool quest01CompleteQueued = false;
	bool quest02CompleteQueued = false;

	/// <summary>
	/// True while the post-run pop-up sequence is active; set by Reset when any slot finished
	/// during play and cleared by the close button after the last slot.
	/// </summary>
	bool gameOver = false;

	/// <summary>
	/// Time.unscaledTime when each slot's pop-up began, so the timeline keeps running even when the
	/// game's time scale is zero.
	/// </summary>
	float daily00DisplayStartTime = 0f;
	float daily01DisplayStartTime = 0f;
	float daily02DisplayStartTime = 0f;	

	/// <summary>
	/// Stop the coin grant, video and ding from running on more than one frame of a slot's display;
	/// cleared only by ResetDayProgress when new quests are rolled.
	/// </summary>
	bool daily00CompleteVideoPlayed = false;
	bool daily01CompleteVideoPlayed = false;
	bool daily02CompleteVideoPlayed = false;

	/// <summary>
	/// Stop the coin sound from repeating during each slot's counter animation.
	/// </summary>
	bool daily00RewardGiven = false;
	bool daily01RewardGiven = false;
	bool daily02RewardGiven = false;

	/// <summary>
	/// dailyQuestNumber maps each slot to a quest index 0–27; dailyQuestComplete holds 1 for a slot
	/// whose reward has been granted, else 0.
	/// </summary>
	int[] dailyQuestNumber = new int[3];
	int[] dailyQuestComplete = new int[3];

	/// <summary>
	/// Target count per quest, aligned by index with the title, description and reward tables. For
	/// example, quest 3 needs 10, so its slot shows "0/10" up to "10/10" and then completes.
	/// </summary>
	int[] dailyQuestProgressMax = {
		1,1,1,10,1,1,1,1,1,5,20,20,5,1,5,1,1,1,20,20,1,30,30,5,5,3,30,10
	};
	/// <summary>
	/// Indexed by quest number, not by slot, so slot 1 holding quest 14 keeps its count in entry
	/// 14.
	/// </summary>
	int[] dailyQuestProgress = new int[28];

	/// <summary>
	/// Shown in the slot rows and the pop-up; indices 0–9 feed slot 0, 10–19 slot 1 and 20–27 slot
	/// 2.
	/// </summary>
	string[] questTitleList = {
		"What Aliens?",
		"Hit the Weak Points",
		"Hey Man, Nice Shot",
		"Udderly Rediculous",
		"Colonist",
		"What Happens in the Black Hole…",
		"Smoked",
		"I'm Gonna Wreck It!",
		"Lunacy!",
		"Five Finger Discount",
		"Cooking with Gas",
		"Shortchanged",
		"Sight Seeing",
		"Laws of Attraction Don't Apply",
		"Stardust",
		"Debris Everywhere",
		"You Leave in Pieces",
		"You Spin Me Right Round",
		"Quickstep",
		"Udder Chaos",
		"Rags to Riches",
		"Gas Chamber",
		"Moneybags",
		"Aliens",
		"Massive Damage",
		"The Last Starfighter",
		"Speedrunner",
		"Every Day is Arm Day"
	};

	/// <summary>
	/// Aligned by index with the titles; the "in a run" entries are among the quests whose progress
	/// Reset zeros at each restart.
	/// </summary>
	string[] questDescriptionList = {
		"Destroy a UFO.",
		"Destroy a Crabship.",
		"Destroy an asteroid.",
		"Kill 10 cows.",
		"Crash into the river planet.",
		"Crash into the black hole.",
		"Crash into the volcanic planet.",
		"Crash into the broken planet.",
		"Crash into the moon.",
		"Destroy 5 Crabship ship arms.",
		"Collect 20 fuel in a run.",
		"Collect 20 coins in a run.",
		"Make 2 orbits around 5 planets.",
		"Orbit 3 times around a single black hole.",
		"Destroy 5 asteroids.",
		"Orbit 3 times around a volcanic planet.",
		"Kill an enemy fighter.",
		"Orbit twice around the space station.",
		"Orbit 20 planets in a run.",
		"Kill 20 cows.",
		"Fill fuel bar after getting low fuel waning.",
		"Collect 30 fuel in a run.",
		"Collect 30 coins in a run.",
		"Destroy 5 UFOs.",
		"Destroy 5 Crabships.",
		"Kill 3 enemy fighters.",
		"Orbit 30 planets in a run.",
		"Destroy 10 Crabship arms."
	};

	/// <summary>
	/// The first ten quests pay 10, the next ten 25 and the last eight 50, matching the three slot
	/// draw ranges. A freshly rolled slot 0 therefore pays 10, slot 1 pays 25 and slot 2 pays 50.
	/// </summary>
	int[] questReward = {
		10,10,10,10,10,10,10,10,10,10,
		25,25,25,25,25,25,25,25,25,25,
		50,50,50,50,50,50,50,50
	};

	/// <summary>
	/// Runs before the Start methods of scene objects, so Instance and the cached pop-up parts are
	/// ready by the time those use them.
	/// </summary>
	private void Awake()
	{
        Instance = this;

		// The sortable "s" format gives year-month-day, a 'T', then hours, minutes and seconds.
		// Cutting the last 9 characters leaves only the 10-character date, so quests change once
		// per local calendar day.
		currentDate = System.DateTime.Now.ToString("s");
		currentDate = currentDate.Substring(0, currentDate.Length - 9);

		// Children 1–4 of the pop-up are the frame, header, title and close button; child 5 holds
		// the quest labels, its own child 0 and the VideoPlayer.
		questCompleteFrameImage = dailyQuestCompleteUI.transform.GetChild(1).GetComponent<Image>();
		questCompleteHeaderImage = dailyQuestCompleteUI.transform.GetChild(2).GetComponent<Image>();
		questCompleteTitleText = dailyQuestCompleteUI.transform.GetChild(3).GetComponent<Text>();

		questCompleteCloseButtonObj = dailyQuestCompleteUI.transform.GetChild(4).gameObject;

		completedQuestTitle = dailyQuestCompleteUI.transform.GetChild(5).GetChild(2).GetComponent<Text>();
		completedQuestDesc = dailyQuestCompleteUI.transform.GetChild(5).GetChild(3).GetComponent<Text>();
		completedQuestReward = dailyQuestCompleteUI.transform.GetChild(5).GetChild(4).GetComponent<Text>();
		completedQuestProgress = dailyQuestCompleteUI.transform.GetChild(5).GetChild(5).GetComponent<Text>();

		questComplete00BG = dailyQuest00TitleText.gameObject.transform.parent.GetChild(2).gameObject;
		questComplete01BG = dailyQuest01TitleText.gameObject.transform.parent.GetChild(2).gameObject;
		questComplete02BG = dailyQuest02TitleText.gameObject.transform.parent.GetChild(2).gameObject;

		// Hooked once here; the handler hides the pop-up and chains to the next waiting slot.
		questCompleteCloseButtonObj.transform.GetComponent<Button>().onClick.AddListener(DailyQuestCompleteCloseButtonPressed);
	}

	/// <summary>
	/// Subscribes Reset to the static RestartGame event, so every restart saves progress and may
	/// start the pop-up sequence.
	/// </summary>
	private void Start()
	{
		GameController.RestartGame += Reset;

		mainDailyQuestUI.SetActive(true);

		// Set up Video RenderTextures
		int width = (int)questCompleteImage.rectTransform.rect.width;
		int height = (int)questCompleteImage.rectTransform.rect.height;
		questCompleteImage.texture = new RenderTexture(width, height, 24);
		
		// The VideoPlayer lives on child 5 of the pop-up; Update assigns its target texture each
		// time a reward plays.
		videoPlayer = dailyQuestCompleteUI.transform.GetChild(5).GetComponent<VideoPlayer>();
	}

	/// <summary>
	/// Local date string set in Awake and compared with the stored timestamp by InitDailyQuests.
	/// </summary>
	string currentDate;
	/// <summary>
	/// When true, the next Reset switches the slot panel on and clears the flag instead of starting
	/// the pop-up sequence.
	/// </summary>
	bool firstPlay = false;

	/// <summary>
	/// Coin totals captured in Update before and after a reward; coinText is lerped between them.
	/// </summary>
	int fromCoins;
    int toCoins;
	public Text coinText;

	/// <summary>
	/// Depends on Awake having set currentDate and cached the UI. It has three outcomes: no stored
	/// timestamp, a different stored day, or the same day.
	/// </summary>
	public void InitDailyQuests()
	{
		string recordedTimeStamp = CloudOnce.CloudVariables.DailyQuestTime;

		// A non-empty stored timestamp means quests were rolled before; the final else branch
		// handles a launch with nothing stored.
		if (recordedTimeStamp != string.Empty) {
			if (currentDate != recordedTimeStamp) {
				List<string> timeStampList = new List<string>();
				timeStampList.Add(currentDate);
				timeStampList.Add(recordedTimeStamp);

				// Both strings are zero-padded year-month-day of equal length, so sorting the two
				// puts the earlier date first.
				timeStampList.Sort();

				// Today is the later date, so a new day has started: store today and roll fresh
				// quests. If the stored date is later than today, the method only logs, and no
				// quests are rolled or restored.
				if (timeStampList[1] == currentDate) {
					Debug.Log("QUEST GIVEN PREVIOUSLY - GIVE NEW: timeStampList[0]: " + timeStampList[0] + "     timeStampList[1]: " + timeStampList[1]);
					DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestTime", currentDate);
					CloudOnce.CloudVariables.DailyQuestTime = currentDate;

					UpdateDailyQuests();
				} else {
					Debug.Log("Current Date is Earlier than quest date (this shouldn't happen)");
				}
			} else {
				// Same day: restore the slot-to-quest mapping first, because the progress lookups
				// below index by these numbers.
				dailyQuestNumber[0] = CloudOnce.CloudVariables.DailyQuestNumber00;
				dailyQuestNumber[1] = CloudOnce.CloudVariables.DailyQuestNumber01;
				dailyQuestNumber[2] = CloudOnce.CloudVariables.DailyQuestNumber02;

				// Values are read as text; an empty string counts as missing, and 0 is then
				// written back to both stores.
				string quest00CompleteString = CloudOnce.CloudVariables.DailyQuestComplete00.ToString();
				string quest01CompleteString = CloudOnce.CloudVariables.DailyQuestComplete01.ToString();
				string quest02CompleteString = CloudOnce.CloudVariables.DailyQuestComplete02.ToString();

				string quest00ProgressString = CloudOnce.CloudVariables.DailyQuestProgress00.ToString();
				string quest01ProgressString = CloudOnce.CloudVariables.DailyQuestProgress01.ToString();
				string quest02ProgressString = CloudOnce.CloudVariables.DailyQuestProgress02.ToString();

				if (quest00CompleteString != string.Empty) {
					dailyQuestComplete[0] = int.Parse(quest00CompleteString);
				} else {
					dailyQuestComplete[0] = 0;
					DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete00", "0");
					CloudOnce.CloudVariables.DailyQuestComplete00 = 0;
				}

				if (quest01CompleteString != string.Empty) {
					dailyQuestComplete[1] = int.Parse(quest01CompleteString);
				} else {
					dailyQuestComplete[1] = 0;
					DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete01", "0");
					CloudOnce.CloudVariables.DailyQuestComplete01 = 0;
				}

				if (quest02CompleteString != string.Empty) {
					dailyQuestComplete[2] = int.Parse(quest02CompleteString);
				} else {
					dailyQuestComplete[2] = 0;
					DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete02", "0");
					CloudOnce.CloudVariables.DailyQuestComplete02 = 0;
				}

				if (quest00ProgressString != string.Empty)
				{
					// Saved progress goes back into the quest-indexed table. A slot already
					// rewarded shows its completed state. A slot at its target but never rewarded
					// goes through CompleteDailyQuest, so the Reset call at the end of this branch
					// starts its pop-up.
					dailyQuestProgress[dailyQuestNumber[0]] = int.Parse(quest00ProgressString);

					if (dailyQuestComplete[0] == 1)
					{
						questComplete00BG.SetActive(true);
						dailyQuest00ProgressText.text = "COMPLETE";
					} else if (dailyQuestProgress[dailyQuestNumber[0]] >= dailyQuestProgressMax[dailyQuestNumber[0]])
					{
						CompleteDailyQuest(0);
					}
				}
				else
				{
					dailyQuestProgress[dailyQuestNumber[0]] = 0;
					DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress00", "0");
					CloudOnce.CloudVariables.DailyQuestProgress00 = 0;
				}

				if (quest01ProgressString != string.Empty)
				{
					dailyQuestProgress[dailyQuestNumber[1]] = int.Parse(quest01ProgressString);

					if (dailyQuestComplete[1] == 1)
					{
						questComplete01BG.SetActive(true);
						dailyQuest01ProgressText.text = "COMPLETE";
					} else if (dailyQuestProgress[dailyQuestNumber[1]] >= dailyQuestProgressMax[dailyQuestNumber[1]])
					{
						CompleteDailyQuest(1);
					}
				}
				else
				{
					dailyQuestProgress[dailyQuestNumber[1]] = 0;
					DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress01", "0");
					CloudOnce.CloudVariables.DailyQuestProgress01 = 0;
				}

				if (quest02ProgressString != string.Empty)
				{
					dailyQuestProgress[dailyQuestNumber[2]] = int.Parse(quest02ProgressString);

					if (dailyQuestComplete[2] == 1)
					{
						questComplete02BG.SetActive(true);
						dailyQuest02ProgressText.text = "COMPLETE";
					} else if (dailyQuestProgress[dailyQuestNumber[2]] >= dailyQuestProgressMax[dailyQuestNumber[2]])
					{
						CompleteDailyQuest(2);
					}
				}
				else
				{
					dailyQuestProgress[dailyQuestNumber[2]] = 0;
					DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress02", "0");
					CloudOnce.CloudVariables.DailyQuestProgress02 = 0;
				}

				// Progress text is written only for slots not yet rewarded, so the "COMPLETE" set
				// above is kept for rewarded ones.
				dailyQuest00TitleText.text = questTitleList[dailyQuestNumber[0]];
				dailyQuest00DescriptionText.text = questDescriptionList[dailyQuestNumber[0]];
				dailyQuest00RewardText.text = questReward[dailyQuestNumber[0]].ToString();

				if (dailyQuestComplete[0] != 1)
				{
					dailyQuest00ProgressText.text = dailyQuestProgress[dailyQuestNumber[0]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[0]].ToString();
				}

				dailyQuest01TitleText.text = questTitleList[dailyQuestNumber[1]];
				dailyQuest01DescriptionText.text = questDescriptionList[dailyQuestNumber[1]];
				dailyQuest01RewardText.text = questReward[dailyQuestNumber[1]].ToString();

				if (dailyQuestComplete[1] != 1)
				{
					dailyQuest01ProgressText.text = dailyQuestProgress[dailyQuestNumber[1]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[1]].ToString();
				}

				dailyQuest02TitleText.text = questTitleList[dailyQuestNumber[2]];
				dailyQuest02DescriptionText.text = questDescriptionList[dailyQuestNumber[2]];
				dailyQuest02RewardText.text = questReward[dailyQuestNumber[2]].ToString();

				if (dailyQuestComplete[2] != 1)
				{
					dailyQuest02ProgressText.text = dailyQuestProgress[dailyQuestNumber[2]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[2]].ToString();
				}

				// Zeros the per-run quests' progress, saves, and, if a slot was found finished
				// above, sets gameOver so Update begins the pop-up right away.
				Reset();
			}
		} else {
			// Store today's date, trimmed the same way as in Awake, and roll the first set of
			// quests.
			string now = System.DateTime.Now.ToString("s");
			now = now.Substring(0, now.Length - 9);

			Debug.Log("time: " + now);
			DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestTime", now);
			CloudOnce.CloudVariables.DailyQuestTime = now;

			UpdateDailyQuests();

			// After this first roll the slot panel is hidden again, undoing Start's activation.
			mainDailyQuestUI.SetActive(false);
		}
	}

	/// <summary>
	/// Idle until Reset sets gameOver. Each slot's pop-up follows one timeline from its start time.
	/// Up to 1 s the frame, header and title fade in, and the reward is granted on the first frame.
	/// Labels appear at about 0.67, 0.83, 1.0 and 1.17 s. From 1 to 2 s coinText counts up, and at
	/// 2 s the slot's flag clears and the close button appears.
	/// </summary>
	private void Update()
	{
		if (gameOver)
		{
			// Slot 0 is driven directly by its CompleteDuringPlay flag, while slots 1 and 2 use
			// Queued flags; Reset starts slot 0 first whenever it finished.
			if (quest00CompleteDuringPlay)
			{
				// Texts are rewritten every frame while this block runs; they only change when
				// another slot's block takes over.
				completedQuestTitle.text = questTitleList[dailyQuestNumber[0]];
				completedQuestDesc.text = questDescriptionList[dailyQuestNumber[0]];
				completedQuestReward.text = questReward[dailyQuestNumber[0]].ToString();
				completedQuestProgress.text = "COMPLETE";

				dailyQuestCompleteUI.SetActive(true);
				// Seconds since this slot's pop-up began, measured on the unscaled clock.
				float amount = Time.unscaledTime - daily00DisplayStartTime;
				float delta = amount;

				// Staggered thresholds reveal the title, then the reward, then the description,
				// then the progress label together with child 0 of the panel.
				if (amount >= 0.667f && !completeTitleDisplayed)
				{
					completeTitleDisplayed = true;
					completedQuestTitle.gameObject.SetActive(true);
				}

				if (amount >= 0.833f && !completeRewardDisplayed)
				{
					completeRewardDisplayed = true;
					completedQuestReward.gameObject.SetActive(true);
				}

				if (amount >= 1.0f && !completeDescDisplayed)
				{
					completeDescDisplayed = true;
					completedQuestDesc.gameObject.SetActive(true);
				}

				if (amount >= 1.1666f && !completeCompleteDisplayed)
				{
					completeCompleteDisplayed = true;
					completedQuestProgress.gameObject.SetActive(true);

					dailyQuestCompleteUI.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
				}

				// First second: fade-in, plus the one-time reward on the first frame that reaches
				// this block.
				if (delta <= 1f)
				{
					if (!daily00CompleteVideoPlayed)
					{
						// Capture the coin total before and after adding the reward, persist it,
						// and mark the slot complete in both stores; the VideoPlayed flag keeps
						// this from running on later frames.
						fromCoins = MetaPlayerVaribles.metaCoins;
						MetaPlayerVaribles.metaCoins += questReward[dailyQuestNumber[0]];

						DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
						CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;

						toCoins = MetaPlayerVaribles.metaCoins;

						dailyQuestComplete[0] = 1;
						dailyQuest00ProgressText.text = "COMPLETE";
						DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete00", "1");
						CloudOnce.CloudVariables.DailyQuestComplete00 = 1;

						daily00CompleteVideoPlayed = true;
						
						questCompleteImage.gameObject.SetActive(true);
						videoPlayer.targetTexture = questCompleteImage.texture as RenderTexture;
						videoPlayer.Play();

						SFXController.sfxManager.GetComponent<SFXController>().PlayDailyQuestDing();
					}

					// Alpha scales with elapsed time: at 0.5 s the frame is at 0.392, the header
					// at 0.196 and the title at 0.5. At 1 s they reach 0.784, 0.392 and 1.
					questCompleteFrameImage.color = new Vector4(questCompleteFrameImage.color.r,
					questCompleteFrameImage.color.g,
					questCompleteFrameImage.color.b,
					0.784f * delta);

					questCompleteHeaderImage.color = new Vector4(questCompleteHeaderImage.color.r,
					questCompleteHeaderImage.color.g,
					questCompleteHeaderImage.color.b,
					0.392f * delta);

					questCompleteTitleText.color = new Vector4(questCompleteTitleText.color.r,
					questCompleteTitleText.color.g,
					questCompleteTitleText.color.b,
					delta);
				}

				// Second phase: delta is shifted to 0–1 so the counter lerps across this second.
				// With 100 coins before and a 25 reward, at 1.4 s delta is 0.4 and coinText shows
				// 110.
				if (amount > 1f && amount < 2f)
				{
					delta -= 1f;

					if (!daily00RewardGiven)
					{
						daily00RewardGiven = true;
						SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
					}

					coinText.text = Mathf.RoundToInt(Mathf.Lerp(fromCoins, toCoins, delta)).ToString();
				}

				// Clearing the flag stops this block from the next frame on; the close button then
				// hands over to the next slot or ends the sequence.
				if (amount >= 2f) {
					quest00CompleteDuringPlay = false;

					coinText.text = MetaPlayerVaribles.metaCoins.ToString();

					questCompleteCloseButtonObj.SetActive(true);
				}
			}

			// Same timeline for slot 1, keyed on its Queued flag and its own start time, which
			// Reset or the close button set together.
			if (quest01CompleteQueued)
			{
				completedQuestTitle.text = questTitleList[dailyQuestNumber[1]];
				completedQuestDesc.text = questDescriptionList[dailyQuestNumber[1]];
				completedQuestReward.text = questReward[dailyQuestNumber[1]].ToString();
				completedQuestProgress.text = "COMPLETE";

				dailyQuestCompleteUI.SetActive(true);
				float amount = Time.unscaledTime - daily01DisplayStartTime;
				float delta = amount;

				if (amount >= 0.667f && !completeTitleDisplayed)
				{
					completeTitleDisplayed = true;
					completedQuestTitle.gameObject.SetActive(true);
				}

				if (amount >= 0.833f && !completeRewardDisplayed)
				{
					completeRewardDisplayed = true;
					completedQuestReward.gameObject.SetActive(true);
				}

				if (amount >= 1.0f && !completeDescDisplayed)
				{
					completeDescDisplayed = true;
					completedQuestDesc.gameObject.SetActive(true);
				}

				if (amount >= 1.1666f && !completeCompleteDisplayed)
				{
					completeCompleteDisplayed = true;
					completedQuestProgress.gameObject.SetActive(true);

					dailyQuestCompleteUI.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
				}

				if (delta <= 1f)
				{
					if (!daily01CompleteVideoPlayed)
					{
						fromCoins = MetaPlayerVaribles.metaCoins;
						MetaPlayerVaribles.metaCoins += questReward[dailyQuestNumber[1]];

						DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
						CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;

						toCoins = MetaPlayerVaribles.metaCoins;
						dailyQuestComplete[1] = 1;
						dailyQuest01ProgressText.text = "COMPLETE";
						DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete01", "1");
						CloudOnce.CloudVariables.DailyQuestComplete01 = 1;

						daily01CompleteVideoPlayed = true;

						questCompleteImage.gameObject.SetActive(true);
						videoPlayer.targetTexture = questCompleteImage.texture as RenderTexture;
						videoPlayer.Play();

						SFXController.sfxManager.GetComponent<SFXController>().PlayDailyQuestDing();
					}

					questCompleteFrameImage.color = new Vector4(questCompleteFrameImage.color.r,
					questCompleteFrameImage.color.g,
					questCompleteFrameImage.color.b,
					0.784f * delta);

					questCompleteHeaderImage.color = new Vector4(questCompleteHeaderImage.color.r,
					questCompleteHeaderImage.color.g,
					questCompleteHeaderImage.color.b,
					0.392f * delta);

					questCompleteTitleText.color = new Vector4(questCompleteTitleText.color.r,
					questCompleteTitleText.color.g,
					questCompleteTitleText.color.b,
					delta);
				}

				if (amount > 1f && amount < 2f)
				{
					delta -= 1f;

					if (!daily01RewardGiven)
					{
						daily01RewardGiven = true;
						SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
					}

					coinText.text = Mathf.RoundToInt(Mathf.Lerp(fromCoins, toCoins, delta)).ToString();
				}

				if (amount >= 2f) {
					quest01CompleteQueued = false;

					coinText.text = MetaPlayerVaribles.metaCoins.ToString();

					questCompleteCloseButtonObj.SetActive(true);
				}
			}

			// Same timeline for slot 2; if slots 1 and 2 both finished, this runs only after slot
			// 1's pop-up is closed.
			if (quest02CompleteQueued)
			{
				completedQuestTitle.text = questTitleList[dailyQuestNumber[2]];
				completedQuestDesc.text = questDescriptionList[dailyQuestNumber[2]];
				completedQuestReward.text = questReward[dailyQuestNumber[2]].ToString();
				completedQuestProgress.text = "COMPLETE";

				dailyQuestCompleteUI.SetActive(true);
				float amount = Time.unscaledTime - daily02DisplayStartTime;
				float delta = amount;

				if (amount >= 0.667f && !completeTitleDisplayed)
				{
					completeTitleDisplayed = true;
					completedQuestTitle.gameObject.SetActive(true);
				}

				if (amount >= 0.833f && !completeRewardDisplayed)
				{
					completeRewardDisplayed = true;
					completedQuestReward.gameObject.SetActive(true);
				}

				if (amount >= 1.0f && !completeDescDisplayed)
				{
					completeDescDisplayed = true;
					completedQuestDesc.gameObject.SetActive(true);
				}

				if (amount >= 1.1666f && !completeCompleteDisplayed)
				{
					completeCompleteDisplayed = true;
					completedQuestProgress.gameObject.SetActive(true);

					dailyQuestCompleteUI.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
				}

				if (delta <= 1f)
				{
					if (!daily02CompleteVideoPlayed)
					{
						fromCoins = MetaPlayerVaribles.metaCoins;
						MetaPlayerVaribles.metaCoins += questReward[dailyQuestNumber[2]];

						DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
						CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;

						toCoins = MetaPlayerVaribles.metaCoins;
						dailyQuestComplete[2] = 1;
						dailyQuest02ProgressText.text = "COMPLETE";
						DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete02", "1");
						CloudOnce.CloudVariables.DailyQuestComplete02 = 1;

						daily02CompleteVideoPlayed = true;

						questCompleteImage.gameObject.SetActive(true);
						videoPlayer.targetTexture = questCompleteImage.texture as RenderTexture;
						videoPlayer.Play();

						SFXController.sfxManager.GetComponent<SFXController>().PlayDailyQuestDing();
					}

					// Daily 3 fading in
					questCompleteFrameImage.color = new Vector4(questCompleteFrameImage.color.r,
					questCompleteFrameImage.color.g,
					questCompleteFrameImage.color.b,
					0.784f * delta);

					questCompleteHeaderImage.color = new Vector4(questCompleteHeaderImage.color.r,
					questCompleteHeaderImage.color.g,
					questCompleteHeaderImage.color.b,
					0.392f * delta);

					questCompleteTitleText.color = new Vector4(questCompleteTitleText.color.r,
					questCompleteTitleText.color.g,
					questCompleteTitleText.color.b,
					delta);
				}

				if (amount > 1f && amount < 2f)
				{
					delta -= 1f;

					if (!daily02RewardGiven)
					{
						daily02RewardGiven = true;
						SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
					}

					coinText.text = Mathf.RoundToInt(Mathf.Lerp(fromCoins, toCoins, delta)).ToString();
				}

				if (amount >= 2f) {
					quest02CompleteQueued = false;

					coinText.text = MetaPlayerVaribles.metaCoins.ToString();

					questCompleteCloseButtonObj.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Saves CloudOnce storage, hides the pop-up and its labels, and resets the shared display
	/// flags so the next slot's labels can be revealed again.
	/// </summary>
	private void DailyQuestCompleteCloseButtonPressed()
	{
		CloudOnce.Cloud.Storage.Save();

		questCompleteCloseButtonObj.SetActive(false);
		dailyQuestCompleteUI.SetActive(false);

		completeTitleDisplayed = false;
		completedQuestTitle.gameObject.SetActive(false);

		completeRewardDisplayed = false;
		completedQuestReward.gameObject.SetActive(false);

		completeDescDisplayed = false;
		completedQuestDesc.gameObject.SetActive(false);

		completeCompleteDisplayed = false;
		completedQuestProgress.gameObject.SetActive(false);

		dailyQuestCompleteUI.transform.GetChild(5).GetChild(0).gameObject.SetActive(false);

		// Chain to the next waiting slot, slot 1 before slot 2. Its start time is taken now, so
		// its timeline begins when the previous pop-up closes.
		if (quest01CompleteDuringPlay)
		{
			quest01CompleteDuringPlay = false;
			daily01DisplayStartTime = Time.unscaledTime;
			quest01CompleteQueued = true;
		} else if (quest02CompleteDuringPlay)
		{
			quest02CompleteDuringPlay = false;
			daily02DisplayStartTime = Time.unscaledTime;
			quest02CompleteQueued = true;
		} else
		{
			// Nothing left to show: clear every flag and start time and leave the gameOver state,
			// so Update goes idle.
			quest00CompleteDuringPlay = false;
			quest01CompleteDuringPlay = false;
			quest02CompleteDuringPlay = false;
			quest01CompleteQueued = false;
			quest02CompleteQueued = false;
		
			daily00DisplayStartTime = 0f;
			daily01DisplayStartTime = 0f;
			daily02DisplayStartTime = 0f;

			gameOver = false;
		}
	}

	/// <summary>
	/// Rolls one quest per tier, clears the in-memory day state, writes the numbers, completion
	/// flags and progress to both keychain and cloud, and refreshes the slot rows.
	/// </summary>
	public void UpdateDailyQuests()
	{
		// Must run before the text refresh below, which reads the progress table and expects zeros
		// for the new quests.
		ResetDayProgress();

		// Random.Range with ints excludes the upper bound, so each slot draws from its reward
		// tier: slot 0 gets 0–9, slot 1 gets 10–19 and slot 2 gets 20–27. The ranges do not
		// overlap, so no quest number can sit in two slots, and 27 stays inside the 28-entry arrays.
		dailyQuestNumber[0] = Random.Range(0, 10);
		dailyQuestNumber[1] = Random.Range(10, 20);
		dailyQuestNumber[2] = Random.Range(20, 28);
		
		// Each value is written twice, as text to the keychain and as a number to the cloud
		// variable with the same key name.
		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestNumber00", dailyQuestNumber[0].ToString());
		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestNumber01", dailyQuestNumber[1].ToString());
		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestNumber02", dailyQuestNumber[2].ToString());
		CloudOnce.CloudVariables.DailyQuestNumber00 = dailyQuestNumber[0];
		CloudOnce.CloudVariables.DailyQuestNumber01 = dailyQuestNumber[1];
		CloudOnce.CloudVariables.DailyQuestNumber02 = dailyQuestNumber[2];

		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete00", "0");
		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete01", "0");
		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestComplete02", "0");
		CloudOnce.CloudVariables.DailyQuestComplete00 = 0;
		CloudOnce.CloudVariables.DailyQuestComplete01 = 0;
		CloudOnce.CloudVariables.DailyQuestComplete02 = 0;

		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress00", "0");
		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress01", "0");
		DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress02", "0");
		CloudOnce.CloudVariables.DailyQuestProgress00 = 0;
		CloudOnce.CloudVariables.DailyQuestProgress01 = 0;
		CloudOnce.CloudVariables.DailyQuestProgress02 = 0;

		// Progress reads "0/max" here; quest 21, for example, shows "0/30".
		dailyQuest00TitleText.text = questTitleList[dailyQuestNumber[0]];
		dailyQuest00DescriptionText.text = questDescriptionList[dailyQuestNumber[0]];
		dailyQuest00RewardText.text = questReward[dailyQuestNumber[0]].ToString();
		dailyQuest00ProgressText.text = dailyQuestProgress[dailyQuestNumber[0]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[0]].ToString();

		dailyQuest01TitleText.text = questTitleList[dailyQuestNumber[1]];
		dailyQuest01DescriptionText.text = questDescriptionList[dailyQuestNumber[1]];
		dailyQuest01RewardText.text = questReward[dailyQuestNumber[1]].ToString();
		dailyQuest01ProgressText.text = dailyQuestProgress[dailyQuestNumber[1]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[1]].ToString();

		dailyQuest02TitleText.text = questTitleList[dailyQuestNumber[2]];
		dailyQuest02DescriptionText.text = questDescriptionList[dailyQuestNumber[2]];
		dailyQuest02RewardText.text = questReward[dailyQuestNumber[2]].ToString();
		dailyQuest02ProgressText.text = dailyQuestProgress[dailyQuestNumber[2]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[2]].ToString();
	}

	/// <summary>
	/// Flags a finished slot (questNo 0–2) for the post-run pop-up without granting anything.
	/// dailyQuestComplete stays 0 until Update grants the reward, so this check still passes on
	/// repeat calls before then.
	/// </summary>
	private void CompleteDailyQuest(int questNo)
	{
		if (dailyQuestComplete[questNo] == 0) {
			Debug.Log("Complete Daily Quest#: " + questNo + ": " + questTitleList[dailyQuestNumber[questNo]]);

			// Hide the pop-up labels so Update's timeline can reveal them one at a time.
			completedQuestTitle.gameObject.SetActive(false);
			completedQuestDesc.gameObject.SetActive(false);
			completedQuestReward.gameObject.SetActive(false);
			completedQuestProgress.gameObject.SetActive(false);

			if (questNo == 0) {
				quest00CompleteDuringPlay = true;

				dailyQuest00ProgressText.text = "COMPLETE";

				questComplete00BG.SetActive(true);
			}

			if (questNo == 1) {
				quest01CompleteDuringPlay = true;

				dailyQuest01ProgressText.text = "COMPLETE";

				questComplete01BG.SetActive(true);
			}

			if (questNo == 2) {
				quest02CompleteDuringPlay = true;

				dailyQuest02ProgressText.text = "COMPLETE";

				questComplete02BG.SetActive(true);
			}
		}
	}

	/// <summary>
	/// dailyQuestNo is the slot (0–2) whose text and completion flag are used; questNumber indexes
	/// the progress and target tables. Progress is clamped to the target, so an extra event at
	/// "5/5" leaves it at 5. Nothing changes once the slot is rewarded.
	/// </summary>
	private void UpdateQuest(int dailyQuestNo, int questNumber)
	{
		if (dailyQuestComplete[dailyQuestNo] != 1)
		{
			dailyQuestProgress[questNumber] = Mathf.Clamp(dailyQuestProgress[questNumber] + 1, 0, dailyQuestProgressMax[questNumber]);

			if (dailyQuestNo == 0)
			{
				dailyQuest00ProgressText.text = dailyQuestProgress[questNumber].ToString() + "/" + dailyQuestProgressMax[questNumber].ToString();
			}

			if (dailyQuestNo == 1)
			{
				dailyQuest01ProgressText.text = dailyQuestProgress[questNumber].ToString() + "/" + dailyQuestProgressMax[questNumber].ToString();
			}

			if (dailyQuestNo == 2)
			{
				dailyQuest02ProgressText.text = dailyQuestProgress[questNumber].ToString() + "/" + dailyQuestProgressMax[questNumber].ToString();
			}

			// Reaching the target only flags the slot; the reward waits for the pop-up that the
			// next Reset starts.
			if (dailyQuestProgress[questNumber] >= dailyQuestProgressMax[questNumber])
			{
				CompleteDailyQuest(dailyQuestNo);
			}
		}
	}

	/// <summary>
	/// Writes progress for each unrewarded slot to both stores; rewarded slots are skipped because
	/// their completion flag is what gets restored. In this class only Reset calls it, so progress
	/// is saved at restart time.
	/// </summary>
	private void UpdatePersistentQuestData()
	{
		if (dailyQuestComplete[0] != 1)
		{
			DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress00", dailyQuestProgress[dailyQuestNumber[0]].ToString());
			CloudOnce.CloudVariables.DailyQuestProgress00 = dailyQuestProgress[dailyQuestNumber[0]];
		}

		if (dailyQuestComplete[1] != 1)
		{
			DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress01", dailyQuestProgress[dailyQuestNumber[1]].ToString());
			CloudOnce.CloudVariables.DailyQuestProgress01 = dailyQuestProgress[dailyQuestNumber[1]];
		}

		if (dailyQuestComplete[2] != 1)
		{
			DataManagementScript.DMS_Instance.SetKeychainValue("DailyQuestProgress02", dailyQuestProgress[dailyQuestNumber[2]].ToString());
			CloudOnce.CloudVariables.DailyQuestProgress02 = dailyQuestProgress[dailyQuestNumber[2]];
		}
	}

	/// <summary>
	/// Each event method scans all three slots. With freshly rolled quests, 0 can only be in slot 0
	/// and 23 only in slot 2. One UFO kill can therefore advance two quests at once.
	/// </summary>
	public void DestroyUFO()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 0)
			{
				UpdateQuest(i, 0);
			}
			if (dailyQuestNumber[i] == 23)
			{
				UpdateQuest(i, 23);
			}
		}
	}

	/// <summary>
	/// Crabship kills feed quest 1 (target 1) and quest 24 (target 5).
	/// </summary>
	public void DestroyCrabship()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 1)
			{
				UpdateQuest(i, 1);
			}
			if (dailyQuestNumber[i] == 24)
			{
				UpdateQuest(i, 24);
			}
		}
	}

	/// <summary>
	/// Asteroids feed quest 2 (target 1) and quest 14 (target 5).
	/// </summary>
	public void DestroyAsteroid()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 2)
			{
				UpdateQuest(i, 2);
			}
			if (dailyQuestNumber[i] == 14)
			{
				UpdateQuest(i, 14);
			}
		}
	}

	/// <summary>
	/// Cows feed quest 3 (target 10) and quest 19 (target 20).
	/// </summary>
	public void DestroyCow()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 3)
			{
				UpdateQuest(i, 3);
			}
			if (dailyQuestNumber[i] == 19)
			{
				UpdateQuest(i, 19);
			}
		}
	}

	/// <summary>
	/// Each of quests 4–8 counts only for its own planet, recognised by the instance name with
	/// Unity's "(Clone)" suffix, so a renamed prefab no longer matches.
	/// </summary>
	public void CrashIntoPlanet(GameObject planet)
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 4)
			{
				if (planet.name == "Planet_Temperate(Clone)")
				{
					UpdateQuest(i, 4);
				}
			}

			if (dailyQuestNumber[i] == 5)
			{
				if (planet.name == "Planet_BlackHole(Clone)")
				{
					UpdateQuest(i, 5);
				}
			}

			if (dailyQuestNumber[i] == 6)
			{
				if (planet.name == "Planet_Volcanic(Clone)")
				{
					UpdateQuest(i, 6);
				}
			}

			if (dailyQuestNumber[i] == 7)
			{
				if (planet.name == "Planet_Broken(Clone)")
				{
					UpdateQuest(i, 7);
				}
			}

			if (dailyQuestNumber[i] == 8)
			{
				if (planet.name == "Planet_Moon(Clone)")
				{
					UpdateQuest(i, 8);
				}
			}
		}
	}

	/// <summary>
	/// Arm hits feed quest 9 (target 5) and quest 27 (target 10).
	/// </summary>
	public void DestroyArms()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 9)
			{
				UpdateQuest(i, 9);
			}
			if (dailyQuestNumber[i] == 27)
			{
				UpdateQuest(i, 27);
			}
		}
	}

	/// <summary>
	/// Fuel pickups feed quests 10 and 21, per-run counts that Reset zeros at each restart.
	/// </summary>
	public void CollectFuel()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 10)
			{
				UpdateQuest(i, 10);
			}
			if (dailyQuestNumber[i] == 21)
			{
				UpdateQuest(i, 21);
			}
		}
	}

	/// <summary>
	/// Coin pickups feed quests 11 and 22, which Reset also zeros each run.
	/// </summary>
	public void CollectCoins()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 11)
			{
				UpdateQuest(i, 11);
			}
			if (dailyQuestNumber[i] == 22)
			{
				UpdateQuest(i, 22);
			}
		}
	}

	/// <summary>
	/// Fighter kills feed quest 16 (target 1) and quest 25 (target 3).
	/// </summary>
	public void KillFighters()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 16)
			{
				UpdateQuest(i, 16);
			}
			if (dailyQuestNumber[i] == 25)
			{
				UpdateQuest(i, 25);
			}
		}
	}

	/// <summary>
	/// A double orbit counts toward quest 12 for any object, but toward quest 17 only when the
	/// object is the space station instance.
	/// </summary>
	public void OrbitPlanetTwice(GameObject planet)
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 12)
			{
				UpdateQuest(i, 12);
			}
			if (dailyQuestNumber[i] == 17)
			{
				if (planet.name == "SpaceStationMaster(Clone)") {
					UpdateQuest(i, 17);
				}
			}
		}
	}

	/// <summary>
	/// When freshly rolled, quests 13 and 15 both fall in slot 1's range, so at most one of them is
	/// active; each counts only for its matching planet name.
	/// </summary>
	public void OrbitPlanetThrice(GameObject planet)
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 13)
			{
				if (planet.name == "Planet_BlackHole(Clone)") {
					UpdateQuest(i, 13);
				}
			}
		}
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 15)
			{
				if (planet.name == "Planet_Volcanic(Clone)") {
					UpdateQuest(i, 15);
				}
			}
		}
	}

	/// <summary>
	/// Each orbit entry feeds quests 18 and 26, per-run counts cleared by Reset.
	/// </summary>
	public void EnterOrbit()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 18)
			{
				UpdateQuest(i, 18);
			}
			if (dailyQuestNumber[i] == 26)
			{
				UpdateQuest(i, 26);
			}
		}
	}

	/// <summary>
	/// Only quest 20 is checked, which is drawn into slot 2.
	/// </summary>
	public void RagsToRiches()
	{
		for (int i = 0; i < dailyQuestNumber.Length; i++)
		{
			if (dailyQuestNumber[i] == 20)
			{
				UpdateQuest(i, 20);
			}
		}
	}

	/// <summary>
	/// Runs on every RestartGame and at the end of the same-day restore. Zeros the seven per-run
	/// quests, saves progress, starts the pop-up sequence if anything finished, and refreshes every
	/// slot's progress text.
	/// </summary>
	public void Reset()
	{
		// Zeroing before UpdatePersistentQuestData makes a per-run quest save 0 rather than the
		// last run's count.
		dailyQuestProgress[10] = 0;
		dailyQuestProgress[11] = 0;
		dailyQuestProgress[12] = 0;
		dailyQuestProgress[18] = 0;
		dailyQuestProgress[21] = 0;
		dailyQuestProgress[22] = 0;
		dailyQuestProgress[26] = 0;

		UpdatePersistentQuestData();

		if (!firstPlay)
		{
			// Choose the first slot to show. Slot 0 keeps its flag and only gets a start time;
			// otherwise slot 1, then slot 2, moves to its Queued flag. Any later slots wait for
			// the close button.
			if (quest00CompleteDuringPlay || quest01CompleteDuringPlay || quest02CompleteDuringPlay)
			{
				gameOver = true;

				if (!quest00CompleteDuringPlay) {
					if (quest01CompleteDuringPlay) {
						quest01CompleteDuringPlay = false;
						daily01DisplayStartTime = Time.unscaledTime;
						quest01CompleteQueued = true;
					} else {
						quest02CompleteDuringPlay = false;
						daily02DisplayStartTime = Time.unscaledTime;
						quest02CompleteQueued = true;
					}
				} else
				{
					daily00DisplayStartTime = Time.unscaledTime;
				}
			}
		}

		if (firstPlay)
		{
			mainDailyQuestUI.SetActive(true);
			firstPlay = false;
		}

		// A slot shows "COMPLETE" only once its reward is granted; a slot flagged but not yet
		// rewarded still shows its count, such as "5/5", until Update grants it.
		if (dailyQuestComplete[0] == 0)
		{
			dailyQuest00ProgressText.text = dailyQuestProgress[dailyQuestNumber[0]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[0]].ToString();
		} else
		{
			dailyQuest00ProgressText.text = "COMPLETE";
		}

		if (dailyQuestComplete[1] == 0)
		{
			dailyQuest01ProgressText.text = dailyQuestProgress[dailyQuestNumber[1]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[1]].ToString();
		} else
		{
			dailyQuest01ProgressText.text = "COMPLETE";
		}

		if (dailyQuestComplete[2] == 0)
		{
			dailyQuest02ProgressText.text = dailyQuestProgress[dailyQuestNumber[2]].ToString() + "/" + dailyQuestProgressMax[dailyQuestNumber[2]].ToString();
		} else
		{
			dailyQuest02ProgressText.text = "COMPLETE";
		}
	}

	/// <summary>
	/// Clears every per-day guard and all 28 progress entries so a new day's quests start from zero
	/// and can grant rewards again; the stores are updated separately by UpdateDailyQuests.
	/// </summary>
	public void ResetDayProgress()
	{
		daily00RewardGiven = false;
		daily01RewardGiven = false;
		daily02RewardGiven = false;

		daily00CompleteVideoPlayed = false;
		daily01CompleteVideoPlayed = false;
		daily02CompleteVideoPlayed = false;

		dailyQuestComplete[0] = 0;
		dailyQuestComplete[1] = 0;
		dailyQuestComplete[2] = 0;

		dailyQuestProgress[0] = 0;
		dailyQuestProgress[1] = 0;
		dailyQuestProgress[2] = 0;
		dailyQuestProgress[3] = 0;
		dailyQuestProgress[4] = 0;
		dailyQuestProgress[5] = 0;
		dailyQuestProgress[6] = 0;
		dailyQuestProgress[7] = 0;
		dailyQuestProgress[8] = 0;
		dailyQuestProgress[9] = 0;
		dailyQuestProgress[10] = 0;
		dailyQuestProgress[11] = 0;
		dailyQuestProgress[12] = 0;
		dailyQuestProgress[13] = 0;
		dailyQuestProgress[14] = 0;
		dailyQuestProgress[15] = 0;
		dailyQuestProgress[16] = 0;
		dailyQuestProgress[17] = 0;
		dailyQuestProgress[18] = 0;
		dailyQuestProgress[19] = 0;
		dailyQuestProgress[20] = 0;
		dailyQuestProgress[21] = 0;
		dailyQuestProgress[22] = 0;
		dailyQuestProgress[23] = 0;
		dailyQuestProgress[24] = 0;
		dailyQuestProgress[25] = 0;
		dailyQuestProgress[26] = 0;
		dailyQuestProgress[27] = 0;
	}
}
