/*
 * Drives one enemy fighter that either circles a planet on one of three rings or flies free toward
 * the player, firing only while free. OnTriggerEnter with a planet puts it in orbit and picks a
 * circling direction. FixedUpdate then steps it between rings to follow the player's ring, leaves
 * orbit when the player does, and otherwise steers it toward the player by thrust and turning.
 * MoveInOrbit and MoveOutOrbit change rings one step per call, and the innermost step ends in
 * PlanetCrash. EnemyCrash is the one teardown path, reached from hazards, planet crashes and the
 * RestartGame event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBehavior : MonoBehaviour
{
    public bool rotateForward = true;
    public GameObject planet;
    public Transform center;
    public Vector3 desiredPosition;
    public bool inOrbit;
    public bool playerAcquired = true;
    public GameObject enemyExplosion;
    public GameObject shot;

    private GameObject player;
    private float crashRadius = 0.9f;
    private float innerRingRadius = 1.43f;
    private float midRingRadius = 1.73f;
    private float outerRingRadius = 2.03f;
    /// <summary>
    /// Always holds one of the four radius fields above, assigned directly from them, which is why
    /// the ring steps can compare floats with ==.
    /// </summary>
    private float orbitRingRadius;
    /// <summary>
    /// Delay before reacting to the player, counted down by 0.02 per physics step and rerolled to a
    /// random 0.75 to 1.25 after each move.
    /// </summary>
    private float reactionTime = 1.0f;
    private float reloadTime = 3.0f;
    /// <summary>
    /// Set once a planet trigger has been entered; gates the lost-centre check in FixedUpdate.
    /// </summary>
    private bool firstOrbit;
    private GameObject enemy;
    private Rigidbody enemyRB;
    private int childCount;
    private float timeInOrbit;
    private float planet360;
    private float enemy360;
    private float baseEulerX;
    private float baseEulerY;
    private float baseEulerZ;
    private Transform target;
    private float dirNum;
    private float rotatedY;
    private float nextFire;
    private Quaternion _startRotation;
    private GameObject orbitPlanet;

    // Use this for initialization
    void Start()
    {
        // Subscribes so a game restart destroys this fighter; EnemyCrash and OnDestroy both
        // unsubscribe.
        GameController.RestartGame += EnemyCrash;
        player = GameObject.Find("RocketMaster");
        orbitRingRadius = outerRingRadius;
        // The first child is the visible model; its starting local angles are the neutral pose
        // that banking lerps around.
        enemy = transform.GetChild(0).gameObject;
        enemyRB = GetComponent<Rigidbody>();
        baseEulerX = enemy.transform.localEulerAngles.x;
        baseEulerY = enemy.transform.localEulerAngles.y;
        baseEulerZ = enemy.transform.localEulerAngles.z;

        // One launch impulse along local up so the fighter starts moving before thrust builds.
        enemyRB.AddRelativeForce(Vector3.up * 3.5f, ForceMode.Impulse);

        // The first shot comes 1.5 to 4 seconds after spawn, so fighters spawned together do not
        // fire in step.
        nextFire = Time.time + Random.Range(1.5f, 4f);
    }

    void FixedUpdate()
    {
        // A fighter that has lost the player gets it back only when the player orbits this same
        // centre, and then waits a full reload before it can shoot.
        if (!playerAcquired)
        {
            if (PlayerController.inOrbit)
            {
                if (PlayerController.center == center)
                {
                    playerAcquired = true;
                    nextFire = Time.time + reloadTime;
                }
            }
        }

        if (inOrbit && center != null)
        {
            if (playerAcquired)
            {
                //handle planet change
                if (!PlayerController.inOrbit)
                {
                    // Reaching zero triggers the move and rerolls the delay; a delay of 1.0 lasts
                    // 50 physics steps.
                    if (reactionTime <= 0)
                    {
                        reactionTime = Random.Range(0.75f, 1.25f);
                        MoveOutOrbit();
                    }
                    else
                    {
                        reactionTime -= 0.02f;
                    }
                }
                else
                {
                    // Follows the player's ring one step at a time: a larger player radius moves
                    // out, a smaller one moves in, and equal radii leave the countdown untouched.
                    if (PlayerController.orbitRingRadius > orbitRingRadius)
                    {
                        if (reactionTime <= 0)
                        {
                            reactionTime = Random.Range(0.75f, 1.25f);
                            MoveOutOrbit();
                        }
                        else
                        {
                            reactionTime -= 0.02f;
                        }
                    }
                    if (PlayerController.orbitRingRadius < orbitRingRadius)
                    {
                        if (reactionTime <= 0)
                        {
                            reactionTime = Random.Range(0.75f, 1.25f);
                            MoveInOrbit();
                        }
                        else
                        {
                            reactionTime -= 0.02f;
                        }
                    }
                }
            }

            //make the character rotate around the center of their orbit
            if (rotateForward)
            {
                // Angle per step is speed times deltaTime degrees about world Z through the
                // centre.
                transform.RotateAround(center.position, Vector3.forward, GlobalShipStats.shipVelocityInOrbit * Time.deltaTime);
            }
            else
            {
                // Backward orbits negate the angle and pin the model to a fixed -90 yaw.
                transform.RotateAround(center.position, Vector3.forward, -1 * GlobalShipStats.shipVelocityInOrbit * Time.deltaTime);
                enemy.transform.localEulerAngles = new Vector3(0, -90, 0);
            }

            //desired position on ring of character (used to keep them in their ring)
            desiredPosition = (transform.position - center.position).normalized * orbitRingRadius + center.position;

            //change their position
            transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * GlobalShipStats.shipTurnSpeedInOrbit);

            // A black hole drags the fighter one ring inward each second; from the outer ring it
            // reaches the crash radius after about three seconds.
            if (orbitPlanet.transform.GetChild(1).gameObject.tag == "BlackHole") 
            {
                if(Time.time - timeInOrbit > 1.0f)
                {
                    timeInOrbit = Time.time;
                    MoveInOrbit();
                }
            }
        }
        
        if (!inOrbit)
        {
            // Free flight thrusts constantly along local up, 0.5 above the shared out-of-orbit
            // speed.
            enemyRB.AddRelativeForce(Vector3.up * (GlobalShipStats.shipVelocityOutOfOrbit + 0.5f));

            // Only turns when moving out of orbit
            Vector3 vectorToTarget = player.transform.position - transform.position;
            // Tells which side of the heading the player is on; the body then turns about local X
            // at 82.5 degrees per second toward that side while the model banks toward its base
            // yaw plus or minus 50.
            dirNum = AngleDir(transform.up, vectorToTarget, new Vector3(0, 0, -1));

            //tilt
            if (dirNum > 0)
            {
                transform.Rotate(new Vector3(-75, 0, 0) * Time.deltaTime * 1.1f);
                enemy.transform.localEulerAngles = new Vector3(baseEulerX, Mathf.Lerp(enemy.transform.localEulerAngles.y, baseEulerY - 50, Time.deltaTime), baseEulerZ);
            }

            if (dirNum < 0)
            {
                transform.Rotate(new Vector3(75, 0, 0) * Time.deltaTime * 1.1f);
                enemy.transform.localEulerAngles = new Vector3(baseEulerX, Mathf.Lerp(enemy.transform.localEulerAngles.y, baseEulerY + 50, Time.deltaTime), baseEulerZ);
            }

            // With the player dead ahead or dead behind, the bank eases back to neutral.
            if (dirNum == 0)
            {
                enemy.transform.localEulerAngles = new Vector3(baseEulerX, Mathf.Lerp(enemy.transform.localEulerAngles.y, baseEulerY, Time.deltaTime), baseEulerZ);
            }

        }

        //edge case to stop rotation if player collects black whole
        if (center == null && firstOrbit && inOrbit)
        {
            // Removing the black hole leaves center null. Dropping out of orbit stops the fighter
            // from circling a missing centre; it enters the next planet on the outer ring.
            inOrbit = false;
            orbitRingRadius = outerRingRadius;
        }
        // Fires only in free flight, and only while the player is acquired.
        if(Time.time > nextFire && playerAcquired && !inOrbit)
        {
            nextFire = Time.time + reloadTime;
            Vector3 angle = new Vector3(0f, 0f, 0f);

            // The shot's Z rotation comes from the body's X euler, mirrored as 180 minus it when
            // the Z euler does not round to 0.
            if (Mathf.Round(transform.rotation.eulerAngles.z) == 0)
            {
                angle = new Vector3(0, 0, transform.rotation.eulerAngles.x);
            }
            else
            {
                angle = new Vector3(0, 0, (180 - transform.rotation.eulerAngles.x));
            }
            Instantiate(shot, transform.position, Quaternion.Euler(angle));
        }
    }

    /// <summary>
    /// Planet contact starts an orbit; hazard contact destroys the fighter.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //if the player is near a planet, have the enemy orbit the planet
        if (other.tag == "Planet")
        {
            timeInOrbit = Time.time;
            firstOrbit = true;
            orbitPlanet = other.gameObject;
            // Flattens z to 0 so the orbit stays in the play plane.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            
            Vector3 targetDir = other.transform.position - transform.position;
            var planetEuler = Quaternion.LookRotation(targetDir).eulerAngles;

            // Turns the look-at euler into a 0 to 360 bearing; with y near 270, x 30 gives 60 and
            // x 300 gives 150, while in the other branch x 30 gives 300.
            if (planetEuler.y >= 269 && planetEuler.y < 271)
            {
                if(planetEuler.x >=0 && planetEuler.x < 90)
                {
                    planet360 = 90 - planetEuler.x;
                }
                else
                {
                    planet360 = 450 - planetEuler.x;
                }
            }
            else
            {
                if(planetEuler.x >= 270 && planetEuler.x < 360)
                {
                    planet360 = planetEuler.x - 90;
                }
                else
                {
                    planet360 = planetEuler.x + 270;
                }
            }
            
            var enemyEuler = transform.rotation.eulerAngles;

            // Does the same for the fighter's own heading: y near 90 uses x directly, otherwise x
            // 30 gives 150 and x 300 gives 240.
            if(enemyEuler.y >=89 && enemyEuler.y < 91)
            {
                enemy360 = enemyEuler.x;
            }
            else
            {
                if (enemyEuler.x >= 0 && enemyEuler.x < 90)
                {
                    enemy360 = 180 - enemyEuler.x;
                }
                else
                {
                    enemy360 = 540 - enemyEuler.x;
                }
            }
            
            // Signed shortest difference, from -180 to 180; when the player is not orbiting, a
            // negative delta picks forward circling.
            float delta = Mathf.DeltaAngle(enemy360, planet360);

            transform.LookAt(other.transform.position);

            // Flips the look-at result when the planet lies to the fighter's right.
            if((transform.position.x - other.gameObject.transform.position.x) < 0)
            {
                transform.Rotate(new Vector3(180, 180, 0));
            }

            if (PlayerController.inOrbit)
            {
                // Copies the player's circling direction whenever the player is in orbit.
                rotateForward = PlayerController.rotateForward;
                if (!rotateForward)
                {
                    // Backward circling flips the body 180 degrees about X.
                    transform.Rotate(new Vector3(180, 0, 0));
                }
            }
            else
            {
                if (delta < 0)
                {
                    rotateForward = true;
                }
                else
                {
                    rotateForward = false;
                    transform.Rotate(new Vector3(180, 0, 0));
                }
            }
            inOrbit = true;
            center = other.gameObject.transform;

            if (enemyRB != null)
            {
                // Clears the carried momentum so physics does not add to the scripted orbit
                // motion.
                enemyRB.velocity = new Vector3(0, 0, 0);
            }
        }

        if (other.tag == "Hazard")
        {
            // Cancel the planet crash if it is happening
            other.gameObject.GetComponent<PickupController>().Reset();
            EnemyCrash();
            DailyQuestController.Instance.KillFighters();
            AchievementController.Instance.DestroyObject(gameObject.tag);
        }
    }

    /// <summary>
    /// Moves one ring inward per call. The checks run inner-first, so a value just changed is never
    /// matched again; outer becomes mid and stops there. From the inner ring it drops to the crash
    /// radius and starts PlanetCrash.
    /// </summary>
    public void MoveInOrbit()
    {
        if(orbitRingRadius == innerRingRadius)
        {
            orbitRingRadius = crashRadius;
            StartCoroutine(PlanetCrash());
        }
        if(orbitRingRadius == midRingRadius)
        {
            orbitRingRadius = innerRingRadius;
        }
        if (orbitRingRadius == outerRingRadius)
        {
            orbitRingRadius = midRingRadius;
        }
    }
    /// <summary>
    /// Moves one ring outward per call, checking outer-first for the same reason. From the outer
    /// ring it leaves orbit with an impulse and keeps the outer radius for the next planet.
    /// </summary>
    public void MoveOutOrbit()
    {
        if (orbitRingRadius == outerRingRadius)
        {
            inOrbit = false;
            enemyRB.AddRelativeForce(Vector3.up * 2.4f, ForceMode.Impulse);
        }
        if (orbitRingRadius == midRingRadius)
        {
            orbitRingRadius = outerRingRadius;
        }
        if (orbitRingRadius == innerRingRadius)
        {
            orbitRingRadius = midRingRadius;
        }
    }

    /// <summary>
    /// Gives the fighter 0.25 seconds to slide toward the crash radius before it explodes and the
    /// kill is counted.
    /// </summary>
    IEnumerator PlanetCrash()
    {
        yield return new WaitForSeconds(0.25f);
        EnemyCrash();
        DailyQuestController.Instance.KillFighters();
        AchievementController.Instance.DestroyObject(gameObject.tag);
    }

    void OnDestroy()
    {
        GameController.RestartGame -= EnemyCrash;
    }

    public void EnemyCrash()
    {
        // Unsubscribes before Destroy; OnDestroy repeats this, and removing a handler that is no
        // longer attached to a C# event does nothing.
        GameController.RestartGame -= EnemyCrash;
        Instantiate(enemyExplosion, transform.position, transform.rotation);
        SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
        Destroy(gameObject);
    }

    /// <summary>
    /// Takes the sign of the cross product of heading and target, projected on up: +1 or -1 for the
    /// two sides, and 0 when they are collinear.
    /// </summary>
    private float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0f)
        {
            return 1.0f;
        }
        else if (dir < 0f)
        {
            return -1.0f;
        }
        else
        {
            return 0.0f;
        }
    }
}
