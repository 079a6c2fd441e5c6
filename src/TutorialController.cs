/*
 * Runs a timed tutorial overlay that shows the orbit and flight controls by driving the player's
 * rocket and UI itself. It starts when PlayerController.ChangeFocus reports the first
 * Planet-tagged target and plays the orbit timeline. A second, space timeline plays once
 * ContinueSpaceTutorial is called. Both timelines and the closing countdown are stepped in Update
 * from one private clock that only advances while the app has focus. The end button stops both
 * timelines and runs a 3-2-1 countdown, then deactivates this object. OnEnable resets the state so
 * the sequence can run again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Expects this object's child 0 to be an Image used as the darkening overlay. resumeCountdownUI
/// needs an Image at child 0 and a Text at child 1, and endTutorialButton needs a Button and a Text
/// at child 0.
/// </summary>
public class TutorialController : MonoBehaviour
{
	/// <summary>
	/// Root of the player's rocket. Its PlayerController receives the scripted orbit taps, and its
	/// child 0 is the model whose local Y angle is tilted during the turning demo.
	/// </summary>
	public GameObject rocketMaster;
	public GameObject tutorialFinger;
	/// <summary>
	/// Its DeathBox.isPregame is true from the first planet until the close countdown finishes.
	/// </summary>
	public GameObject deathbox;
	public GameObject clickInterrupt;
	public Image tutorialTextBG;
	public Text tutorialText;

	public GameObject ejectButton;
	public GameObject attackButton;

	/// <summary>
	/// Child 0 of the anchor is stretched into a line reaching from origin to the rotating ship
	/// icon in uiShipRotate.
	/// </summary>
	public GameObject uiTurnAnchor;
	public GameObject uiShipRotate;

	public GameObject resumeCountdownUI;

	public GameObject endTutorialButton;

	GameObject gameController;

	/// <summary>
	/// Set only when the space timeline reaches its end; if still false when the end button is
	/// pressed, the skip is saved to PlayerPrefs.
	/// </summary>
	bool wholeTutorialWatched;

	GameObject resumeDarken;

	bool firstPlanet = false; //When you hit the first planet in the tutorial

	private bool startOrbitTutorial = false;
	private bool startSpaceTutorial = false;

	/// <summary>
	/// World position of the finger captured in Start, used as the start of the first finger move
	/// toward the planet.
	/// </summary>
	Vector3 fingerStartLoc;

	/// <summary>
	/// The two timelines measure t = _CurrentTime - _LerpStartTime. Both values are set to
	/// Time.unscaledTime when a timeline starts, and only _CurrentTime advances afterwards.
	/// </summary>
	private float _LerpStartTime;
	private float _CurrentTime;
	/// <summary>
	/// Length of the first orbit fade-in and of the finger's move to the planet.
	/// </summary>
	private float _LerpTotalTime = 1.0f;

	private GameObject planetTarget;

	/// <summary>
	/// One-shot guard for text and position setup inside a window. Windows that come before a setup
	/// window clear it again.
	/// </summary>
	private bool textSetup;

	/// <summary>
	/// Reset in each "show" window and set in the following "do" window, so the orbit or fire call
	/// runs once per tap.
	/// </summary>
	private bool moveInGo;
	private bool moveOutGo;

	private Image ejectButtonImage;
	private Image endTutorialButtonImage;
	private Image tutorialFingerImage;

	private Text endTutorialText;

	Vector3 lerpStart;
	Vector3 lerpDest;

	/// <summary>
	/// While true, Update writes rocketPos back to the rocket every frame, freezing its position
	/// but not its rotation.
	/// </summary>
	private bool holdRocket;

	/// <summary>
	/// Extra local Y angle added to the rocket model during the turning demo, eased toward -50 for
	/// right and +50 for left.
	/// </summary>
	private float rotatedY;

	/// <summary>
	/// Local angles of the rocket model, captured when the orbit text first appears, that the
	/// turning demo tilts from.
	/// </summary>
	private float baseEulerX;
	private float baseEulerY;
	private float baseEulerZ;

	/// <summary>
	/// Local UI point the turn line is drawn from, reset to (0, 50) in several places.
	/// </summary>
	private Vector3 origin;

	private Image countdownCircle;
	private Text countdownText;

	/// <summary>
	/// Seconds of focused, unscaled time since the end button was pressed; drives the 3-2-1
	/// countdown.
	/// </summary>
	private float closeTutorialElapsed;
	private bool closeTutorial;

	/// <summary>
	/// Each flag makes its countdown step play the click sound once, not every frame.
	/// </summary>
	private bool countDownTick_01;
	private bool countDownTick_02;
	private bool countDownTick_03;
	private bool countDownTick_04;

	private RectTransform endTutorialRect;

	/// <summary>
	/// While true, none of the three clocks advance, so the tutorial pauses in place when the app
	/// loses focus.
	/// </summary>
	private bool lostFocus;

	private Vector3 rocketPos;

    /// <summary>
    /// Start runs after the first OnEnable, so fingerStartLoc records the position OnEnable placed
    /// the finger at.
    /// </summary>
    void Start()
    {
        gameController = GameObject.Find("GameController");

        // Unsubscribed in OnDestroy so the static event does not keep calling a destroyed object.
        PlayerController.ChangeFocus += StartTutorial;

		endTutorialRect = endTutorialButton.transform.GetComponent<RectTransform>();
		countdownCircle = resumeCountdownUI.transform.GetChild(0).GetComponent<Image>();
		tutorialFingerImage = tutorialFinger.transform.GetComponent<Image>();
		countdownText = resumeCountdownUI.transform.GetChild(1).GetComponent<Text>();

		// Same child that OnEnable darkens and hides.
		resumeDarken = gameObject.transform.GetChild (0).gameObject;

		clickInterrupt.SetActive (false);
		tutorialFinger.SetActive (false);

		tutorialTextBG.gameObject.SetActive (false);
		tutorialText.gameObject.SetActive (false);

		fingerStartLoc = tutorialFinger.transform.position;

		ejectButtonImage = ejectButton.GetComponent<Image> ();
		endTutorialButtonImage = endTutorialButton.GetComponent<Image> ();
		endTutorialText = endTutorialButton.transform.GetChild (0).gameObject.GetComponent<Text> ();

		// Resting point of the turn demo, in the local space of the UI elements it positions.
		origin = new Vector3 (0.0f, 50.0f, 0.0f);

		Button btn = endTutorialButton.GetComponent<Button>();
		btn.onClick.AddListener(ButtonCloseTutorial);

    }

	void OnDestroy(){
		PlayerController.ChangeFocus -= StartTutorial;
	}

    private void Update()
    {
		//Hold the rocket in place during the space tutorial
		if (holdRocket) {
			// Runs before the timelines below, so the snapshot taken on the first space frame is
			// applied from the next frame on.
			rocketMaster.transform.position = rocketPos;
		}
			
		// Countdown after the end button: the ring empties, refills, then empties again over three
		// seconds. Then the tutorial closes.
		if (closeTutorial) {

			if (!lostFocus) {
				// Frames of 0.2 s or more add nothing, so a stall never jumps the clock. Every
				// counted step is under 0.2 s, so each open window of 0.25 s or wider gets at
				// least one frame.
				if (Time.unscaledDeltaTime < 0.2f) {
					closeTutorialElapsed += Time.unscaledDeltaTime;
				}
			}
					
			if (closeTutorialElapsed < 1.0f) {
				if (!countDownTick_01) {
					countDownTick_01 = true;
					SFXController.sfxManager.GetComponent<SFXController> ().PlayUIButtonClick ();
				}
				countdownCircle.fillClockwise = false;
				// At 0.25 s the ring is 0.75 full counterclockwise; at 1.25 s it is 0.25 full
				// clockwise; at 2.25 s it is 0.75 full again.
				countdownCircle.fillAmount = 1 - closeTutorialElapsed;
				countdownText.text = "3";
			}
			if (closeTutorialElapsed >= 1.0f && closeTutorialElapsed < 2.0f) {
				if (!countDownTick_02) {
					countDownTick_02 = true;
					SFXController.sfxManager.GetComponent<SFXController> ().PlayUIButtonClick ();
				}
				countdownCircle.fillClockwise = true;
				countdownCircle.fillAmount = closeTutorialElapsed - 1.0f;
				countdownText.text = "2";
			}
			if (closeTutorialElapsed >= 2.0f && closeTutorialElapsed < 3.0f) {
				if (!countDownTick_03) {
					countDownTick_03 = true;
					SFXController.sfxManager.GetComponent<SFXController> ().PlayUIButtonClick ();
				}
				countdownCircle.fillClockwise = false;
				countdownCircle.fillAmount = 3 - closeTutorialElapsed;
				countdownText.text = "1";
			}
			// The test is strictly greater, so a frame landing exactly on 3.0 matches no step and
			// the close waits for the next frame.
			if (closeTutorialElapsed > 3.0f) {
				if (!countDownTick_04) {
					countDownTick_04 = true;
					SFXController.sfxManager.GetComponent<SFXController> ().PlayUIButtonClick ();
				}
				if (closeTutorial) {
					closeTutorial = false;
					closeTutorialUI ();
				}
			}
		}

		//Orbiting

		if (startOrbitTutorial) {

			// Orbit timeline: text fades in at 0–2 s and the finger moves to the planet at 2–3 s.
			// It taps in twice near 3.75 and 5.25, and taps out twice near 8.25 and 9.25. It taps
			// eject at 12.25–12.5 and fades the finger at 12.5–13. Gaps between windows hold the
			// last pose.
			if (!lostFocus) {
				if (Time.unscaledDeltaTime < 0.2f) {
					_CurrentTime += Time.unscaledDeltaTime;
				}
			}
			//Text and Start of Orbiting
			if ((_CurrentTime - _LerpStartTime) < 2.0f) {
				// Hides the action buttons and shows the text and the end button. The fade below
				// raises their alpha from 0.
				if (!textSetup) {
					textSetup = true;
					ejectButton.SetActive (false);
					attackButton.SetActive (false);
					endTutorialButton.SetActive (true);
					tutorialTextBG.gameObject.SetActive (true);
					tutorialText.gameObject.SetActive (true);
					tutorialText.text = "Tap inside the orbit rings to move in a ring.";
					// Later turning frames add rotatedY to these angles, so they must be captured
					// before the space timeline runs.
					baseEulerX = rocketMaster.transform.GetChild(0).gameObject.transform.localEulerAngles.x;
					baseEulerY = rocketMaster.transform.GetChild(0).gameObject.transform.localEulerAngles.y;
					baseEulerZ = rocketMaster.transform.GetChild(0).gameObject.transform.localEulerAngles.z;
				}

				// With _LerpTotalTime 1, at t = 0.4 the alpha is 0.4; after 1 s the alpha stays
				// where the last frame left it.
				float elapsedTime = ((_CurrentTime - _LerpStartTime) / _LerpTotalTime);
				if (elapsedTime < 1.0f) {
					tutorialTextBG.color = new Vector4 (tutorialTextBG.color.r, tutorialTextBG.color.g, tutorialTextBG.color.b, elapsedTime);
					tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, elapsedTime);
					endTutorialButtonImage.color = new Vector4 (endTutorialButtonImage.color.r, endTutorialButtonImage.color.g, endTutorialButtonImage.color.b, elapsedTime);
					endTutorialText.color = new Vector4 (endTutorialText.color.r, endTutorialText.color.g, endTutorialText.color.b, elapsedTime);
				}
			}

			//Show the Hand going to the planet
			if ((_CurrentTime - _LerpStartTime) > 2.0f && (_CurrentTime - _LerpStartTime) < 3.0f) {
				textSetup = false;

				// Starts at 0 when t = 2; SmoothStep eases the move into and out of the target.
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 2.0f)) / _LerpTotalTime);

				if (elapsedTime < 1.0f) {
					// The destination is recomputed every frame from the planet's screen point, so
					// the finger tracks the planet while it moves. The fixed (+25, -75) offset
					// places the finger relative to that point.
					lerpDest = RectTransformUtility.WorldToScreenPoint (Camera.main, planetTarget.transform.position);
					lerpDest = new Vector3 (lerpDest.x + 25.0f, lerpDest.y - 75.0f, 0.0f);
					tutorialFinger.transform.position = Vector3.Lerp (fingerStartLoc, lerpDest, Mathf.SmoothStep (0f, 1f, elapsedTime));
				}
			}

			//Show the Tap In
			if ((_CurrentTime - _LerpStartTime) > 3.5f && (_CurrentTime - _LerpStartTime) < 3.75f) {

				// The finger tilts to 45 degrees over 0.25 s as a press, and the next window
				// releases it.
				moveInGo = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 3.5f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (0.0f, 45.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}
			//Do Tap In
			if ((_CurrentTime - _LerpStartTime) > 3.75f && (_CurrentTime - _LerpStartTime) < 4.0f) {
				// Calls the same orbit change a real tap would. The flag keeps it from repeating
				// on later frames of the window.
				if (!moveInGo) {
					moveInGo = true;
					PlayerController scriptController = (PlayerController)rocketMaster.GetComponent(typeof(PlayerController));
					scriptController.MoveInOrbit();
				}
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 3.75f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (45.0f, 0.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}

			//Show the Tap In
			if ((_CurrentTime - _LerpStartTime) > 5.0f && (_CurrentTime - _LerpStartTime) < 5.25f) {

				moveInGo = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 5.0f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (0.0f, 45.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}
			//Do Tap In
			if ((_CurrentTime - _LerpStartTime) > 5.25f && (_CurrentTime - _LerpStartTime) < 5.5f) {
				if (!moveInGo) {
					moveInGo = true;
					PlayerController scriptController = (PlayerController)rocketMaster.GetComponent(typeof(PlayerController));
					scriptController.MoveInOrbit();
				}
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 5.25f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (45.0f, 0.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}



			//Fade out text
			if ((_CurrentTime - _LerpStartTime) > 6.0f && (_CurrentTime - _LerpStartTime) < 6.5f) {
				// Example: at t = 6.25, elapsedTime is (6.25 - 6) / 0.5 = 0.5, so the text is half
				// faded out.
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 6.0f)) / (0.5f));
				if (elapsedTime < 1.0f) {
					tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, 1.0f - elapsedTime);
				}
			}
			if ((_CurrentTime - _LerpStartTime) > 6.5f && (_CurrentTime - _LerpStartTime) < 7.0f) {
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 6.5f)) / (0.5f));

				if (elapsedTime < 1.0f) {

					// The start point is the planet-relative spot the finger reached in the first
					// move. The finger then glides to 90% of screen width and 10% of screen
					// height, outside the rings.
					if (!textSetup) {
						textSetup = true;
						tutorialText.text = "Tap outside the orbit rings to move out a ring.";
						lerpStart = RectTransformUtility.WorldToScreenPoint (Camera.main, planetTarget.transform.position);
						lerpStart = new Vector3 (lerpStart.x + 25.0f, lerpStart.y - 75.0f, 0.0f);
						lerpDest = new Vector3 (Screen.width*0.9f, Screen.height*0.1f, 0.0f);
					}

					tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, elapsedTime);

					tutorialFinger.transform.position = Vector3.Lerp (lerpStart, lerpDest, Mathf.SmoothStep (0f, 1f, elapsedTime));
				}
			}

			//Show the Tap Out
			if ((_CurrentTime - _LerpStartTime) > 8.0f && (_CurrentTime - _LerpStartTime) < 8.25f) {

				moveOutGo = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 8.0f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (0.0f, 45.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}
			//Do Tap Out
			if ((_CurrentTime - _LerpStartTime) > 8.25f && (_CurrentTime - _LerpStartTime) < 8.5f) {
				if (!moveOutGo) {
					moveOutGo = true;
					PlayerController scriptController = (PlayerController)rocketMaster.GetComponent(typeof(PlayerController));
					scriptController.MoveOutOrbit();
				}
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 8.25f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (45.0f, 0.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}



			//Show the Tap Out
			if ((_CurrentTime - _LerpStartTime) > 9.0f && (_CurrentTime - _LerpStartTime) < 9.25f) {

				moveOutGo = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 9.0f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (0.0f, 45.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}
			//Do Tap Out
			if ((_CurrentTime - _LerpStartTime) > 9.25f && (_CurrentTime - _LerpStartTime) < 9.5f) {
				if (!moveOutGo) {
					moveOutGo = true;
					PlayerController scriptController = (PlayerController)rocketMaster.GetComponent(typeof(PlayerController));
					scriptController.MoveOutOrbit();
				}
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 9.25f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (45.0f, 0.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}




			//Fade out text
			if ((_CurrentTime - _LerpStartTime) > 10.0f && (_CurrentTime - _LerpStartTime) < 10.5f) {

				// Clears the guard so the eject setup in the next window runs once.
				textSetup = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 10.0f)) / (0.5f));
				if (elapsedTime < 1.0f) {
					tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, 1.0f - elapsedTime);
				}
			}
			if ((_CurrentTime - _LerpStartTime) > 10.5f && (_CurrentTime - _LerpStartTime) < 11.0f) {
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 10.5f)) / (0.5f));

				if (elapsedTime < 1.0f) {

					// Switches to local positions and aims the finger at the eject button plus a
					// (20, 15) offset. The button image fades in with the text.
					if (!textSetup) {
						textSetup = true;
						tutorialText.text = "Tap the eject button to leave orbit at any time.";

						ejectButton.SetActive (true);

						lerpStart = tutorialFinger.transform.localPosition;
						lerpDest = ejectButton.transform.localPosition + new Vector3(20.0f, 15.0f, 0.0f);
					}

					tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, elapsedTime);
					ejectButtonImage.color = new Vector4 (ejectButtonImage.color.r, ejectButtonImage.color.g, ejectButtonImage.color.b, elapsedTime);

					tutorialFinger.transform.localPosition = Vector3.Lerp (lerpStart, lerpDest, Mathf.SmoothStep (0f, 1f, elapsedTime));
				}
			}

			//Show the Tap Out
			if ((_CurrentTime - _LerpStartTime) > 12.0f && (_CurrentTime - _LerpStartTime) < 12.25f) {

				moveOutGo = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 12.0f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (0.0f, 45.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}
			//Do Tap Out
			if ((_CurrentTime - _LerpStartTime) > 12.25f && (_CurrentTime - _LerpStartTime) < 12.5f) {
				// Releases the held rocket and fires the real eject, with the click sound a tap
				// would make.
				if (!moveOutGo) {
					moveOutGo = true;
					holdRocket = false;
					textSetup = false;
					SFXController.sfxManager.GetComponent<SFXController> ().PlayUIButtonClick ();
					PlayerController scriptController = (PlayerController)rocketMaster.GetComponent(typeof(PlayerController));
					scriptController.EjectOrbit();
				}
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 12.25f)) / 0.25f);
				// Flash on the eject button: at elapsedTime 0 each channel is 1 - 0.4 = 0.6
				// (darker), and at 1 it is back to 1.0.
				ejectButtonImage.color = new Vector4 (1.0f - (0.4f - (elapsedTime * 0.4f)), 1.0f - (0.4f - (elapsedTime * 0.4f)), 1.0f - (0.4f - (elapsedTime * 0.4f)), 1.0f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (45.0f, 0.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}



			//Fade Finger
			if ((_CurrentTime - _LerpStartTime) > 12.5f && (_CurrentTime - _LerpStartTime) < 13.0f) {
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 12.5f)) / (0.5f));
				tutorialFingerImage.color = new Vector4 (tutorialFingerImage.color.r, tutorialFingerImage.color.g, tutorialFingerImage.color.b, 1.0f - elapsedTime);
			}

			// Only stops the orbit clock; the space timeline begins when ContinueSpaceTutorial is
			// called.
			if ((_CurrentTime - _LerpStartTime) > 13.0f && (_CurrentTime - _LerpStartTime) < 13.5f) {
				startOrbitTutorial = false;
			}
		}




		//In Space Tutorial
		if (startSpaceTutorial) {

			// Space timeline: freeze the rocket at 0–0.5 s and swap to the turning text at 1–2 s.
			// Demo a right turn at 2.5–4.5 s and a left turn at 5.5–7.5 s. Show the fire text and
			// fire twice near 8.75 and 10.25, then move the end button to the center at 11.5–12.5
			// s.
			if (!lostFocus) {
				if (Time.unscaledDeltaTime < 0.2f) {
					_CurrentTime += Time.unscaledDeltaTime;
				}
			}

			// The rocket position is snapshotted once. Update then rewrites it every frame while
			// holdRocket is true, holding the rocket still.
			if ((_CurrentTime - _LerpStartTime) > 0.0f && (_CurrentTime - _LerpStartTime) < 0.5f) {
				if (!holdRocket) {
					holdRocket = true;
					rocketPos = rocketMaster.transform.position;

				}
			}

			// Fades out the text left from the orbit timeline before new text is set.
			if ((_CurrentTime - _LerpStartTime) > 1.0f && (_CurrentTime - _LerpStartTime) < 1.5f) {

				textSetup = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 1.0f)) / (0.5f));
				if (elapsedTime < 1.0f) {
					tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, 1.0f - elapsedTime);
				}
			}

			if ((_CurrentTime - _LerpStartTime) > 1.5f && (_CurrentTime - _LerpStartTime) < 2.0f) {

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 1.5f)) / (0.5f));

				// The finger jumps straight to its resting spot below origin and then fades in
				// together with the text and the eject button image.
				if (!textSetup) {
					textSetup = true;
					tutorialText.text = "While out of orbit, drag to the right or left to turn.";

					lerpStart = tutorialFinger.transform.localPosition;
					lerpDest = origin + new Vector3 (23.0f, -65.0f, 0.0f);

					tutorialFinger.transform.localPosition = lerpDest;

					// Resets the mirroring the "back to center" window applies, so the icon starts
					// the right turn unflipped.
					uiShipRotate.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				}

				tutorialFingerImage.color = new Vector4 (tutorialFingerImage.color.r, tutorialFingerImage.color.g, tutorialFingerImage.color.b, elapsedTime);
				tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, elapsedTime);
				ejectButtonImage.color = new Vector4 (ejectButtonImage.color.r, ejectButtonImage.color.g, ejectButtonImage.color.b, elapsedTime);
			}

			//Going Right
			if ((_CurrentTime - _LerpStartTime) > 2.5f && (_CurrentTime - _LerpStartTime) < 4.5f) {

				uiTurnAnchor.SetActive(true);
				uiShipRotate.SetActive(true);

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 2.5f)) / (0.5f));

				// Vector3.Lerp clamps its factor, so the icon reaches (150, 50) after 0.5 s and
				// then stays there for the rest of the window.
				Vector3 toLocation = Vector3.Lerp(origin, new Vector3(150.0f, 50.0f, 0.0f), elapsedTime);

				uiShipRotate.GetComponent<RectTransform>().localPosition = toLocation;
				uiTurnAnchor.GetComponent<RectTransform>().localPosition = origin;

				Vector2 dir = toLocation - origin;
				// The direction points along +x, so Atan2 gives 0 degrees and the anchor gets -90.
				// Its child line then lies along the path from origin to the icon.
				float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
				uiTurnAnchor.transform.rotation = Quaternion.AngleAxis(ang - 90, Vector3.forward);

				float dist = Vector2.Distance (toLocation, origin);
				float h = Screen.height;
				// The line length is scaled by 768 divided by screen height, minus 20. With 150
				// units on a 768-pixel screen it is 130; on a 1536-pixel screen it is 55.
				uiTurnAnchor.transform.GetChild(0).gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1.0f, dist*(768.0f/h) - 20.0f);

				tutorialFinger.transform.localPosition = toLocation + new Vector3(23.0f, -65.0f, 0.0f);

				uiShipRotate.transform.Rotate (new Vector3 (0.0f, 0.0f, -2.0f));

				// Turns the real rocket at the out-of-orbit rate. For example, turn level 3 with a
				// base speed of 60 gives (2 * 5 + 60) = 70 degrees per second, negative here for a
				// right turn.
				rocketMaster.transform.Rotate(new Vector3(-1*((GlobalShipStats.shipTurnLevel-1)*5 + GlobalShipStats.shipTurnSpeedOutOfOrbit), 0.0f, 0.0f)*Time.unscaledDeltaTime);

				// Eases toward -50 each frame. Once elapsedTime passes 1 the Lerp clamps and the
				// tilt sits exactly at -50.
				rotatedY = Mathf.Lerp (rotatedY, -50.0f, elapsedTime);
				rocketMaster.transform.GetChild (0).gameObject.transform.localEulerAngles = new Vector3 (baseEulerX, baseEulerY + rotatedY, baseEulerZ);
			}

			//Back to the center
			if ((_CurrentTime - _LerpStartTime) > 4.5f && (_CurrentTime - _LerpStartTime) < 5.0f) {

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 4.5f)) / (0.5f));

				// Mirrors the ship icon horizontally for the left-turn demo that follows.
				uiShipRotate.transform.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);

				origin = new Vector3 (0.0f, 50.0f, 0.0f);

				uiTurnAnchor.SetActive(false);
				uiShipRotate.SetActive(false);
				// The start point (173, -15) is the right-turn end (150, 50) plus the finger
				// offset (23, -65), so the finger returns smoothly.
				tutorialFinger.transform.localPosition = Vector3.Lerp (new Vector3(173.0f, -15.0f, 0.0f), origin + new Vector3(23.0f, -65.0f, 0.0f), Mathf.SmoothStep (0f, 1f, elapsedTime));

			}

			//Going Left
			if ((_CurrentTime - _LerpStartTime) > 5.5f && (_CurrentTime - _LerpStartTime) < 7.5f) {

				uiTurnAnchor.SetActive(true);
				uiShipRotate.SetActive(true);

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 5.5f)) / (0.5f));

				Vector3 toLocation = Vector3.Lerp(origin, new Vector3(-150.0f, 50.0f, 0.0f), elapsedTime);

				uiShipRotate.GetComponent<RectTransform>().localPosition = toLocation;
				uiTurnAnchor.GetComponent<RectTransform>().localPosition = origin;

				Vector2 dir = toLocation - origin;
				// Here the direction points along -x, so Atan2 gives 180 degrees and the anchor
				// gets 90, swinging the line to the left.
				float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
				uiTurnAnchor.transform.rotation = Quaternion.AngleAxis(ang - 90, Vector3.forward);

				float dist = Vector2.Distance (toLocation, origin);
				float h = Screen.height;
				uiTurnAnchor.transform.GetChild(0).gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1.0f, dist*(768.0f/h) - 20.0f);

				tutorialFinger.transform.localPosition = toLocation + new Vector3(23.0f, -65.0f, 0.0f);

				uiShipRotate.transform.Rotate (new Vector3 (0.0f, 0.0f, 2.0f));

				rocketMaster.transform.Rotate(new Vector3((GlobalShipStats.shipTurnLevel-1)*5 + GlobalShipStats.shipTurnSpeedOutOfOrbit, 0.0f, 0.0f)*Time.unscaledDeltaTime);

				// Starts from the -50 left by the right turn and eases to +50, tilting the model
				// the other way.
				rotatedY = Mathf.Lerp (rotatedY, 50.0f, elapsedTime);
				rocketMaster.transform.GetChild (0).gameObject.transform.localEulerAngles = new Vector3 (baseEulerX, baseEulerY + rotatedY, baseEulerZ);
			}

			//Cleanup
			if ((_CurrentTime - _LerpStartTime) > 7.5f && (_CurrentTime - _LerpStartTime) < 8.0f) {

				uiTurnAnchor.SetActive(false);
				uiShipRotate.SetActive(false);

				textSetup = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 7.5f)) / (0.5f));
				if (elapsedTime < 1.0f) {
					tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, 1.0f - elapsedTime);
					// Moves the finger from the left-turn end toward the lower middle, where the
					// fire taps are shown.
					tutorialFinger.transform.localPosition = Vector3.Lerp (new Vector3(-150.0f, 50.0f, 0.0f), new Vector3 (0.0f, -50.0f, 0.0f), Mathf.SmoothStep (0f, 1f, elapsedTime));
				}
			}

			if ((_CurrentTime - _LerpStartTime) > 8.0f && (_CurrentTime - _LerpStartTime) < 8.5f) {
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 8.0f)) / (0.5f));

				if (!textSetup) {
					textSetup = true;
					tutorialText.text = "You can fire your weapon when not orbiting a planet by tapping anywhere.";
				}

				tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, elapsedTime);
			}

			//Show the Tap
			if ((_CurrentTime - _LerpStartTime) > 8.5f && (_CurrentTime - _LerpStartTime) < 8.75f) {

				moveOutGo = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 8.5f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (0.0f, 45.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}
			//Do Tap to fire
			if ((_CurrentTime - _LerpStartTime) > 8.75f && (_CurrentTime - _LerpStartTime) < 9.0f) {
				// Fires the weapon through the GameController found by name in Start. The flag
				// limits it to one shot per tap.
				if (!moveOutGo) {
					moveOutGo = true;
					GameController gameControllerScript = (GameController)gameController.GetComponent(typeof(GameController));
					gameControllerScript.FireShipWeapon();
				}
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 8.75f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (45.0f, 0.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}





			if ((_CurrentTime - _LerpStartTime) > 10.0f && (_CurrentTime - _LerpStartTime) < 10.25f) {

				moveOutGo = false;

				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 10.0f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (0.0f, 45.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}
			//Do Tap to fire
			if ((_CurrentTime - _LerpStartTime) > 10.25f && (_CurrentTime - _LerpStartTime) < 10.5f) {
				if (!moveOutGo) {
					moveOutGo = true;
					GameController gameControllerScript = (GameController)gameController.GetComponent(typeof(GameController));
					gameControllerScript.FireShipWeapon();
				}
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 10.25f)) / 0.25f);
				tutorialFinger.transform.localEulerAngles = new Vector3 (Mathf.Lerp (45.0f, 0.0f, elapsedTime), tutorialFinger.transform.localEulerAngles.y, tutorialFinger.transform.localEulerAngles.z);
			}



			//End this Space Tutorial Section Text
			if ((_CurrentTime - _LerpStartTime) > 11.5f && (_CurrentTime - _LerpStartTime) < 12.5f) {

				// The end button now closes the whole tutorial instead of skipping it, so no skip
				// flag is written.
				endTutorialText.text = "CLOSE TUTORIAL";

				wholeTutorialWatched = true;

				// The window lasts 1 s but the fade uses 0.5 s, so the clamp holds every value at
				// its final state for the second half.
				float elapsedTime = ((_CurrentTime - (_LerpStartTime + 11.5f)) / (0.5f));
				if (elapsedTime >= 1.0f) {
					elapsedTime = 1.0f;
				}
				tutorialTextBG.color = new Vector4 (tutorialTextBG.color.r, tutorialTextBG.color.g, tutorialTextBG.color.b, 1.0f - elapsedTime);
				tutorialText.color = new Vector4 (tutorialText.color.r, tutorialText.color.g, tutorialText.color.b, 1.0f - elapsedTime);

				// Slides the button's anchors from the bottom edge to the screen center as the
				// overlay darkens to 0.8 alpha. After 12.5 s no window matches and the layout
				// stays until the button is pressed.
				endTutorialRect.anchorMin = new Vector2 (0.5f, Mathf.Lerp (0.0f, 0.5f, elapsedTime));
				endTutorialRect.anchorMax = new Vector2 (0.5f, Mathf.Lerp (0.0f, 0.5f, elapsedTime));

				resumeDarken.SetActive (true);
				resumeDarken.GetComponent<Image> ().color = new Vector4 (0.0f, 0.0f, 0.0f, elapsedTime * 0.8f);

				origin = new Vector3 (0.0f, 50.0f, 0.0f);

				tutorialFinger.SetActive (false);

			}
		}
    }

	/// <summary>
	/// Restarts the shared clock at zero elapsed time and runs the space timeline. It relies on
	/// state left by the orbit timeline, such as the base model angles and the visible text.
	/// </summary>
	public void ContinueSpaceTutorial()
	{
		_CurrentTime = Time.unscaledTime;
		_LerpStartTime = Time.unscaledTime;
		startSpaceTutorial = true;
	}

    /// <summary>
    /// Only the first Planet-tagged focus target after OnEnable starts the tutorial. Later planets,
    /// null and other targets are ignored until firstPlanet is cleared.
    /// </summary>
    private void StartTutorial(GameObject target)
    {
		if (target != null && target.CompareTag("Planet") && !firstPlanet) {
			firstPlanet = true;
			wholeTutorialWatched = false;
			deathbox.GetComponent<DeathBox>().isPregame = true;
			clickInterrupt.SetActive (true);
			tutorialFinger.SetActive (true);
			planetTarget = target;
			startOrbitTutorial = true;
			_CurrentTime = Time.unscaledTime;
			_LerpStartTime = Time.unscaledTime;
		} 
    }

	/// <summary>
	/// Pauses all three clocks while the app is in the background, through the lostFocus check in
	/// each of them.
	/// </summary>
	void OnApplicationFocus ( bool hasFocus )
	{
		if (!hasFocus) {
			lostFocus = true;
		} else {
			lostFocus = false;
		}
	}

	/// <summary>
	/// Stops both timelines and resets the end button to the bottom of the screen. It hides the
	/// tutorial UI and starts the 3-2-1 countdown that Update runs.
	/// </summary>
	void ButtonCloseTutorial()
	{
		if (!wholeTutorialWatched) {
			// Saves the skip flag as 1 when the button is pressed before the space timeline has
			// finished.
			PlayerPrefs.SetInt ("TutorialSkip", 1);
		}

		endTutorialButton.SetActive (false);

		endTutorialRect.anchorMin = new Vector2 (0.5f, 0.0f);
		endTutorialRect.anchorMax = new Vector2 (0.5f, 0.0f);

		tutorialTextBG.gameObject.SetActive (false);
		tutorialText.gameObject.SetActive (false);

		tutorialFinger.SetActive (false);
		clickInterrupt.SetActive (false);

		resumeCountdownUI.SetActive (true);
		resumeDarken.SetActive (true);

		startOrbitTutorial = false;
		startSpaceTutorial = false;

		closeTutorial = true;
	}

	/// <summary>
	/// Called once when the countdown passes 3 s. It restores the eject button at full alpha if the
	/// player is orbiting and ends the pregame state.
	/// </summary>
	void closeTutorialUI()
	{
		countDownTick_01 = false;
		countDownTick_02 = false;
		countDownTick_03 = false;
		countDownTick_04 = false;

		if (PlayerController.inOrbit) {
			ejectButton.SetActive (true);
			ejectButtonImage.color = new Vector4 (ejectButtonImage.color.r, ejectButtonImage.color.g, ejectButtonImage.color.b, 1.0f);
		}

		resumeCountdownUI.SetActive (false);
		deathbox.GetComponent<DeathBox>().isPregame = false;

		// Deactivating this object stops Update; OnEnable resets the fields the next time it is
		// shown.
		gameObject.SetActive (false);
	}
		
	/// <summary>
	/// Runs before Start on the first activation and again on each reactivation, so it only uses
	/// serialized references and direct child lookups.
	/// </summary>
	void OnEnable ()
	{
		// Reads child 0 directly, because resumeDarken is only set in Start and is not yet
		// assigned on the first activation.
		gameObject.transform.GetChild (0).gameObject.GetComponent<Image> ().color = new Vector4 (0.0f, 0.0f, 0.0f, 0.8f);

		gameObject.transform.GetChild (0).gameObject.SetActive (false);

		attackButton.SetActive (false);
		resumeCountdownUI.SetActive (false);

		tutorialTextBG.gameObject.SetActive (false);
		tutorialText.gameObject.SetActive (false);

		clickInterrupt.SetActive (true);
		tutorialFinger.SetActive (true);
		endTutorialButton.SetActive (false);
		// Parks the finger at its starting local position; the first Start records this spot as
		// fingerStartLoc.
		tutorialFinger.transform.localPosition = new Vector3 (450.0f, -230.0f, 0.0f);

		firstPlanet = false;
		startOrbitTutorial = false;
		startSpaceTutorial = false;

		holdRocket = false;

		_LerpStartTime = 0.0f;
		textSetup = false;

		moveInGo = false;
		moveOutGo = false;

		endTutorialButton.transform.GetChild (0).gameObject.GetComponent<Text> ().text = "SKIP TUTORIAL";

		holdRocket = false;

		rotatedY = 0.0f;

		origin = new Vector3 (0.0f, 50.0f, 0.0f);

		// The countdown restarts from zero here; closeTutorialUI clears only its click flags.
		closeTutorialElapsed = 0.0f;
	}

}
