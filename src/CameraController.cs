/*
 * Moves the camera through a drifting pre-game view and then follows the player or a focused
 * planet, while keeping a tiled background under it. While isPreGame is true, LateUpdate eases
 * toward random points near preStartLoc and scrolls the background down. StartGame ends that mode,
 * and Reset, run on GameController.RestartGame, returns to it. During play, SetTarget, run on
 * PlayerController.ChangeFocus, starts an eased move to the new target; LateUpdate then locks onto
 * it. The background is moved in whole tiles of 18 by 26 units as the camera crosses each
 * boundary. Start also adapts zoom distance to the screen aspect and adjusts the header layout for
 * some device models.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public GameObject cameraTarget;
	public GameObject background;
	public GameObject preGameTarget;
	public GameObject playerRocketMaster;

	public GameObject titleQuad;

	public GameObject scoreHeader;
	public GameObject shipPurchaseHeader;

	/// <summary>
	/// True while an eased move from _startPosition runs; LateUpdate clears it at 80 % in pre-game
	/// and at 100 % in play.
	/// </summary>
	private bool _isLerping;
	private Vector3 _startPosition;
	/// <summary>
	/// Length of an eased move in seconds: 6.5 in pre-game and 2 after StartGame.
	/// </summary>
	public float timeTakenDuringLerp = 6.5f;
	private float _timeStartedLerping;

	private float backgroundOffset;
	private float preGameTimeOffset;

	/// <summary>
	/// Offsets added to the target position: a close-up during pre-game, a farther view when
	/// following the player, and a planet view; Start scales the z of the two play offsets by
	/// screen aspect.
	/// </summary>
	private Vector3 preStartLoc = new Vector3 (1.75f, -6.5f, 0f);
	private Vector3 cameraOffsetStart = new Vector3 (0f, 0.5f, -1.6f);

	private Vector3 cameraOffsetNonOrbit = new Vector3 (0f, 1.5f, -6.6f);
	private Vector3 cameraOffsetPlanet = new Vector3 (0f, -0.5f, -7.75f);

	//camera controller should never switch to zoomed out on PreGame.
	private bool isPreGame = true;

	//references to switch to new game background after 1 loop
	private float bgReset_X = 18f;
	/// <summary>
	/// Together with bgReset_X, these are the camera x and y values at which the background jumps
	/// one tile; each one moves by 18 in x or 26 in y when crossed.
	/// </summary>
	private float bgReset_X_neg = -18f;
	private float bgReset_Y = 26f;

	private ParticleSystem starField;
	private ParticleSystem starField_Distant;

	/// <summary>
	/// Reset snaps the camera to this object, the pre-game target.
	/// </summary>
	private GameObject resetTarget;

	//mobile resolution
	private float idealRatio = 0.56235296f; //1152/2048

	/// <summary>
	/// Last Player-tagged target passed to SetTarget; eased moves toward the player aim at this
	/// object, while steady following uses playerRocketMaster.
	/// </summary>
	private GameObject cameraPlayer;

	private Renderer titleQuadRend;
	private Renderer darkenQuadRend;

	/// <summary>
	/// Static, so other scripts can read the model and its mapped name after Start; deviceName
	/// stays unset for models not listed.
	/// </summary>
	public static string deviceID;
    public static string deviceName;

	private bool iPhoneX_Device;
	
	// Use this for initialization
	void Start () 
	{
		//code to calculate cameraOffsetNonOrbit_appropriate
		float screenResX = Screen.width;
		float screenResY = Screen.height;
		float screenRatio = screenResX / screenResY;

		// e.g. a 1125x2436 screen (ratio about 0.462) gives about 1.22, so the follow offset z
		// becomes about -8.0; a 1536x2048 screen (0.75) gives 0.75, which the 1.2 factor raises to
		// 0.90.
		float offsetCalculation = idealRatio / screenRatio;

        if (offsetCalculation < 1f)
        {
            offsetCalculation *= 1.2f;
        }

		cameraOffsetPlanet = new Vector3(cameraOffsetPlanet.x, cameraOffsetPlanet.y, (cameraOffsetPlanet.z * offsetCalculation));
		cameraOffsetNonOrbit = new Vector3(cameraOffsetNonOrbit.x, cameraOffsetNonOrbit.y, (cameraOffsetNonOrbit.z * offsetCalculation));

		// Known model strings are mapped to display names; only the last pair sets the flag that
		// lowers the headers and shrinks the quest titles.
		deviceID = SystemInfo.deviceModel;
		if (deviceID == "iPhone7,2")
		{
			deviceName = "iPhone 6";
		}

		if (deviceID == "iPhone7,1")
		{
			deviceName = "iPhone 6 plus";
		}

		if (deviceID == "iPhone8,1")
		{
			deviceName = "iPhone 6s";
		}

		if (deviceID == "iPhone8,2")
		{
			deviceName = "iPhone 6s plus";
		}

		if (deviceID == "iPhone8,4")
		{
			deviceName = "iPhone SE";
		}

		if ((deviceID == "iPhone9,1") || (deviceID == "iPhone9,3"))
		{
			deviceName = "iPhone 7";
		}

		if ((deviceID == "iPhone9,2") || (deviceID == "iPhone9,4"))
		{
			deviceName = "iPhone 7 plus";
		}

		if ((deviceID == "iPhone10,1") || (deviceID == "iPhone10,4"))
		{
			deviceName = "iPhone 8";
		}

		if ((deviceID == "iPhone10,2") || (deviceID == "iPhone10,5"))
		{
			deviceName = "iPhone 8 plus";
		}

		if ((deviceID == "iPhone10,3") || (deviceID == "iPhone10,6"))
		{
			deviceName = "iPhone X";
			iPhoneX_Device = true;
		}

        //-translate headers down and shrink daily quest titles
        if(iPhoneX_Device)
        {
			RectTransform scoreHeaderRectTransform = scoreHeader.GetComponent<RectTransform>();
			scoreHeaderRectTransform.anchoredPosition = new Vector2(0f, -30f);

			RectTransform shipPurchaseHeaderRectTransform = shipPurchaseHeader.GetComponent<RectTransform>();
			shipPurchaseHeaderRectTransform.anchoredPosition = new Vector2(0f, -33f);

			DailyQuestController.Instance.dailyQuest00TitleText.transform.parent.GetComponent<RectTransform>().localScale = new Vector3(0.75f, 0.75f, 1.0f);
			DailyQuestController.Instance.dailyQuest01TitleText.transform.parent.GetComponent<RectTransform>().localScale = new Vector3(0.75f, 0.75f, 1.0f);
			DailyQuestController.Instance.dailyQuest02TitleText.transform.parent.GetComponent<RectTransform>().localScale = new Vector3(0.75f, 0.75f, 1.0f);

		}

		// Focus changes and restarts reach this camera only through these two events.
		PlayerController.ChangeFocus += SetTarget;
		GameController.RestartGame += Reset;

		resetTarget = preGameTarget;
		transform.position = preStartLoc + cameraOffsetStart;

		//setup background scroller
		starField = transform.GetChild (0).transform.GetChild (0).GetComponent<ParticleSystem> ();
		// Both star fields are children of the camera's first child; SetTarget pauses or resumes
		// them.
		starField_Distant = transform.GetChild (0).transform.GetChild (1).GetComponent<ParticleSystem> ();

		titleQuadRend = titleQuad.GetComponent<Renderer>();
		darkenQuadRend = titleQuad.transform.GetChild(0).gameObject.GetComponent<Renderer>();
	}


	void LateUpdate()
	{
		//prestart something
		if (isPreGame) {
			// Pre-game: eases toward the target plus the start offset with SmoothStep, and the
			// title quad follows the camera. The move is cut at 80 %; the else branch then picks a
			// new point within 0.25 of preStartLoc and calls SetTarget, so the camera keeps
			// drifting from point to point.
			if (_isLerping) {

				float timeSinceStarted = Time.time - _timeStartedLerping;

				float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

				transform.position = Vector3.Lerp (_startPosition, cameraTarget.transform.position + cameraOffsetStart, Mathf.SmoothStep (0f, 1f, percentageComplete));

				titleQuad.transform.position = transform.position + new Vector3 (0f, 0.3f, 1.4f);

				//camera reaches near target
				if (percentageComplete >= 0.8f) {
					_isLerping = false;
				}
			} else {
				preGameTarget.transform.position = preStartLoc;
				preGameTarget.transform.position = new Vector3(Random.Range(preStartLoc.x - 0.25f, preStartLoc.x + 0.25f), Random.Range(preStartLoc.y - 0.25f, preStartLoc.y + 0.25f), 0);
				SetTarget(preGameTarget);
			}

			////scrolling background
			//z 5 + routation 90 is flipped
			if (bgReset_Y <= 0f) {
				bgReset_Y = 26f;
				preGameTimeOffset = Time.time;
				background.transform.position = new Vector3 (0f, 0f, 5f);
			} else {
				// The background slides down 0.15 units per second since preGameTimeOffset while
				// bgReset_Y counts down from 26; after about 173 s it reaches 0, and the branch
				// above puts the background back at the origin.
				backgroundOffset = -1f * Time.time * 0.15f - -1f * preGameTimeOffset * 0.15f;

				bgReset_Y = 26f + backgroundOffset;
				background.transform.position = new Vector3 (0f, backgroundOffset, 5f);
			}
		}

		if (isPreGame == false) {

			//fade effect on non pregame start
			if(titleQuadRend.material.color.a > 0f)
            {
				// The title fades by 0.01 alpha per frame and the darkening quad by 0.04, so the
				// dark overlay clears in 25 frames and the title in 100.
				titleQuadRend.material.color = new Vector4(1f, 1f, 1f, titleQuadRend.material.color.a - 0.01f);

				darkenQuadRend.material.color = new Vector4(0, 0, 0, darkenQuadRend.material.color.a - 0.04f);
			}

			if (_isLerping) {
				float timeSinceStarted = Time.time - _timeStartedLerping;

				float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

				//not when dead!!!!!!!!!!!1
				if (cameraTarget != null && cameraTarget.tag == "Planet") {

					transform.position = Vector3.Lerp (_startPosition, cameraTarget.transform.position + cameraOffsetPlanet, Mathf.SmoothStep (0f, 1f, percentageComplete));

				}

				if (cameraTarget != null && cameraTarget.tag == "Player") {

					// Eases toward cameraPlayer, the object last passed as a Player target, rather
					// than playerRocketMaster.
					transform.position = Vector3.Lerp (_startPosition, cameraPlayer.transform.position + cameraOffsetNonOrbit, Mathf.SmoothStep (0f, 1f, percentageComplete));

				}

				//restarting the level, scene transition from dying
				if (cameraTarget == null) {
					// A destroyed target reads as null; the camera then takes playerRocketMaster
					// as target and jumps straight to its follow position.
					cameraTarget = playerRocketMaster;
					_isLerping = true;
					_timeStartedLerping = Time.time;
					_startPosition = transform.position;

					//no animation, or immediate position
					transform.position = playerRocketMaster.transform.position + cameraOffsetNonOrbit;
				}


				//camera reaches near target
				if (percentageComplete >= 1f) {
					_isLerping = false;
				}
			} else {
				//during a normal play state, including respawn

				//normal play, apply offset, play state, or victory, not when dead
				if (cameraTarget != null && cameraTarget.tag == "Player") {
					// Steady following locks to playerRocketMaster plus the follow offset every
					// frame.
					transform.position = playerRocketMaster.transform.position + cameraOffsetNonOrbit;

				}

				//not when dead, also planet special view state works here too
				if (cameraTarget != null && cameraTarget.tag == "Planet") {
					transform.position = cameraTarget.transform.position + cameraOffsetPlanet;
				}

				//restarting the level, scene transition from dying
				if (cameraTarget == null) {
					cameraTarget = playerRocketMaster;
					_isLerping = true;
					_timeStartedLerping = Time.time;
					_startPosition = transform.position;

					//no animation
					transform.position = playerRocketMaster.transform.position + cameraOffsetNonOrbit;
				}
			}

			//reset one background screen after all panels have been reset
			//if Z direction else if X direction
			if (transform.position.y >= bgReset_Y) {

				//if on right side, if on leftside
				if (transform.position.x >= 0) {
					// The background moves up one 26-unit row into the column just inside the
					// current x threshold on that side; e.g. at the start, camera y 26 puts it at
					// (0, 26) and the next threshold at 52.
					background.transform.position = new Vector3(bgReset_X - 18f, bgReset_Y, 5f);
					bgReset_Y += 26f;
				}
				if(transform.position.x < 0)
                {
					background.transform.position = new Vector3(bgReset_X_neg + 18f, bgReset_Y, 5f);
					bgReset_Y += 26f;
				}
			}

			//reset by width each time
			if (transform.position.x >= bgReset_X) {
				
				// Crossing an x threshold moves the background into that column on the current row
				// and pushes the threshold 18 further; e.g. at the start, x 18 places it at (18,
				// 0) and the next threshold is 36.
				background.transform.position = new Vector3 (bgReset_X, bgReset_Y - 26f, 5f);
				bgReset_X += 18f;
			}

			if (transform.position.x <= bgReset_X_neg) {

				background.transform.position = new Vector3 (bgReset_X_neg, bgReset_Y - 26f, 5f);
				bgReset_X_neg -= 18f;
			}
		}
	}

	/// <summary>
	/// Leaves pre-game mode; from the next LateUpdate the title fades, the camera follows its
	/// target, and eased moves take 2 s.
	/// </summary>
	public void StartGame()
	{
		isPreGame = false;
		timeTakenDuringLerp = 2f;
	}

	/// <summary>
	/// Planet targets freeze both star fields (simulation speed 0), and other targets run them at
	/// normal speed. Every call restarts an eased move from the current camera position, so a
	/// change in mid-move continues from where the camera is.
	/// </summary>
	public void SetTarget(GameObject target)
    {
		//subscribed to action event, each time player is dead see him, and focus into planets

		//new for updating particle with change target
		//PS speed camera
		if(target.tag == "Planet")
        {
			ParticleSystem.MainModule psmain = starField.main;
			ParticleSystem.MainModule psmain_dist = starField_Distant.main;
			psmain.simulationSpeed = 0f;
			psmain_dist.simulationSpeed = 0f;
		}
		else
        {
			if(target.tag == "Player")
            {
				cameraPlayer = target;
            }

			ParticleSystem.MainModule psmain = starField.main;
			ParticleSystem.MainModule psmain_dist = starField_Distant.main;
			psmain.simulationSpeed = 1f;
			psmain_dist.simulationSpeed = 1f;
			
		}

        cameraTarget = target;
		_isLerping = true;
		_timeStartedLerping = Time.time;
		_startPosition = transform.position;

	}

    /// <summary>
    /// Returns to pre-game by restoring the 6.5 s duration, full title and darkening opacity, and
    /// the first background thresholds, then snaps to resetTarget instead of easing. With
    /// _isLerping false, the next LateUpdate picks a new drift point at once.
    /// </summary>
    public void Reset()
    {
		_startPosition = preStartLoc + cameraOffsetStart;
		isPreGame = true;
		_isLerping = false;
		timeTakenDuringLerp = 6.5f;

		backgroundOffset = 0f;

		//references to switch to new game background after 1 loop
		bgReset_X = 18f;
		bgReset_X_neg = -18f;
		bgReset_Y = 26f;

		titleQuadRend.material.color = new Vector4(1f, 1f, 1f, 1f);
		darkenQuadRend.material.color = new Vector4(0, 0, 0, 1);

		//use resetTarget for immediate snap
		transform.position = resetTarget.transform.position + cameraOffsetStart;
	}
}
