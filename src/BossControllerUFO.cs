/*
 * Runs one boss enemy that spins in place and alternates between two phases. In the vulnerable
 * phase it fires projectiles; in the invulnerable phase it spins fast and deflects player bolts.
 * It also animates its own health bar. Start scales health, material and label from
 * GameController.bossScaledProjectile_1 and calls EvaluateState(0). Each behavior step ends by
 * starting the next one, so the steps run as a single chain. FixedUpdate carries out the spin
 * ramps and bar animation that the coroutines only switch on through flags. A killing bolt or a
 * RestartGame event runs DestroyBoss, which unsubscribes, notifies GameController and removes the
 * object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BossControllerUFO : MonoBehaviour
{
    public GameObject bodyExplosion;
    public GameObject deflectionExplosion;
    public GameObject laserExplosion;
    public GameObject[] projectileList;
    public Slider slider_UFOHealth;
    public float baseUFOHealth = 25f;
    /// <summary>
    /// Drops by one per bolt that is not deflected; it is compared with baseUFOHealth for the bar
    /// length and fill color.
    /// </summary>
    private float currentUFOHealth;
    /// <summary>
    /// Health before the latest hit: the start value of the bar animation and the guard that lets
    /// the death branch run once.
    /// </summary>
    private float preDamageHealth;
    public ParticleSystem invulnPop;
    public ParticleSystem spinLoop;
    public Text versionText;
    public Material[] materlialList;
    private RectTransform healthCanvasRect;
    private Image healthFillImage;

    //boss behavior stuff
    private Vector3 rotateDirection = Vector3.forward;
    private float rotateSpeedSlow = 10f;
    private float rotateSpeedFast = 200f;
    /// <summary>
    /// Degrees per second passed to RotateAround; the spin ramps move it between the slow value of
    /// 10 and the fast value of 200.
    /// </summary>
    private float rotateSpeedCurrent = 10f;
    private bool firingProjectiles = false;
    private float fireDelay = 1f;
    /// <summary>
    /// Added to the projectile count; divided by 5 it gives the boss number shown in versionText.
    /// </summary>
    private int scaledProjectile;
    private int bossOffset;

    //spinning
    private float _startSpinLerp;
    private float _totalSpinTime = 2f;
    private bool spinUp = false;
    private bool spinDown = false;
    /// <summary>
    /// True from the end of spin-up until the end of spin-down; bolts are deflected, and the delay
    /// step chooses spin-down instead of firing.
    /// </summary>
    private bool bossInvuln = false;

    //health decrease lerp bar
    private bool decreaseHealth;
    private float _startDecreaseHealth;
    private float _totalDecreaseHealthTime = 0.15f;

    //for healthbar damage
    private Color currentHealthColor;

    //get ufo object
    private GameObject ufoParent;
    private GameObject ufoObject;

    //disable renderer on boss invuln
    private Renderer shipRend;

    //get gameController
    private GameObject gameController;

    private void Start()
    {
        invulnPop.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        spinLoop.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        gameController = GameObject.Find("GameController");
        scaledProjectile = GameController.bossScaledProjectile_1;
        // Folds the boss number into a cycle of five used for health and material; e.g.
        // scaledProjectile 35 gives 7, the loop turns it into 2, health becomes 25 × 2/2 = 25, and
        // materlialList[1] is used.
        bossOffset = scaledProjectile / 5;

        while(bossOffset > 5)
        {
            bossOffset -= 5;
        }

        ufoParent = gameObject;
        ufoObject = transform.GetChild(0).gameObject;
        shipRend = ufoObject.GetComponent<Renderer>();
        //boss base health scales per cycle of 5
        //apply boss health scale
        baseUFOHealth *= bossOffset / 2f;
        // A restart destroys the boss through the same path as a kill; DestroyBoss removes this
        // subscription again.
        GameController.RestartGame += DestroyBoss;
        currentUFOHealth = baseUFOHealth;
        // The bar maps full health to 0.5, so each hit moves it from 0.5 toward 0.
        slider_UFOHealth.value = (currentUFOHealth / baseUFOHealth) * 0.5f;

        healthCanvasRect = slider_UFOHealth.gameObject.transform.parent.GetComponent<RectTransform>();

        // Fill image: the first child of the slider's second child; its color is tinted by
        // remaining health.
        healthFillImage = slider_UFOHealth.gameObject.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>();

        versionText.text = "No." + (scaledProjectile/5).ToString();
        // Every fifth boss number gets white label text and the others black, both at alpha 0.627;
        // e.g. No.10 is white and No.7 is black.
        if ((scaledProjectile/5) % 5 == 0)
        {
            versionText.color = new Vector4(1, 1, 1, 0.627f);
        }
        else
        {
            versionText.color = new Vector4(0, 0, 0, 0.627f);
        }

        if (bossOffset >= 1 && bossOffset <= 5)
        {
            ufoObject.gameObject.transform.GetComponent<Renderer>().material = materlialList[bossOffset-1];
        }

        EvaluateState(0);
    }
    /// <summary>
    /// Runs the timed effects that flags switch on: the bar animation, the two spin ramps and the
    /// spin itself.
    /// </summary>
    private void FixedUpdate()
    {
        //first decrease health
        if (decreaseHealth)
        {
            // Fraction of the 0.15 s bar animation elapsed; e.g. 0.075 s after a hit gives 0.5,
            // moving the bar and the fill color halfway from the red flash back toward the health
            // color.
            float aDecrease = (Time.time - _startDecreaseHealth) / _totalDecreaseHealthTime;
            if (aDecrease <= 1f)
            {
                //lerp bar and color
                float preDamageFloat = (preDamageHealth / baseUFOHealth) * 0.5f;
                float postDamageFloat = (currentUFOHealth / baseUFOHealth) * 0.5f;
                slider_UFOHealth.value = Mathf.Lerp(preDamageFloat, postDamageFloat, aDecrease);

                healthFillImage.color = Color.Lerp(new Vector4(1, 0, 0, 1), currentHealthColor, aDecrease);
            }
            else
            {
                // Once the fraction passes 1 the animation stops; a new hit restarts it from its
                // own preDamageHealth.
                decreaseHealth = false;
            }
        }

        if (spinUp)
        {
            // Over _totalSpinTime (2 s) the speed rises from 10 to 200; Mathf.Lerp clamps the
            // fraction, so a late frame holds 200.
            float aUp = (Time.time - _startSpinLerp) / _totalSpinTime;
            rotateSpeedCurrent = Mathf.Lerp(rotateSpeedSlow, rotateSpeedFast, aUp);
            // When the ramp ends the boss becomes invulnerable: particles start, the ForceField3Y3
            // effect turns on, the ship mesh is hidden, and a new delay step begins.
            if (aUp >= 1f)
            {
                spinUp = false;
                bossInvuln = true;
                invulnPop.Play(true);
                spinLoop.Play(true);
                ufoParent.GetComponent<ForceField3Y3>().SetEffectOn();
                shipRend.enabled = false;
                EvaluateState(0);
            }
        }

        if (spinDown)
        {
            // Mirror of spin-up: after 2 s the boss is vulnerable again, the spin particles are
            // cleared, the mesh shows, and a delay step follows.
            float aDown = (Time.time - _startSpinLerp) / _totalSpinTime;
            rotateSpeedCurrent = Mathf.Lerp(rotateSpeedFast, rotateSpeedSlow, aDown);
            if (aDown >= 1f)
            {
                spinDown = false;
                bossInvuln = false;
                invulnPop.Play(true);
                spinLoop.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                ufoParent.GetComponent<ForceField3Y3>().SetEffectOff();
                shipRend.enabled = true;
                EvaluateState(0);
            }
        }

        // Rotates about its own position around the world forward axis, so the boss spins in place
        // at the current speed.
        ufoParent.transform.RotateAround(transform.position, rotateDirection, rotateSpeedCurrent * Time.deltaTime);

        //rotate health canvas towards identity
        healthCanvasRect.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Only PlayerBolt-tagged objects matter; the bolt is destroyed on contact whether it damages
    /// the boss or is deflected.
    /// </summary>
    private void OnTriggerEnter(Collider colObj)
    {
        if (colObj.gameObject.tag == "PlayerBolt")
        {
            Vector3 hitPos = colObj.gameObject.transform.position;
            Destroy(colObj.gameObject);

            if (bossInvuln == false)
            {
                //decrease health
                preDamageHealth = currentUFOHealth;
                currentUFOHealth -= 1;

                //color
                healthFillImage.color = Color.Lerp(new Vector4(1, 0, 0, 1), new Vector4(1, 1, 0, 1), (currentUFOHealth / baseUFOHealth));
                // The color just set runs from red at zero health to yellow at full; e.g. 10 of 25
                // left is 40 % of the way to yellow. It is kept as the color the red flash in
                // FixedUpdate fades back to.
                currentHealthColor = healthFillImage.color;

                //decrease health lerp stuff
                _startDecreaseHealth = Time.time;
                decreaseHealth = true;

                //boss hit
                Instantiate(laserExplosion, hitPos, Quaternion.Euler(new Vector3(-90f, 0, 0)));

                //apply damage sfx
                SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();

                //check for death: only the hit that takes the health to zero or below
                if (preDamageHealth > 0f && currentUFOHealth <= 0f)
                {
                    // Destroy only takes effect at frame end, so further bolts in the same frame
                    // find preDamageHealth at or below zero and skip this branch.
                    AchievementController.Instance.DestroyObject("EnemyBoss");
                    DailyQuestController.Instance.DestroyUFO();
                    DestroyBoss();
                }
            }
            else
            {
                //boss deflected
                Instantiate(deflectionExplosion, hitPos, Quaternion.Euler(new Vector3(-90f, 0, 0)));

                //play deflect sfx
                SFXController.sfxManager.GetComponent<SFXController>().PlayBossDeflect();
            }
        }

    }

    /// <summary>
    /// Maps a state number to a BossBehavior step: 0 delay, 1 spin up, 2 spin down, 3 fire; any
    /// other number starts nothing and ends the chain.
    /// </summary>
    private void EvaluateState(int ufoState)
    {
        if (ufoState == 0)
        {
            StartCoroutine(BossBehavior("delay"));
        }
        if (ufoState == 1)
        {
            StartCoroutine(BossBehavior("spinUp"));
        }
        if (ufoState == 2)
        {
            StartCoroutine(BossBehavior("spinDown"));
        }
        if (ufoState == 3)
        {
            StartCoroutine(BossBehavior("fireProjectiles"));
        }
    }

    IEnumerator BossBehavior(string state)
    {

        //delay
        if (state == "delay")
        {
            // After the wait, the three checks below exclude each other, so exactly one next step
            // is started.
            yield return new WaitForSeconds(3f);
            //reevaluate state

            //the boss is always in one mode; if it's shooting projectiles, it returns to spinning up again
            //if it's spinning, it should fire projectiles
            //if the player is in orbit, keep waiting
            if (PlayerController.inOrbit)
            {
                EvaluateState(0);
            }
            //player not in orbit, boss is not spinning, fire projectiles
            if(!PlayerController.inOrbit && !bossInvuln)
            {
                EvaluateState(3);
            }
            //player not in orbit, and boss is spinning, spin down
            if (!PlayerController.inOrbit && bossInvuln == true)
            {
                EvaluateState(2);
            }

        }

        //spin up
        if (state == "spinUp")
        {
            // Spin-up and spin-down only record the start time and set a flag; FixedUpdate runs
            // the ramp and calls EvaluateState(0) when it ends.
            _startSpinLerp = Time.time;
            spinUp = true;

            SFXController.sfxManager.GetComponent<SFXController>().PlayBossSpinUp();
        }

        //spin down
        if (state == "spinDown")
        {
            _startSpinLerp = Time.time;
            spinDown = true;

            SFXController.sfxManager.GetComponent<SFXController>().PlayBossSpinDown();
        }

        //fire projectiles
        if (state == "fireProjectiles")
        {
            //determine random number of projectiles to fire
            //1-3 for first version; scaled for each boss version after
            int randProjNum = Random.Range(1 + scaledProjectile, 4 + scaledProjectile);
            // The integer Random.Range excludes its upper bound, so the count is 1 to 3 more than
            // scaledProjectile; e.g. 35 gives 36 to 38 shots.
            for (int i = 0; i < randProjNum; i++)
            {
                //wait for delay in between each projectile to fire
                yield return new WaitForSeconds(fireDelay);

                //fire a projectile from projectileList with a random rotation
                Vector3 projSpawnPos;
                // Each shot waits fireDelay (1 s) first, then spawns within 0.6 units left or
                // right of the boss at z 0, with a random prefab and rotation.
                float spawnOffset = Random.Range(-0.6f, 0.6f);

                projSpawnPos = new Vector3(transform.position.x + spawnOffset, transform.position.y, 0);
                Instantiate(projectileList[Random.Range(0, projectileList.Length)], projSpawnPos, Random.rotation);
            }

            // After the last shot the boss spins up into its invulnerable phase.
            EvaluateState(1);
        }

    }

    /// <summary>
    /// Shared by a kill and by RestartGame, so BossKilled is called in both cases. The subscription
    /// is removed first so the static event stops calling into a destroyed object.
    /// </summary>
    private void DestroyBoss()
    {
        //remove subscription
        GameController.RestartGame -= DestroyBoss;

        //animation
        Instantiate(bodyExplosion, transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));

        //notify game controller
        GameController gCont = (GameController)gameController.gameObject.GetComponent(typeof(GameController));
        gCont.BossKilled();

        //destroy
        Destroy(gameObject);
    }
}
