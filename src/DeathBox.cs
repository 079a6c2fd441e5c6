/*
 * Moves a trigger volume that follows the camera from below once play starts, and deals with
 * whatever enters it. The player ends the game, while planets, pickups, asteroids, cows, belts and
 * enemy fighters are reset, destroyed or crashed through their own controllers. StartGame frees
 * the box from its pregame rest, and ResetGame returns it to its starting spot with fresh particle
 * effects.
 */
using UnityEngine;
using System.Collections;

public class DeathBox : MonoBehaviour
{
    /// <summary>
    /// Added to the height on every physics step, so the box creeps upward by this amount each
    /// FixedUpdate even while the camera stays still.
    /// </summary>
    public float moveModifier;
    public float startDelay;
    public bool isPregame = true;
    
    public GameObject mainCamera;
    public GameObject gameController;

    private Vector3 boxStartLoc;
    private ParticleSystem deathboxExhaust;
    private ParticleSystem deathboxSmoke;

    void Start()
    {
        boxStartLoc = transform.position;
        // Requires the exhaust system on the first child and the smoke system on the second;
        // reordering the children swaps or breaks these lookups.
        deathboxExhaust = transform.GetChild(0).GetComponent<ParticleSystem>();
        deathboxSmoke = transform.GetChild(1).GetComponent<ParticleSystem>();
    }

    void FixedUpdate()
    {
        if (!isPregame) {
            float goalY = transform.position.y;
            // The box never lags more than 5 units below the camera. With the camera at y 20 and
            // the box at 12, the gap is 8, so goalY becomes 15, and with a moveModifier of 0.1 the
            // box moves to 15.1. It also snaps to the camera's x and to z 0.
            if (mainCamera.transform.position.y - goalY > 5)
            {
                goalY = mainCamera.transform.position.y - 5;
            }
            float goalX = mainCamera.transform.position.x;
            transform.position = new Vector3(goalX, goalY + moveModifier, 0f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Tags are checked one after another, not as exclusive cases. Each matched object must
        // carry the named controller (on its parent for the planet tags), or the lookup gives null
        // and the following call throws.
        if (other.tag == "Player")
        {
            GameController.killedByDeathbox = true;
            gameController.GetComponent<GameController>().GameOver();
        }

        if (other.tag == "RootPlanet" || other.tag == "Volcanic" || other.tag == "SpaceStation")
        {
            GameObject planet = other.transform.parent.gameObject;
            PlanetController planetController = (PlanetController)planet.GetComponent(typeof(PlanetController));
            planetController.Reset();
        }

        if (other.tag == "BlackHole")
        {
            GameObject planet = other.transform.parent.gameObject;
            PlanetController planetController = (PlanetController)planet.GetComponent(typeof(PlanetController));
            planetController.BlackHoleReset();
        }

        if (other.tag == "Crystal" || other.tag == "Coin")
        {
            PickupController crystalPicker = (PickupController)other.GetComponent(typeof(PickupController));
            crystalPicker.Reset();
        }

        if (other.tag == "Asteroid")
        {
            AsteroidController asteroidController = (AsteroidController)other.GetComponent(typeof(AsteroidController));
            asteroidController.Reset();
        }

        if (other.tag == "BossProjectile")
        {
            PickupController pickup = (PickupController)other.GetComponent(typeof(PickupController));
            pickup.Reset();
        }

        if (other.tag == "Cow")
        {
            CowController cowController = (CowController)other.GetComponent(typeof(CowController));
            cowController.Reset();
        }

        if (other.tag == "AsteroidBelt")
        {
            BeltController beltController = (BeltController)other.GetComponent(typeof(BeltController));
            beltController.DestroyMe();
        }

        if (other.tag == "Enemy")
        {
            // Daily Quest
            DailyQuestController.Instance.KillFighters();

            // Achievements
            AchievementController.Instance.DestroyObject(other.tag);

            // Enemy Fighter
            EnemyBehavior enemyFighter = (EnemyBehavior)other.GetComponent(typeof(EnemyBehavior));
            enemyFighter.EnemyCrash();
        }
    }

    public void StartGame()
    {
        StartCoroutine(DelayBeforeMovement());
        isPregame = false;
    }

    IEnumerator DelayBeforeMovement()
    {
        yield return new WaitForSeconds(startDelay);
    }

    public void ResetGame()
    {
        // Particles are cleared before the jump back to boxStartLoc so none linger at the old
        // position, then both systems restart together with their children.
        deathboxExhaust.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        deathboxSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        isPregame = true;
        transform.position = boxStartLoc;
        deathboxExhaust.Play(true);
        deathboxSmoke.Play(true);
    }
}
