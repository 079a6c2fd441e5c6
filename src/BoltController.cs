/*
 * Moves a laser bolt fired by the player or an enemy and resolves what it hits. Start works out
 * whether the shooter was orbiting and in which direction; FixedUpdate then either carries the
 * bolt around the planet it is inside or flies it straight, and a 1.25-second coroutine removes it
 * if nothing is hit. OnTriggerEnter matches the target's tag, notifies the target's own script
 * plus the achievement and daily-quest controllers, spawns effects and sounds, and destroys the
 * bolt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoltController : MonoBehaviour {


    public GameObject bossDeflection;
	public GameObject hazardExplosion;
	public GameObject laserExplosion;
	public GameObject rewardCoin;
	public GameObject rewardFuel;
	public GameObject rewardShield;
	/// <summary>
	/// Copied once in Start, so the bolt keeps its shooter's orbit state from the moment it
	/// spawned.
	/// </summary>
	bool ownerInOrbit;

	/// <summary>
	/// Degrees per second around the planet centre while orbiting; speed is the straight-line
	/// velocity otherwise.
	/// </summary>
	public float boltVelInOrbit = 200f;
	public float speed = 300f;

    Transform center;
    Rigidbody boltRB;
    bool playerBolt;
    GameObject owner;
    bool rotateForward;
    bool objHit;

    // Use this for initialization
    void Start () {
        // Bolts whose name begins with "Player" take orbit state from PlayerController's static
        // fields; any other bolt looks for its shooter instead.
        if(gameObject.name.Substring(0, 6) == "Player")
        {
            if (PlayerController.inOrbit)
            {
                ownerInOrbit = true;
                rotateForward = PlayerController.rotateForward;
            }
        }
        else
        {
            // The shooter is found by overlap: any collider within 0.2 units whose object name
            // starts with "Enemy"; if several match, the last one in the array is used.
            Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position, 0.2f);
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (hitColliders[i].gameObject.name.Substring(0, 5) == "Enemy")
                {
                    owner = hitColliders[i].gameObject;
                }
               
            }
            EnemyBehavior script = owner.GetComponent<EnemyBehavior>();
            ownerInOrbit = script.inOrbit;
            rotateForward = script.rotateForward;
        }
        boltRB = GetComponent<Rigidbody>();
        StartCoroutine(CountdownToDestruction());

    }
	
	void FixedUpdate () {
        // Orbit movement needs both the shooter's orbit state and a planet recorded by
        // OnTriggerStay; until then the bolt flies straight even if its shooter was orbiting.
        if (ownerInOrbit && center != null)
        {
            // Velocity is zeroed so the rigidbody does not move the bolt while the transform is
            // rotated; rotating forward turns by positive degrees about z, otherwise by negative.
            boltRB.velocity = transform.up * 0;
            if (rotateForward)
            {
                transform.RotateAround(center.position, Vector3.forward, boltVelInOrbit * Time.deltaTime);
            }
            else
            {
                transform.RotateAround(center.position, Vector3.forward, -1 * boltVelInOrbit * Time.deltaTime);
            }
        }
        else{
            // Set on each physics step, so the bolt keeps the same speed along its current up
            // direction.
            boltRB.velocity = transform.up * speed;
        }
	}

	void OnTriggerStay(Collider colObj){
		// Keeps the most recent Planet-tagged trigger the bolt is inside as its orbit centre.
		if (colObj.gameObject.tag == "Planet") {
			center = colObj.gameObject.transform;
		}
	}

	void OnTriggerEnter(Collider colObj){
        // objHit latches after the first handled hit; Destroy only takes effect at the end of the
        // frame, so without it a second trigger in the same step could be handled again.
        if (objHit == false)
        {
            // Anything tagged Player is skipped entirely, whichever side fired the bolt.
            if (colObj.gameObject.tag != "Player")
            {
                //if it hits a planet
                if (colObj.gameObject.tag == "RootPlanet")
                {
                    objHit = true;
                    Instantiate(laserExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
                    Destroy(gameObject);
                }
                if (colObj.gameObject.tag == "Hazard")
                {
                    objHit = true;
                    SpawnReward();
                    PickupController script = (PickupController)colObj.gameObject.GetComponent(typeof(PickupController));
                    script.Reset();
                    // Passing the tag lets DestroyObject count the hazard toward the rock
                    // achievements.
                    AchievementController.Instance.DestroyObject(colObj.gameObject.tag);
                    Instantiate(laserExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
                    Destroy(gameObject);
                }
                if (colObj.gameObject.tag == "BossProjectile")
                {
                    objHit = true;
                    PickupController script = (PickupController)colObj.gameObject.GetComponent(typeof(PickupController));
                    script.BossProjectileHit();
                    Instantiate(laserExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
                    Destroy(gameObject);
                }
                if (colObj.gameObject.tag == "Asteroid")
                {
                    objHit = true;
                    SpawnReward();
                    DailyQuestController.Instance.DestroyAsteroid();
                    AsteroidController script = (AsteroidController)colObj.gameObject.GetComponent(typeof(AsteroidController));
                    script.Reset();
                    AchievementController.Instance.DestroyObject(colObj.gameObject.tag);
                    Instantiate(laserExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
                    Destroy(gameObject);
                }
                if (colObj.gameObject.tag == "Cow")
                {
                    objHit = true;
                    SFXController.sfxManager.GetComponent<SFXController>().PlayCowSquish();
                    CowController script = (CowController)colObj.gameObject.GetComponent(typeof(CowController));
                    script.CowHit();
                    Instantiate(laserExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
                    Destroy(gameObject);
                }
                // Enemy bolts pass through enemy fighters; only other bolts destroy them, spawn
                // loot and advance the fighter quest and achievement.
                if (colObj.gameObject.tag == "Enemy" && gameObject.tag != "EnemyBolt")
                {
                    objHit = true;
                    SpawnReward();
                    DailyQuestController.Instance.KillFighters();
                    AchievementController.Instance.DestroyObject(colObj.gameObject.tag);
                    EnemyBehavior script = (EnemyBehavior)colObj.gameObject.GetComponent(typeof(EnemyBehavior));
                    script.EnemyCrash();
                    Instantiate(laserExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
                    Destroy(gameObject);
                }
                if (colObj.gameObject.tag == "BossArm")
                {
                    objHit = true;
                    Vector3 posHitObj = gameObject.transform.position;
                    // Only the child named ProjectileHit is vulnerable: its parent is the arm and
                    // the BossController sits three levels above that; any other arm collider
                    // spawns a deflection effect instead.
                    if (colObj.gameObject.name == "ProjectileHit")
                    {
                        GameObject bossArm = colObj.gameObject.transform.parent.gameObject;
                        GameObject bossObj = bossArm.transform.parent.parent.parent.gameObject;
                        BossController script = (BossController)bossObj.gameObject.GetComponent(typeof(BossController));
                        script.ArmHitByProjectile(bossArm, posHitObj);
                        Instantiate(laserExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                        SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
                        Destroy(gameObject);
                    }
                    else
                    {
                        Instantiate(bossDeflection, posHitObj, Quaternion.Euler(new Vector3(-90, 0, 0)));
                        SFXController.sfxManager.GetComponent<SFXController>().PlayBossDeflect();
                        Destroy(gameObject);
                    }
                }
                if (colObj.gameObject.tag == "DeflectShot")
                {
                    objHit = true;
                    Vector3 posHitObj = gameObject.transform.position;
                    // The boss is the shot collider's grandparent; this path spawns no explosion
                    // or sound here.
                    GameObject bossObj = colObj.gameObject.transform.parent.gameObject.transform.parent.gameObject;
                    BossController script = (BossController)bossObj.GetComponent(typeof(BossController));
                    script.bossBodyHitByProjectile(posHitObj);
                    Destroy(gameObject);
                }
            }
        }
	}

		void SpawnReward(){
			// Random.value spans 0 to 1: up to 0.2 spawns nothing, above 0.2 up to 0.6 spawns fuel
			// and above 0.6 a coin, roughly 20, 40 and 40 percent.
			float spawnLoot = UnityEngine.Random.value;
			if (spawnLoot > 0.2) {
				if (spawnLoot > 0.6) {
					Instantiate (rewardCoin, gameObject.transform.position, Quaternion.Euler (new Vector3 (90, 90, 0)));
				} else {
					Instantiate (rewardFuel, gameObject.transform.position, Quaternion.identity);
				}
			}
		}

    IEnumerator CountdownToDestruction()
    {
        // Lifetime cap: a bolt that hits nothing is destroyed 1.25 seconds after Start.
        yield return new WaitForSeconds(1.25f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Destroys the bolt at once, with no effect or sound.
    /// </summary>
    public void Reset(){
        Destroy(gameObject);
    }
}
