using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;

public class NewThrustControl : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    /// AIMING AND ROTATION INDICATORS
    public GameObject RocketMaster;
    public GameObject uiShipRotate;
    public GameObject uiShipRotate_Null;
    public GameObject uiTurnAnchor;

    private GameObject gameController;

    private Vector2 origin;
    private Vector2 direction;

    private bool touched;

    private int pointerID;

    private Vector2 currentPosition;

    // Local References
    private GameObject rocket;
    
    // Ship turn direction, -1 for counterclockwise rotation, 1 for clockwise, 0 for no rotation
    public static int turnDir = 0;

    // Base Local Rotation on all axes, set at Awake for rotation tweening
    private float baseEulerX;
    private float baseEulerY;
    private float baseEulerZ;

    // The amount by which the shift of rotation Y has occured, to tween from/to
    private float rotatedY;

    // Tweening variable for smoothly updating rocket and indicator rotation
    private static float t = 0;

    /// <summary>
    /// turnDir and t are static, so every NewThrustControl shares one turn state and one tween
    /// timer.
    /// </summary>
    void Awake()
    {
        gameController = GameObject.Find("GameController");
        direction = Vector2.zero;
        touched = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The rocket model must be RocketMaster's first child. Its starting local angles become
        // the pose all tweens return to.
        rocket = RocketMaster.transform.GetChild(0).gameObject;

        baseEulerX = rocket.transform.localEulerAngles.x;
        baseEulerY = rocket.transform.localEulerAngles.y;
        baseEulerZ = rocket.transform.localEulerAngles.z;
    }

    /// <summary>
    /// Call after replacing RocketMaster's first child so the base angles match the new model.
    /// </summary>
    public void NewRocket()
    {
        rocket = RocketMaster.transform.GetChild(0).gameObject;

        baseEulerX = rocket.transform.localEulerAngles.x;
        baseEulerY = rocket.transform.localEulerAngles.y;
        baseEulerZ = rocket.transform.localEulerAngles.z;
    }

    void FixedUpdate()
    {        
        // If its in the orbit, set the bool and make sure no one can attempt to move
        if (PlayerController.inOrbit)
        {
            // In orbit, the turn state is cleared and the indicators hidden on every physics step,
            // so no turning or aiming happens there.
            turnDir = 0;

            rotatedY = 0f;
            t = 0f;

            uiShipRotate_Null.SetActive(false);
            uiShipRotate.SetActive(false);
            uiTurnAnchor.SetActive(false);
            return;
        }

        // Calculate the rotation of rocket on the XY plane, which relies on the angle of the touch driection vector relative to the origin
        uiTurnAnchor.GetComponent<RectTransform>().position = origin;
        // The indicator length is the drag rescaled to a 768-pixel-high reference screen, minus
        // 60. A 400 px drag on a 1536 px screen gives a height of 140; drags under 60 reference
        // units give a negative height.
        Vector2 uiTurnDir = currentPosition - origin;
        // Atan2 measures from +x, so subtracting 90° turns the anchor until its local up axis
        // points along the drag.
        float currentRotationOfUI = Mathf.Atan2(uiTurnDir.y, uiTurnDir.x) * Mathf.Rad2Deg;
        uiTurnAnchor.transform.rotation = Quaternion.AngleAxis(currentRotationOfUI - 90, Vector3.forward);

        // Calculate distance between origin and drag
        float dragUI = Vector2.Distance(currentPosition, origin);

        // Calculate screen height to set to baseline at 
        float screenHeight = Screen.height;
        
        // Scale the ui to the screen height and display size
        uiTurnAnchor.transform.GetChild(0).gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, dragUI * (768f / screenHeight) - (60));

        // The turn rate in degrees per second is (shipTurnLevel - 1) * 5 +
        // shipTurnSpeedOutOfOrbit, so level 1 turns at 20. Right turns rotate negatively about x,
        // left turns positively.
        if (turnDir == 1)
        {
            // Update the position of the rotator
            uiShipRotate.GetComponent<RectTransform>().position = currentPosition;

            // Spin the rotator in proportion to the direction
            uiShipRotate.transform.Rotate(Vector3.forward * Time.deltaTime * -100f);

            // Rotate the rocket by the ship's turn speed out of orbit
            RocketMaster.transform.Rotate((new Vector3(-1.0f * ((GlobalShipStats.shipTurnLevel - 1) * 5f + GlobalShipStats.shipTurnSpeedOutOfOrbit), 0.0f, 0.0f)) * Time.deltaTime);

            // Tween the rotation of the visible model between the current and the desired rotation
            rotatedY = Mathf.Lerp(rotatedY, -50f, t);
            // Repeated Lerp with a growing t eases the model's yaw toward -50° from base. Once t
            // reaches 1 it sits exactly there.
            rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY + rotatedY, baseEulerZ);
        }

        if (turnDir == -1)
        {
            // Update the position of the rotator
            uiShipRotate.GetComponent<RectTransform>().position = currentPosition;

            // Spin the rotator in proportion to the direction
            uiShipRotate.transform.Rotate(Vector3.forward * Time.deltaTime * 100f);

            // Rotate the rocket by the ship's turn speed out of orbit
            RocketMaster.transform.Rotate((new Vector3(1.0f * ((GlobalShipStats.shipTurnLevel - 1) * 5f + GlobalShipStats.shipTurnSpeedOutOfOrbit), 0.0f, 0.0f)) * Time.deltaTime);

            // Tween the rotation of the visible model between the current and the desired rotation
            rotatedY = Mathf.Lerp(rotatedY, 50f, t);
            rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY + rotatedY, baseEulerZ);
        }

        // rotatedY is not changed here, so the shown yaw eases from its last turning value back to
        // base as t goes from 0 to 1.
        if (turnDir == 0)
        {
            // Update the position of the rotator
            uiShipRotate_Null.GetComponent<RectTransform>().position = currentPosition;

            // Tween the rotation of the visible model between the current and the desired rotation
            rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY + Mathf.Lerp(rotatedY, 0f, t), baseEulerZ);

        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so t reaches 1 one second after
        // its last reset.
        t += 1.0f * Time.deltaTime;
    }

    // When the user inputs at the onset of touch
    public void OnPointerDown(PointerEventData data)
    {
        // Only the first pointer drives steering; others are ignored until it lifts.
        if (!touched)
        {
            touched = true;

            pointerID = data.pointerId;
            origin = data.position;

            // Reset tween t variable for the rotations
            t = 0;
            // The tween starts from the model's present yaw. DeltaAngle keeps the value in
            // -180..180, so base 350° and current 10° give 20, not -340.
            rotatedY = Mathf.DeltaAngle(baseEulerY, rocket.transform.localEulerAngles.y);
        }
    }

    // When the user inputs while in touch
    public void OnDrag(PointerEventData data)
    {
        // The turn state changes only when the horizontal drag crosses ±30 pixels from the touch
        // origin. The turnDir guards keep t from resetting on every drag event inside a zone.
        if (data.pointerId == pointerID)
        {
            currentPosition = data.position;
            direction = currentPosition - origin;

            // When the x-value of the drag is greater or less than 30, apply a constant rotation to the match
            // the direction of the drag at a speed determined by the player's input angle at a multiplier set
            // by their ship's rotation stats

            // RIGHT TURN
            if (direction.x > 30 && turnDir != 1)
            {
                // Display the right-turn rotator
                uiShipRotate_Null.SetActive(false);
                uiShipRotate.SetActive(true);
                uiTurnAnchor.SetActive(true);
                uiShipRotate.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                
                // Set the rotation direction
                t = 0f;
                turnDir = 1;
                rotatedY = Mathf.DeltaAngle(baseEulerY, rocket.transform.localEulerAngles.y);
            }

            // LEFT TURN
            if (direction.x < -30 && turnDir != -1)
            {
                // Display the left-turn rotator
                uiShipRotate_Null.SetActive(false);
                uiShipRotate.SetActive(true);
                uiTurnAnchor.SetActive(true);
                uiShipRotate.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);

                // Set the rotation direction
                t = 0f;
                turnDir = -1;
                rotatedY = Mathf.DeltaAngle(baseEulerY, rocket.transform.localEulerAngles.y);
            }

            // NO TURN, no indicators, straight line aiming at touch pos then rotation stop
            if (direction.x <= 30 && direction.x >= -30 && turnDir != 0)
            {
                uiShipRotate_Null.SetActive(true);
                uiShipRotate.SetActive(false);
                uiTurnAnchor.SetActive(true);

                t = 0f;
                turnDir = 0;
            }
        }
    }

    // When the player input removed at end of touch
    public void OnPointerUp(PointerEventData data)
    {
        if (data.pointerId == pointerID)
        {
            // Releasing out of orbit with no turn active fires the weapon; a release mid-turn only
            // stops the turn.
            if (!PlayerController.inOrbit && turnDir == 0)
            {
                GameController gc;
                gc = (GameController)gameController.gameObject.GetComponent(typeof(GameController));
                gc.FireShipWeapon();
            }

            uiShipRotate_Null.SetActive(false);
            uiShipRotate.SetActive(false);
            uiTurnAnchor.SetActive(false);
            direction = Vector3.zero;
            touched = false;
            turnDir = 0;

            t = 0f;
        }
    }

    /// <summary>
    /// Restores the base pose. The null check covers the case where the control is disabled before
    /// Start has set rocket.
    /// </summary>
    private void OnDisable()
    {
        if (rocket != null)
        {
            rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY, baseEulerZ);

            rotatedY = 0f;
            uiShipRotate_Null.SetActive(false);
            uiShipRotate.SetActive(false);
            uiTurnAnchor.SetActive(false);
            direction = Vector3.zero;
            touched = false;
            turnDir = 0;

            t = 0f;
        }
    }
}
