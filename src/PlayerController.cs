/*
 * Drives the player ship: it waits in a pregame state, is captured into orbit when it touches a
 * planet trigger, circles the planet on one of three rings, and flies free under a steady relative
 * thrust once released. Trigger contacts also handle fuel, shield and coin pickups, and collisions
 * with hazards, which either remove a shield level or end the game through GameController. Orbit
 * state is kept in public static fields (inOrbit, center, orbitRingRadius, orbitTransition,
 * rotateForward, shieldLevel) that any script can read or set, and the ChangeFocus event tells
 * camera listeners which object to follow. MoveInOrbit, MoveOutOrbit, EjectOrbit and SetOrbit are
 * the public ways to change rings; FixedUpdate applies the result each physics step, and ExitOrbit
 * or the planet-loss branch returns the ship to free flight. Start must run before the other
 * methods, because it caches the rocket's child objects and subscribes Reset to the restart event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Listeners receive the object the camera should follow: the planet on capture, and the ship
    /// itself on launch and when it leaves orbit.
    /// </summary>
    public delegate void ChangeCameraFocus(GameObject target);
    public static event ChangeCameraFocus ChangeFocus;
    public GameObject planet;
    public Vector3 desiredPosition;
    public GameObject gameController;
    /// <summary>
    /// Transform of the planet being orbited; FixedUpdate treats it turning null (destroyed) as the
    /// planet being lost.
    /// </summary>
    public static Transform center;
    public static bool inOrbit;
    /// <summary>
    /// Target distance from center. It is only ever assigned one of the four radius fields below,
    /// so the exact == comparisons elsewhere reliably tell which ring is in use.
    /// </summary>
    public static float orbitRingRadius;
    /// <summary>
    /// True from EjectOrbit until ExitOrbit or planet loss; while it is set, the orbit speed ramps
    /// up and the ship waits for the release heading.
    /// </summary>
    public static bool orbitTransition;
    /// <summary>
    /// True means a counterclockwise orbit about +z (a positive RotateAround angle); it is chosen
    /// on capture from the approach angle.
    /// </summary>
    public static bool rotateForward = true;
    /// <summary>
    /// Zero means unshielded. A hit at zero or below ends the game, and each hit above zero costs
    /// one level.
    /// </summary>
    public static int shieldLevel;
    public GameObject TutorialUI;
    public GameObject shieldExplosion;
    /// <summary>
    /// Set on capture and cleared only by Reset; the planet-loss branch in FixedUpdate depends on
    /// it.
    /// </summary>
    private bool firstOrbit;
    /// <summary>
    /// Lies inside the inner ring; reaching it starts PlanetCrash.
    /// </summary>
    private float crashRadius = 0.9f;
    /// <summary>
    /// Ring radii from innermost to outermost; Start, Reset and ExitOrbit leave the outer one as
    /// the target.
    /// </summary>
    private float innerRingRadius = 1.43f;
    private float midRingRadius = 1.73f;
    private float outerRingRadius = 2.03f;
    /// <summary>
    /// Until StartGame clears this, FixedUpdate applies no orbit motion and no thrust.
    /// </summary>
    private bool isPregame = true;
    /// <summary>
    /// Time.time when ejection began; it drives the speed ramp in FixedUpdate.
    /// </summary>
    private float orbitTransitionTime;
    GameObject rocket;
    GameObject shield;
    GameObject invuln;
    Rigidbody rocketRB;

    /// <summary>
    /// Number of exhaust objects under the rocket's child 1; it decides which exhaust fields get
    /// filled.
    /// </summary>
    int childCount;
    ParticleSystem exhaust_01;
    ParticleSystem exhaust_02;
    ParticleSystem exhaust_03;
    ParticleSystem exhaust_04;
    /// <summary>
    /// Start speeds read from the particle systems, kept so Reset can restore them after StartGame
    /// sets them to zero.
    /// </summary>
    float exhaustVar_01;
    float exhaustVar_02;
    float exhaustVar_03;
    float exhaustVar_04;
    private Renderer innerRingRend;
    private Renderer midRingRend;
    private Renderer outerRingRend;
    /// <summary>
    /// Ring tints: white with alpha 0.6 for the ring in use and 0.1 for the others; AdjustAlphas
    /// fades between these values.
    /// </summary>
    Color alphaOn = new Vector4(1, 1, 1, 0.6f);
    Color alphaOff = new Vector4(1, 1, 1, 0.1f);
    /// <summary>
    /// Time.time of the capture or of the last black hole pull.
    /// </summary>
    float timeInOrbit;
    /// <summary>
    /// planet360 and rocket360 are headings on a 0-360 scale, used only to choose the orbit
    /// direction on capture.
    /// </summary>
    float planet360;
    float rocket360;
    /// <summary>
    /// The rocket model's local rotation read at setup; Reset restores it and the model is eased
    /// back to it after capture.
    /// </summary>
    float baseEulerX;
    float baseEulerY;
    float baseEulerZ;
    bool rotatingRocket;
    /// <summary>
    /// Progress of the post-capture ease back to the base rotation.
    /// </summary>
    float t;
    /// <summary>
    /// Last pitch angle toward the planet, used to total the degrees turned for the lap milestones.
    /// </summary>
    float rotationPrevious;
    float rotationTotal;
    float rotationTotal_b;
    float rotationTotal_c;
    bool rotation_360_CountComplete;
    bool rotation_720_CountComplete;
    bool rotation_1080_CountComplete;
    Quaternion _startRotation;
    /// <summary>
    /// Planet object hit on capture; its child 1 carries the tag checked for black holes and is
    /// passed to the quest counters.
    /// </summary>
    GameObject orbitPlanet;

    /// <summary>
    /// Caches the rocket (child 0) and its parts: the rocket's child 0 is the shield, child 1 holds
    /// the exhaust particle systems and child 2 the invulnerability object. Shield and invuln both
    /// start hidden.
    /// </summary>
    void Start()
    {
        // Reset runs each time GameController raises RestartGame.
        GameController.RestartGame += new GameController.GameRestart(Reset);
        orbitRingRadius = outerRingRadius;
        rocket = transform.GetChild(0).gameObject;
        shield = rocket.transform.GetChild(0).gameObject;
        shield.SetActive(false);
        invuln = rocket.transform.GetChild(2).gameObject;
        invuln.SetActive(false);
        rocketRB = GetComponent<Rigidbody>();
        childCount = rocket.transform.GetChild(1).gameObject.transform.childCount;
        baseEulerX = rocket.transform.localEulerAngles.x;
        baseEulerY = rocket.transform.localEulerAngles.y;
        baseEulerZ = rocket.transform.localEulerAngles.z;

        // With two or more exhaust children, the first two are taken without a null check. A third
        // and a fourth are used only when they carry a ParticleSystem.
        if (childCount >= 2)
        {
            exhaust_01 = rocket.transform.GetChild(1).gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
            exhaust_02 = rocket.transform.GetChild(1).gameObject.transform.GetChild(1).GetComponent<ParticleSystem>();
            exhaustVar_01 = exhaust_01.main.startSpeed.constant;
            exhaustVar_02 = exhaust_02.main.startSpeed.constant;

        }

        if (childCount >= 3)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
            {
                exhaust_03 = rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>();
                exhaustVar_03 = exhaust_03.main.startSpeed.constant;
            }
        }

        if (childCount >= 4)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>() != null)
            {
                exhaust_04 = rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>();
                exhaustVar_04 = exhaust_04.main.startSpeed.constant;
            }
        }
    }

    /// <summary>
    /// Repeats Start's lookups for a rocket model swapped in as child 0, so the shield, exhaust and
    /// base rotation refer to the new model. The Rigidbody and the RestartGame subscription stay as
    /// Start set them.
    /// </summary>
    public void ReplaceRocket()
    {
        rocket = transform.GetChild(0).gameObject;
        shield = rocket.transform.GetChild(0).gameObject;
        shield.SetActive(false);
        invuln = rocket.transform.GetChild(2).gameObject;
        invuln.SetActive(false);
        childCount = rocket.transform.GetChild(1).gameObject.transform.childCount;
        baseEulerX = rocket.transform.localEulerAngles.x;
        baseEulerY = rocket.transform.localEulerAngles.y;
        baseEulerZ = rocket.transform.localEulerAngles.z;

        if (childCount >= 2)
        {
            exhaust_01 = rocket.transform.GetChild(1).gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
            exhaust_02 = rocket.transform.GetChild(1).gameObject.transform.GetChild(1).GetComponent<ParticleSystem>();
            exhaustVar_01 = exhaust_01.main.startSpeed.constant;
            exhaustVar_02 = exhaust_02.main.startSpeed.constant;
        }

        if (childCount >= 3)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
            {
                exhaust_03 = rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>();
                exhaustVar_03 = exhaust_03.main.startSpeed.constant;
            }
        }

        if (childCount >= 4)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>() != null)
            {
                exhaust_04 = rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>();
                exhaustVar_04 = exhaust_04.main.startSpeed.constant;
            }
        }
    }

    /// <summary>
    /// Each physics step runs in a fixed order: orbit motion while captured, thrust while free, the
    /// planet-loss check, ring fading, then easing the rocket model back after capture.
    /// </summary>
    void FixedUpdate()
    {
        // Unity's null comparison is also true once the planet object has been destroyed. A lost
        // planet therefore skips this block and is handled by the check further down.
        if (inOrbit && !isPregame && center != null)
        {
            // Degrees per second around the planet. For example, shipVelLevel 3 with
            // shipVelocityInOrbit 60 gives (3 - 1) * 5 + 60 = 70.
            float velocity = ((GlobalShipStats.shipVelLevel - 1) * 5f) + GlobalShipStats.shipVelocityInOrbit; //get planet orbit velocity from global ship stats

            // ROTATE TOWARD FORWARD OR BACKWARD //
            Vector3 toPlanet = center.transform.position - transform.position;//this is the planet
            // The pitch (x) of the look rotation toward the planet changes as the ship circles, so
            // it serves as the orbit angle.
            Vector3 myEuler = Quaternion.LookRotation(toPlanet).eulerAngles;
            // Lap counting pauses while the tutorial UI is shown.
            if (TutorialUI.activeInHierarchy == false)
            {
                // Counting stops once all three milestones have fired for this orbit.
                if (rotation_360_CountComplete == false || rotation_720_CountComplete == false || rotation_1080_CountComplete == false)
                {
                    // Euler angles wrap between 0 and 360. A jump above 300 degrees means a wrap,
                    // so the reference moves to the new value and this step adds nothing. Without
                    // this, a move from 359 to 1 would count as 358 degrees.
                    if (Mathf.Abs(myEuler.x - rotationPrevious) > 300)
                    {
                        rotationPrevious = myEuler.x;
                    }
                    // Three separate totals let the 360, 720 and 1080 milestones each fire once
                    // per orbit; each flag stays set until the orbit ends or Reset clears it.
                    rotationTotal += Mathf.Abs(myEuler.x - rotationPrevious);
                    rotationTotal_b += Mathf.Abs(myEuler.x - rotationPrevious);
                    rotationTotal_c += Mathf.Abs(myEuler.x - rotationPrevious);
                    rotationPrevious = Mathf.Abs(myEuler.x);

                    // After firing, rotationTotal is zeroed, but the flag blocks a repeat, so
                    // OrbitPlanet is reported once per orbit.
                    if (rotationTotal >= 360f && !rotation_360_CountComplete)
                    {
                        rotation_360_CountComplete = true;
                        AchievementController.Instance.OrbitPlanet(center.gameObject);
                        rotationTotal = 0f;
                    }
                    if (rotationTotal_b >= 720f && !rotation_720_CountComplete)
                    {
                        rotation_720_CountComplete = true;
                        DailyQuestController.Instance.OrbitPlanetTwice(orbitPlanet.transform.GetChild(1).gameObject);
                        rotationTotal_b = 0f;
                    }
                    if (rotationTotal_c >= 1080f && !rotation_1080_CountComplete)
                    {
                        rotation_1080_CountComplete = true;
                        DailyQuestController.Instance.OrbitPlanetThrice(orbitPlanet.transform.GetChild(1).gameObject);
                        rotationTotal_c = 0f;
                    }
                }
            }

            // BLACK HOLE PHASES //
            if (orbitPlanet.transform.GetChild(1).gameObject.tag == "BlackHole")
            {
                // Black holes pull the ship in one ring per second. With no ejection under way,
                // MoveInOrbit runs at most once a second, so a ship on the outer ring reaches the
                // crash radius after about three seconds unless SetOrbit or MoveOutOrbit moves it.
                if (Time.time - timeInOrbit > 1f && !orbitTransition)
                {
                    timeInOrbit = Time.time;
                    MoveInOrbit();
                }
            }

            // ORBIT ROTATION //
            if (rotateForward)
            {
                if (!orbitTransition)
                {
                    // RotateAround about the world z axis turns both the position and the
                    // orientation, so the ship's heading relative to the planet stays the same as
                    // it circles.
                    transform.RotateAround(center.position, Vector3.forward, velocity * Time.deltaTime);
                }
                else
                {
                    // Lerp clamps its factor to 1, so the speed climbs from velocity to 300
                    // degrees per second over the first second after EjectOrbit and then holds.
                    // Half a second in, with velocity 70: 70 + (300 - 70) * 0.5 = 185.
                    transform.RotateAround(center.position, Vector3.forward, Mathf.Lerp(velocity, 300f, Time.time - orbitTransitionTime) * Time.deltaTime);
                    // Release waits until the direction to the planet points along -x (yaw near
                    // 270) with a pitch of 0 to 10. That means the ship is level with the planet,
                    // or slightly above it, on the planet's +x side; only then does ExitOrbit
                    // launch it.
                    if (myEuler.y >= 260f && myEuler.y <= 280 && myEuler.x <= 10f)
                    {
                        ExitOrbit();
                    }
                }
            }
            else
            {
                if (!orbitTransition)
                {
                    transform.RotateAround(center.position, Vector3.forward, -1f * velocity * Time.deltaTime);
                }
                else
                {
                    transform.RotateAround(center.position, Vector3.forward, -1f * Mathf.Lerp(velocity, 300f, Time.time - orbitTransitionTime) * Time.deltaTime);
                    // Same release check for clockwise orbits, on the opposite side: the planet
                    // lies along +x (yaw near 90), so the ship is on the planet's -x side.
                    if (myEuler.y >= 80f && myEuler.y <= 100f && myEuler.x <= 10f)
                    {
                        ExitOrbit();
                    }
                }
            }

            // LOCK TO RING RADIUS //
            desiredPosition = (transform.position - center.position).normalized * (orbitRingRadius) + center.position;
            // The ship is projected onto a circle of orbitRingRadius around the planet and eased
            // toward that point, so a ring change slides the ship over several steps. For example,
            // turn level 2 with shipTurnSpeedInOrbit 4 gives a factor of 5; with a 0.02 s step,
            // this closes 10 percent of the gap each step.
            transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * (((GlobalShipStats.shipTurnLevel - 1) * 1) + GlobalShipStats.shipTurnSpeedInOrbit));
        }

        // ADD FORCE OUT OF ORBIT //
        if (!inOrbit && !isPregame)
        {
            // While free and past pregame, the ship gets a constant push along its local up every
            // step: (shipVelLevel - 1) * 0.2 + shipVelocityOutOfOrbit. Level 3, for example, adds
            // 0.4 to the base value.
            rocketRB.AddRelativeForce(Vector3.up * ((GlobalShipStats.shipVelLevel - 1) * 0.2f + GlobalShipStats.shipVelocityOutOfOrbit));
        }

        // PLANET EXPLODED OR DEATHBOX //
        if (center == null || isPregame)
        {
            // A missing center counts as a lost planet only after a capture, while the ship is
            // still marked in orbit and the game has started. The ship is then pushed out with a
            // 2.4 impulse.
            if (!isPregame && firstOrbit == true && inOrbit == true)
            {
                inOrbit = false;
                // The lap and eject state is cleared as in ExitOrbit, so the next orbit starts
                // afresh.
                orbitTransition = false;
                rotation_360_CountComplete = false;
                rotation_720_CountComplete = false;
                rotation_1080_CountComplete = false;
                rotationTotal = 0f;
                rotationTotal_b = 0f;
                rotationTotal_c = 0f;
                rocketRB.AddRelativeForce(Vector3.up * 2.4f, ForceMode.Impulse);
                // The ring reset and GameController.ExitPlanet run only when something listens to
                // ChangeFocus; no focus change is sent from this branch.
                if (ChangeFocus != null)
                {
                    orbitRingRadius = outerRingRadius;
                    GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
                    controlScript.ExitPlanet(orbitPlanet);
                }
            }
        }

        // Ring fading runs every step, both in and out of orbit.
        AdjustAlphas();
        // Eases the rocket model's local yaw back to its base value after capture, holding x and z
        // at their base values.
        if (rotatingRocket == true && inOrbit == true)
        {
            if (t <= 1.0f)
            {
                // When the base yaw is 0 and the current yaw is past 180, the target becomes 360
                // instead of 0, so the turn takes the short way. A yaw of 350, for example, moves
                // toward 360 rather than back through 180.
                if (rocket.transform.localEulerAngles.y > 180f && baseEulerY == 0)
                {
                    rocket.transform.localEulerAngles = new Vector3(baseEulerX,
                    baseEulerY + Mathf.Lerp(rocket.transform.localEulerAngles.y, 360f, t),
                    baseEulerZ);
                }
                else
                {
                    // Each step lerps from the current yaw, so the movement gets smaller every
                    // step instead of following a straight timed line.
                    rocket.transform.localEulerAngles = new Vector3(baseEulerX,
                     Mathf.Lerp(rocket.transform.localEulerAngles.y, baseEulerY, t),
                     baseEulerZ);
                }

            }
            else
            {
                rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY, baseEulerZ);
                rotatingRocket = false;
                t = 0f;
            }
            // t grows by 0.05 per second of physics time, so it passes 1 after about 20 seconds in
            // orbit. At that point the yaw snaps to its base and the ease stops.
            t += 0.05f * Time.deltaTime;
        }
    }

    /// <summary>
    /// Moves each ring's alpha by 0.05 per physics step. The ring matching orbitRingRadius rises
    /// toward 0.6 and the others fall toward 0.1; out of orbit, all three fall. From 0.1, a ring
    /// reaches 0.6 in ten steps. At the crash radius no ring matches, so none change.
    /// </summary>
    private void AdjustAlphas()
    {
        // The renderers are set only on the first capture, so nothing fades before then.
        if (innerRingRend != null && midRingRend != null && outerRingRend != null)
        {
            float innerAlpha = innerRingRend.material.color.a;
            float midAlpha = midRingRend.material.color.a;
            float outerAlpha = outerRingRend.material.color.a;
            if (inOrbit)
            {
                if (orbitRingRadius == innerRingRadius)
                {
                    if (innerAlpha < 0.6f)
                        innerRingRend.material.color = new Vector4(1, 1, 1, innerAlpha + 0.05f);
                    if (midAlpha > 0.1f)
                        midRingRend.material.color = new Vector4(1, 1, 1, midAlpha - 0.05f);
                    if (outerAlpha > 0.1f)
                        outerRingRend.material.color = new Vector4(1, 1, 1, outerAlpha - 0.05f);
                }
                if (orbitRingRadius == midRingRadius)
                {
                    if (innerAlpha > 0.1f)
                        innerRingRend.material.color = new Vector4(1, 1, 1, innerAlpha - 0.05f);
                    if (midAlpha < 0.6f)
                        midRingRend.material.color = new Vector4(1, 1, 1, midAlpha + 0.05f);
                    if (outerAlpha > 0.1f)
                        outerRingRend.material.color = new Vector4(1, 1, 1, outerAlpha - 0.05f);
                }
                if (orbitRingRadius == outerRingRadius)
                {
                    if (innerAlpha > 0.1f)
                        innerRingRend.material.color = new Vector4(1, 1, 1, innerAlpha - 0.05f);
                    if (midAlpha > 0.1f)
                        midRingRend.material.color = new Vector4(1, 1, 1, midAlpha - 0.05f);
                    if (outerAlpha < 0.6f)
                        outerRingRend.material.color = new Vector4(1, 1, 1, outerAlpha + 0.05f);
                }
            }
            else
            {
                if (innerAlpha > 0.1f)
                    innerRingRend.material.color = new Vector4(1, 1, 1, innerAlpha - 0.05f);
                if (midAlpha > 0.1f)
                    midRingRend.material.color = new Vector4(1, 1, 1, midAlpha - 0.05f);
                if (outerAlpha > 0.1f)
                    outerRingRend.material.color = new Vector4(1, 1, 1, outerAlpha - 0.05f);
            }

        }
    }

    /// <summary>
    /// Handles each trigger contact by its tag. A planet captures the ship: an orbit direction is
    /// chosen, the Rigidbody is stopped, the planet's ring renderers are cached and the camera
    /// refocuses. Pickups and hazards follow; each hazard either removes a shield level or ends the
    /// game.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // ENTERING ORBIT //
        if (other.tag == "Planet")
        {
            // Capture starts the model's ease back to its base rotation and starts the black hole
            // timer.
            rotatingRocket = true;
            timeInOrbit = Time.time;
            firstOrbit = true;
            orbitPlanet = other.gameObject;
            // The planet's child 0 holds the three rings, inner, mid and outer at indices 0, 1 and
            // 2. The outer ring is handed to NewOrbitControl.
            NewOrbitControl.outerRings = other.gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject;
            // Flattens z so the ship starts in the z = 0 plane, which RotateAround about z
            // preserves.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0f);

            Vector3 toPlanet = other.transform.position - transform.position;//this is the planet
            Vector3 myEuler = Quaternion.LookRotation(toPlanet).eulerAngles;
            // Seeds the lap counter's reference angle, so counting starts from the capture point.
            rotationPrevious = Mathf.Abs(myEuler.x);
            // Converts the look rotation toward the planet into a single 0-360 heading. When the
            // yaw is near 270, the pitch is mirrored about 90; otherwise it is offset. For
            // example, yaw 270 with pitch 30 gives 90 - 30 = 60, and yaw 90 with pitch 20 gives 20
            // + 270 = 290.
            if (myEuler.y >= 269f && myEuler.y < 271f)
            {
                if (myEuler.x >= 0 && myEuler.x < 90f)
                {
                    planet360 = (90f - (myEuler.x));
                }
                else
                {
                    planet360 = 360 + 90f - myEuler.x;
                }
            }
            else if (myEuler.x >= 270 && myEuler.x < 360f)
            {
                planet360 = myEuler.x - 90f;
            }
            else
            {
                planet360 = myEuler.x + 270f;
            }

            Vector3 rocketOrient = transform.rotation.eulerAngles;
            // Same idea for the ship's own heading. Yaw 90 with pitch 100 gives 100; any other yaw
            // with pitch 30 gives 180 - 30 = 150.
            if (rocketOrient.y >= 89f && rocketOrient.y < 91f)
            {
                rocket360 = rocketOrient.x;
            }
            else if (rocketOrient.x >= 0f && rocketOrient.x < 90)
            {
                rocket360 = 180f - rocketOrient.x;
            }
            else
            {
                rocket360 = 360f + 180f - rocketOrient.x;
            }

            // Signed shortest angle from rocket360 to planet360, between -180 and 180. Rocket 100
            // and planet 60, for example, give -40, so the orbit runs forward.
            float deltaFinder = Mathf.DeltaAngle(rocket360, planet360);

            // The ship faces the planet's center, flips if it is to the left of the planet, and
            // flips again about x for a backward orbit, which sets its starting heading for the
            // chosen direction.
            transform.LookAt(other.transform.position);

            if (transform.position.x - other.gameObject.transform.position.x < 0f)
            {
                transform.Rotate(new Vector3(180f, 180f, 0f));
            }
            if (deltaFinder < 0f)
            {
                rotateForward = true;
            }
            else
            {
                rotateForward = false;
                transform.Rotate(new Vector3(180f, 0f, 0f));
            }

            inOrbit = true;
            NewThrustControl.turnDir = 0; // Return tap directions to normal orientation
            center = other.gameObject.transform;
            // Zeroes the velocity so free-flight momentum does not carry into the orbit, where the
            // position is set directly each step.
            rocketRB.velocity = new Vector3(0f, 0f, 0f);

            // GET RING RENDERERS //

            GameObject innerRing = other.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
            innerRingRend = innerRing.GetComponent<Renderer>();
            GameObject midRing = other.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject;
            midRingRend = midRing.GetComponent<Renderer>();
            GameObject outerRing = other.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject;
            outerRingRend = outerRing.GetComponent<Renderer>();

            // The outer ring starts bright, matching the outer radius that Start, Reset and
            // ExitOrbit leave as the target.
            innerRingRend.material.color = alphaOff;
            midRingRend.material.color = alphaOff;
            outerRingRend.material.color = alphaOn;

            //Toggle Camera Settings
            if (ChangeFocus != null)
            {
                ChangeFocus(other.gameObject);
            }
        }

        // COLLECTING CRYSTAL, SHIELD, OR COIN //
        if (other.tag == "Crystal") // add fuel to ship
        {
            SFXController.sfxManager.GetComponent<SFXController>().PlayPickupFuel();
            GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
            DailyQuestController.Instance.CollectFuel();
            // Each crystal adds 0.2 fuel, and then the pickup's own Reset is called.
            controlScript.AddFuel(0.2f);
            PickupController pickup = (PickupController)other.gameObject.GetComponent(typeof(PickupController));
            pickup.Reset();
        }
        if (other.tag == "Shield")
        {
            // A shield is granted only when none is active. Picking one up while shielded plays
            // the sound but leaves the level unchanged.
            if (shieldLevel == 0)
            {
                GrantShield();
            }
            SFXController.sfxManager.GetComponent<SFXController>().PlayPickupShield();
            PickupController pickup = (PickupController)other.gameObject.GetComponent(typeof(PickupController));
            pickup.Reset();
        }
        if (other.tag == "Coin")
        {
            PickupController coinFlight = (PickupController)other.gameObject.GetComponent(typeof(PickupController));
            // Coins call GoToCoinUI instead of Reset.
            coinFlight.GoToCoinUI();
            DailyQuestController.Instance.CollectCoins();
            AchievementController.Instance.CollectCoin();
            SFXController.sfxManager.GetComponent<SFXController>().PlayPickupCoin();
        }

        // COLLIDING WITH HAZARD //
        if (other.tag == "Hazard")
        {
            PickupController hazard = (PickupController)other.gameObject.GetComponent(typeof(PickupController));
            hazard.Reset();
            AchievementController.Instance.DestroyObject(other.tag);
            // GameOver is checked before BreakShield, so a hit that removes the last shield level
            // does not also end the game in the same contact.
            if (shieldLevel <= 0)
            {
                GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
                controlScript.GameOver();
            }
            if (shieldLevel > 0)
            {
                BreakShield();
            }
        }
        if (other.tag == "BossProjectile")
        {
            // Boss projectiles, like enemy bolts, follow the same shield rule but count toward no
            // achievement or quest.
            PickupController hazard = (PickupController)other.gameObject.GetComponent(typeof(PickupController));
            hazard.Reset();
            if (shieldLevel <= 0)
            {
                GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
                controlScript.GameOver();
            }
            if (shieldLevel > 0)
            {
                BreakShield();
            }

        }
        if (other.tag == "Asteroid")
        {
            // Asteroids, cows and enemies are counted toward quests and achievements before the
            // shield rule is applied.
            AsteroidController asteroid = (AsteroidController)other.gameObject.GetComponent(typeof(AsteroidController));
            asteroid.Reset();
            DailyQuestController.Instance.DestroyAsteroid();
            AchievementController.Instance.DestroyObject(other.tag);
            if (shieldLevel <= 0)
            {
                GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
                controlScript.GameOver();
            }
            if (shieldLevel > 0)
            {
                BreakShield();
            }
        }
        if (other.tag == "Cow")
        {
            CowController cow = (CowController)other.gameObject.GetComponent(typeof(CowController));
            cow.Reset();
            DailyQuestController.Instance.DestroyCow();
            AchievementController.Instance.DestroyObject(other.tag);
            if (shieldLevel <= 0)
            {
                GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
                controlScript.GameOver();
            }
            if (shieldLevel > 0)
            {
                BreakShield();
            }
        }
        if (other.tag == "EnemyBolt")
        {
            BoltController hazard = (BoltController)other.gameObject.GetComponent(typeof(BoltController));
            hazard.Reset();
            if (shieldLevel <= 0)
            {
                GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
                controlScript.GameOver();
            }
            if (shieldLevel > 0)
            {
                BreakShield();
            }
        }
        if (other.tag == "Enemy")
        {
            DailyQuestController.Instance.KillFighters();
            AchievementController.Instance.DestroyObject(other.tag);
            EnemyBehavior enemy = (EnemyBehavior)other.gameObject.GetComponent(typeof(EnemyBehavior));
            // Enemies get EnemyCrash instead of Reset.
            enemy.EnemyCrash();
            if (shieldLevel <= 0)
            {
                GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
                controlScript.GameOver();
            }
            if (shieldLevel > 0)
            {
                BreakShield();
            }
        }
    }

    // MOVE ONE RING //
    public void MoveInOrbit()
    {
        // The checks run inner first, so each call moves the ship at most one ring: outer to mid,
        // mid to inner, or inner to the crash radius. In the reverse order, one call would cascade
        // through every ring. At the crash radius, nothing happens.
        if (orbitRingRadius == innerRingRadius)
        {
            // The radius is set before the coroutine starts, because the coroutine compares
            // against it after its wait.
            orbitRingRadius = crashRadius;
            StartCoroutine(PlanetCrash());
        }
        if (orbitRingRadius == midRingRadius)
        {
            SFXController.sfxManager.GetComponent<SFXController>().PlayUIWoosh();
            orbitRingRadius = innerRingRadius;
        }
        if (orbitRingRadius == outerRingRadius)
        {
            SFXController.sfxManager.GetComponent<SFXController>().PlayUIWoosh();
            orbitRingRadius = midRingRadius;
        }
    }
    /// <summary>
    /// The checks run outer first for the same reason: mid goes to outer and inner goes to mid. On
    /// the outer ring the ship is ejected instead, and the radius stays the same. From the crash
    /// radius no branch matches; SetOrbit is the method here that lifts the ship back to the inner
    /// ring.
    /// </summary>
    public void MoveOutOrbit()
    {
        if (orbitRingRadius == outerRingRadius)
        {
            EjectOrbit();
        }
        if (orbitRingRadius == midRingRadius)
        {
            SFXController.sfxManager.GetComponent<SFXController>().PlayUIWoosh();
            orbitRingRadius = outerRingRadius;
        }
        if (orbitRingRadius == innerRingRadius)
        {
            SFXController.sfxManager.GetComponent<SFXController>().PlayUIWoosh();
            orbitRingRadius = midRingRadius;
        }
    }

    /// <summary>
    /// Starts the release: FixedUpdate then speeds up the orbit and calls ExitOrbit at the release
    /// heading. The guard stops repeated calls from restarting the speed ramp or replaying the
    /// sound.
    /// </summary>
    public void EjectOrbit()
    {
        if (!orbitTransition)
        {
            SFXController.sfxManager.GetComponent<SFXController>().PlayEjectOrbit();
            orbitTransition = true;
            orbitTransitionTime = Time.time;
        }
    }

    /// <summary>
    /// On a black hole, the target snaps back to the outer ring. Otherwise, if the ship is at the
    /// crash radius, it is lifted to the inner ring, which makes PlanetCrash return early after its
    /// wait.
    /// </summary>
    public void SetOrbit()
    {
        if (inOrbit)
        {
            if (orbitPlanet.transform.GetChild(1).gameObject.tag == "BlackHole")
            {
                orbitRingRadius = outerRingRadius;
            }
        }
        if (inOrbit && orbitRingRadius == crashRadius)
        {
            orbitRingRadius = innerRingRadius;
        }
    }
    /// <summary>
    /// Ends an orbit at the release heading. The lap counters and the ejection and capture flags
    /// are cleared, and the outer ring is restored as the target. The ship launches with an impulse
    /// of 4 along its local up, stronger than the 2.4 used at launch and on planet loss. Focus
    /// returns to the ship, and ExitPlanet runs only if ChangeFocus has a listener.
    /// </summary>
    private void ExitOrbit()
    {
        rotation_360_CountComplete = false;
        rotation_720_CountComplete = false;
        rotation_1080_CountComplete = false;
        orbitTransition = false;
        orbitTransitionTime = 0f;
        inOrbit = false;
        rotatingRocket = false;
        orbitRingRadius = outerRingRadius;
        rotationTotal = 0f;
        rotationTotal_b = 0f;
        rotationTotal_c = 0f;
        rotationPrevious = 0f;
        rocketRB.AddRelativeForce(Vector3.up * 4f, ForceMode.Impulse);
        if (ChangeFocus != null)
        {
            ChangeFocus(this.gameObject);

            GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
            controlScript.ExitPlanet(orbitPlanet);
        }
    }
    /// <summary>
    /// Crash is delayed so SetOrbit can still rescue the ship: it happens only if the ship is still
    /// on the crash radius after the grace period.
    /// </summary>
    IEnumerator PlanetCrash()
    {
        yield return new WaitForSeconds(.25f); // -- orbit exit grace period
        if (orbitRingRadius != crashRadius)
        {
            yield break;
        }
        // killedByDeathbox is set before GameOver, so it is already in place while that call runs.
        DailyQuestController.Instance.CrashIntoPlanet(orbitPlanet.transform.GetChild(1).gameObject);
        GameController.killedByDeathbox = true;
        GameController controlScript = (GameController)gameController.GetComponent(typeof(GameController));
        controlScript.GameOver();
    }

    /// <summary>
    /// Sets the level to 1 instead of adding to it, so shields never stack through this method.
    /// </summary>
    void GrantShield()
    {
        shieldLevel = 1;
        shield.SetActive(true);
        SFXController.sfxManager.GetComponent<SFXController>().PlayPickupShield();
    }

    /// <summary>
    /// Removes one level. The shield bursts only when the level reaches zero or below: an explosion
    /// is spawned at the shield and parented to the rocket so it moves with the ship, and the
    /// shield is hidden.
    /// </summary>
    public void BreakShield()
    {
        shieldLevel -= 1;
        if (shieldLevel <= 0)
        {
            GameObject explosion = Instantiate(shieldExplosion, shield.transform.position, shield.transform.rotation);
            SFXController.sfxManager.GetComponent<SFXController>().PlayExplosionShield();
            explosion.transform.parent = rocket.transform;
            shield.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves pregame so FixedUpdate starts moving the ship, gives a 2.4 impulse along the ship's
    /// local up, sets the exhaust start speeds to zero and points the camera at the ship.
    /// </summary>
    public void StartGame()
    {
        isPregame = false;
        rocket.transform.Rotate(0f, 0f, 0f);
        rocketRB.AddRelativeForce(Vector3.up * 2.4f, ForceMode.Impulse);

        if (childCount >= 2)
        {
            var main = exhaust_01.main;
            main.startSpeed = 0;
            var main2 = exhaust_02.main;
            main2.startSpeed = 0;
        }
        if (childCount >= 3)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
            {
                var main = exhaust_03.main;
                main.startSpeed = 0;
            }
        }
        if (childCount >= 4)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>() != null)
            {
                var main = exhaust_04.main;
                main.startSpeed = 0;
            }
        }

        if (ChangeFocus != null)
        {
            ChangeFocus(this.gameObject);
        }
    }
    /// <summary>
    /// Puts every orbit, shield and lap field back to its pregame value, moves the ship to (1.75,
    /// -6, 0) at rest, and restores the exhaust start speeds saved at setup. isPregame becomes
    /// true, so FixedUpdate stays idle until StartGame runs.
    /// </summary>
    public void Reset()
    {
        // RESETS THE SHIP AFTER GAME OVER (Bought with Gems OR NEW GAME)
        shieldLevel = 0;
        shield.SetActive(false);
        invuln.SetActive(false);
        orbitTransition = false;
        isPregame = true;
        inOrbit = false;
        firstOrbit = false;
        transform.position = new Vector3(1.75f, -6.0f, 0.0f);
        transform.rotation = Quaternion.identity;
        rocketRB.velocity = Vector3.zero;
        rocketRB.angularVelocity = Vector3.zero;
        orbitRingRadius = outerRingRadius;
        rocket.transform.localEulerAngles = new Vector3(baseEulerX, baseEulerY, baseEulerZ);
        rotationTotal = 0f;
        rotationTotal_b = 0f;
        rotationTotal_c = 0f;
        rotationPrevious = 0f;
        rotation_360_CountComplete = false;
        rotation_720_CountComplete = false;
        rotation_1080_CountComplete = false;

        // Uses the same child-count guards as Start, so only the exhaust systems that were found
        // are touched.
        if (childCount >= 2)
        {
            var main = exhaust_01.main;
            main.startSpeed = exhaustVar_01;
            var main2 = exhaust_02.main;
            main2.startSpeed = exhaustVar_02;
        }
        if (childCount >= 3)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
            {
                var main = exhaust_03.main;
                main.startSpeed = exhaustVar_03;
            }
        }
        if (childCount >= 4)
        {
            if (rocket.transform.GetChild(1).gameObject.transform.GetChild(3).GetComponent<ParticleSystem>() != null)
            {
                var main = exhaust_04.main;
                main.startSpeed = exhaustVar_04;
            }
        }
    }
}
