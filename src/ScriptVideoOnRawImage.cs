/*
 * Plays an achievement celebration. QueueVideo loads the description, reward and icon and records
 * a start time. Update then walks a six-second timeline from that time: it starts the video on the
 * RawImage, shows the UI and credits the coins, then fades out the video and then the UI. The coin
 * counters count up to the new total over 1.5 seconds, and the balance is saved to the keychain
 * and to CloudOnce. An achievement that arrives while another plays is parked in four parallel
 * lists and resubmitted six seconds after it was parked. All timing uses Time.unscaledTime, so the
 * sequence runs even when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Collections;
using System.Collections.Generic;

public class ScriptVideoOnRawImage : MonoBehaviour {

	/// <summary>
	/// Set in Awake; another instance that wakes later replaces it.
	/// </summary>
	public static ScriptVideoOnRawImage Instance { get; set; }
	
	public RawImage image;      //Raw Image to Show Video Images

	public GameObject achievementUI;
	public GameObject achievementTextUI;
	public GameObject coinIcon;
	public GameObject rewardValue;
	public GameObject achievementImageObject;
	public Sprite[] achievementIcons;

	public Text coinText_mainGame;
	public Text coinText_shipSelect;

	/// <summary>
	/// True from the moment QueueVideo accepts an achievement until the six-second end step. While
	/// it is set, new achievements are delayed.
	/// </summary>
	private bool playingAchievement = false;

	private Image achievementUI_Image;
	private Text achievementText;
	private VideoPlayer videoPlayer;  //Video Player to Play the Achievement Video
	private VideoSource videoSource;
	private Image coinImage;
	private Text rewardValueText;
	private Image achievementImage;

	//coin stream
	private bool coinStream = false;
	private int fromCoins;
	private int toCoins;
	private float streamStartTime;

	private int achievementRewardValue;

	//Queue Videos
	private List<float> delayStartTime = new List<float> ();
	private List<int> delayAchievementNumber = new List<int> ();
	private List<string> delayAchievementDesc = new List<string> ();
	private List<int> delayAchievementValue = new List<int> ();
	private bool delayingAchievement = false;

	private float playVideoStartTime;

	private bool playingVideo = false;

	/// <summary>
	/// Each flag makes its timeline step run once per achievement; all four are cleared at the end
	/// step.
	/// </summary>
	private bool playAchievementStep1 = false;
	private bool playAchievementStep2 = false;
	private bool playAchievementStep3 = false;
	private bool playAchievementStep4 = false;

	private bool _IsLerping_Video = false;
	private float _StartLerp_Video;


	private bool _IsLerping_UI = false;
	private float _StartLerp_UI;
	private float _LerpTimeUI = 0.3f;

	void Awake() {
		Instance = this;
	}

	//Start is called before the first frame update
	void Start() {
	
		videoPlayer = gameObject.GetComponent<VideoPlayer>();
		achievementUI_Image = achievementUI.GetComponent<Image>();
		achievementText = achievementTextUI.GetComponent<Text>();
		coinImage = coinIcon.GetComponent<Image>();
		achievementImage = achievementImageObject.GetComponent<Image> ();
		rewardValueText = rewardValue.GetComponent<Text> ();


		// The render texture matches the RawImage's rect, truncated to whole pixels, with a 24-bit
		// depth buffer. Start must run before the first video plays, because step 1 uses this
		// texture as the player's target.
		int width = (int)image.rectTransform.rect.width;
		int height = (int)image.rectTransform.rect.height;

		image.texture = new RenderTexture(width, height, 24);
	}

	//Update is called once per frame
	void Update() {
	
		if (_IsLerping_Video)
		{
			if (Time.unscaledTime - _StartLerp_Video <= 1f)
			{
				// Alpha falls linearly over one second of unscaled time, so 0.25 s after the fade
				// starts, alpha is 0.75.
				image.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, Time.unscaledTime - _StartLerp_Video));
			}

			if (Time.unscaledTime - _StartLerp_Video > 1f)
			{
				_IsLerping_Video = false;
				image.gameObject.SetActive (false);
				// Alpha is restored after hiding, so the next achievement shows the video fully
				// opaque.
				image.color = new Vector4(1f, 1f, 1f, 1f);
			}
		}

		if (_IsLerping_UI)
		{
			if (Time.unscaledTime - _StartLerp_UI <= _LerpTimeUI)
			{
				// Elapsed time is divided by _LerpTimeUI to map the 0.3 s fade onto 0 to 1, so at
				// 0.15 s every element is at alpha 0.5.
				achievementUI_Image.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, (Time.unscaledTime - _StartLerp_UI) / _LerpTimeUI));
				achievementText.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, (Time.unscaledTime - _StartLerp_UI) / _LerpTimeUI));
				coinImage.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, (Time.unscaledTime - _StartLerp_UI) / _LerpTimeUI));
				rewardValueText.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, (Time.unscaledTime - _StartLerp_UI) / _LerpTimeUI));
				achievementImage.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, (Time.unscaledTime - _StartLerp_UI) / _LerpTimeUI));
			}

			if (Time.unscaledTime - _StartLerp_UI > _LerpTimeUI)
			{
				_IsLerping_UI = false;
				achievementUI.gameObject.SetActive (false);
				achievementUI_Image.color = new Vector4(1f, 1f, 1f, 1f);
				achievementTextUI.gameObject.SetActive (false);
				achievementText.color = new Vector4(1f, 1f, 1f, 1f);
				coinIcon.gameObject.SetActive (false);
				coinImage.color = new Vector4(1f, 1f, 1f, 1f);
				rewardValue.gameObject.SetActive (false);
				rewardValueText.color = new Vector4(1f, 1f, 1f, 1f);
				achievementImageObject.gameObject.SetActive (false);
				achievementImage.color = new Vector4(1f, 1f, 1f, 1f);
			}
		}

		//coinstream

		if (coinStream) {
			//1.5 seconds to fill up
			float timeElapsed = Time.unscaledTime - streamStartTime;
			float timePercentElapsed = timeElapsed/1.5f;
			// Mathf.Lerp clamps its factor to 1, so late frames do not overshoot. Going from 100
			// to 150 coins, 0.75 s in gives 125.
			int currentCoinValue = Mathf.RoundToInt (Mathf.Lerp (fromCoins, toCoins, timePercentElapsed));
			coinText_mainGame.text = currentCoinValue.ToString ();
			coinText_shipSelect.text = currentCoinValue.ToString ();
			if (timePercentElapsed >= 1) {
				coinStream = false;
				// The final text comes from the live balance rather than toCoins, so it also shows
				// any change made during the count.
				coinText_mainGame.text = MetaPlayerVaribles.metaCoins.ToString ();
				coinText_shipSelect.text = MetaPlayerVaribles.metaCoins.ToString ();
			}
		}

		//delayed achievement video(s)

		if (delayingAchievement && delayStartTime.Count > 0 && delayStartTime [0] + 6f < Time.unscaledTime) {
			//assign values
			int achievementNumber = delayAchievementNumber[0];
			string achievementDesc = delayAchievementDesc[0];
			int achievementValue = delayAchievementValue [0];

			//remove entry
			delayStartTime.RemoveAt (0);
			delayAchievementNumber.RemoveAt (0);
			delayAchievementDesc.RemoveAt (0);
			delayAchievementValue.RemoveAt (0);
			delayingAchievement = delayStartTime.Count > 0;

			QueueVideo (achievementNumber, achievementDesc, achievementValue);
		}

		//start video clip

		if (playingVideo && playVideoStartTime + 1f > Time.unscaledTime && !playAchievementStep1) {
			playAchievementStep1 = true;
			image.gameObject.SetActive (true);
			videoPlayer.targetTexture = image.texture as RenderTexture;
			videoPlayer.Play();
			SFXController.sfxManager.GetComponent<SFXController> ().PlayAchievementDing ();
		}

		//icon appears

		if (playingVideo && playVideoStartTime + 1f < Time.unscaledTime && playVideoStartTime + 2f > Time.unscaledTime && !playAchievementStep2) {
			playAchievementStep2 = true;
			achievementUI.SetActive (true);
			achievementTextUI.SetActive (true);
			coinIcon.SetActive (true);
			rewardValue.SetActive (true);
			achievementImageObject.SetActive (true);

			SFXController.sfxManager.GetComponent<SFXController> ().PlayCoinPurchase ();
			fromCoins = MetaPlayerVaribles.metaCoins;
			// The reward is credited when the UI appears, and the new balance is written to both
			// stores in the same step.
			MetaPlayerVaribles.metaCoins += achievementRewardValue;

			//save gold earned from achievement
			DataManagementScript.DMS_Instance.SetKeychainValue ("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
			CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;

			toCoins = MetaPlayerVaribles.metaCoins;
			coinStream = true;
			streamStartTime = Time.unscaledTime;
		}

		//start dissolve off video

		if (playingVideo && playVideoStartTime + 2f < Time.unscaledTime && playVideoStartTime + 3f > Time.unscaledTime && !playAchievementStep3) {
			playAchievementStep3 = true;
			_StartLerp_Video = Time.unscaledTime;
			_IsLerping_Video = true;
		}

		//start dissolve off ui

		if (playingVideo && playVideoStartTime + 3f < Time.unscaledTime && playVideoStartTime + 6f > Time.unscaledTime && !playAchievementStep4) {
			playAchievementStep4 = true;
			_StartLerp_UI = Time.unscaledTime;
			_IsLerping_UI = true;
		}

		//end video

		if (playingVideo && playVideoStartTime + 6f < Time.unscaledTime) {
			playingVideo = false;
			playingAchievement = false;

			playAchievementStep1 = false;
			playAchievementStep2 = false;
			playAchievementStep3 = false;
			playAchievementStep4 = false;
		}
	}

	public void QueueVideo (int achievementNumber, string achievementDesc, int achievementValue) {
		if (!playingAchievement) {
			playingAchievement = true;
			achievementRewardValue = achievementValue;
			achievementText.text = achievementDesc;
			rewardValueText.text = achievementValue.ToString ();
			// achievementNumber is one-based, so 1 selects achievementIcons[0].
			achievementImage.sprite = achievementIcons [achievementNumber-1];
			playVideoStartTime = Time.unscaledTime;
			playingVideo = true;
		} else {
			DelayAchievement (achievementNumber, achievementDesc, achievementValue);
		}
	}

	void DelayAchievement(int achievementNumber, string achievementDesc, int achievementValue) {
		// Records when the achievement was parked; Update compares this time against the
		// six-second delay.
		delayStartTime.Add (Time.unscaledTime);
		delayAchievementNumber.Add (achievementNumber);
		delayAchievementDesc.Add (achievementDesc);
		delayAchievementValue.Add (achievementValue);
		delayingAchievement = true;
	}
}
