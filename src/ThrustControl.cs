using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ThrustControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject RocketMaster;
    GameObject rocket;
    float baseEulerX;
    float baseEulerY;
    float baseEulerZ;

    public static bool leftThrustHeld;
    public static bool rightThrustHeld = false;

    float rotatedY;

    /// <summary>
    /// Shared by every ThrustControl instance, so pressing or releasing either button restarts the
    /// tilt easing for both directions; it grows without bound and Mathf.Lerp clamps it at 1, so a
    /// full tilt takes half a second.
    /// </summary>
    static float t;

    // Start is called before the first frame update
    void Start()
    {
        rocket = RocketMaster.transform.GetChild(0).gameObject;
        baseEulerX = rocket.transform.localEulerAngles.x;
        baseEulerY = rocket.transform.localEulerAngles.y;
        baseEulerZ = rocket.transform.localEulerAngles.z;
    }

    public void NewRocket()//called when changing ship appearance as well
    {
        rocket = RocketMaster.transform.GetChild(0).gameObject;//fetch new ship
        baseEulerX = rocket.transform.localEulerAngles.x;//reset base angle
        baseEulerY = rocket.transform.localEulerAngles.y;
        baseEulerZ = rocket.transform.localEulerAngles.z;
    }

    void FixedUpdate()
    {
        if (rightThrustHeld == true)
        {
            // Turn rate in degrees per second rises 5 per level above 1, e.g. level 3 with base 20
            // gives 30.
            RocketMaster.transform.Rotate(new Vector3(-1 * ((GlobalShipStats.shipTurnLevel - 1) * 5 + GlobalShipStats.shipTurnSpeedOutOfOrbit), 0, 0) * Time.deltaTime);//rotate rocket cannon
            rotatedY = Mathf.Lerp(0, -50, t);//make the ship rotate a bit during thrust, proportional to cannon rotation power
            rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY + rotatedY, baseEulerZ);//apply it to the actual ship, not the cannon
        }

        if (leftThrustHeld == true)
        {
            RocketMaster.transform.Rotate(new Vector3(1 * ((GlobalShipStats.shipTurnLevel - 1) * 5 + GlobalShipStats.shipTurnSpeedOutOfOrbit), 0, 0) * Time.deltaTime);
            rotatedY = Mathf.Lerp(0, 50, t);
            rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY + rotatedY, baseEulerZ);
        }

        // Eases from the last tilt back to the base angle; t was zeroed on release, so the return
        // also takes half a second.
        if (rightThrustHeld == false && leftThrustHeld == false)//ship untouched
        {
            rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY + Mathf.Lerp(rotatedY, 0, t), baseEulerZ);//restore angle of rocket ship when not held
        }
        // Doubling deltaTime makes t reach 1 after 0.5 s.
        t += 2 * Time.deltaTime;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Both buttons run this script, and the GameObject name picks the direction, so renaming a
        // button stops it working.
        if (gameObject.name == "RightButton")
        {
            rightThrustHeld = true;
            t = 0;
        }

        if (gameObject.name == "LeftButton")
        {
            leftThrustHeld = true;
            t = 0;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (gameObject.name == "RightButton")
        {
            rightThrustHeld = false;
            t = 0;
        }
        if (gameObject.name == "LeftButton")
        {
            leftThrustHeld = false;
            t = 0;
        }
    }

    /// <summary>
    /// Clears the static flags so a button held while disabled does not keep turning the ship.
    /// </summary>
    private void OnDisable()
    {
        rightThrustHeld = false;
        leftThrustHeld = false;
    }
}
