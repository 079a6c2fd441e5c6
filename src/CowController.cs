using UnityEngine;

/// <summary>
/// Cow that drifts toward the player and spins. When killed it may drop a coin or fuel.
/// </summary>
public class CowController : MonoBehaviour
{
    //cow explosion
    public GameObject cowExplosion;
    //cow rewards
    public GameObject rewardCoin;
    public GameObject rewardFuel;
    //target the player
    private GameObject rocketMaster;

    //speed
    private int[] choices = new int[] { -1, 1 };
    private float rotateSpeed = 30f;
    //cow velocity
    private float cowVelocity = 0.25f;
    //direction to shoot towards (muzzle)
    private Vector3 baseRotation;

    //get child cow to change direction
    private GameObject childCow;

    //get rigidbody
    private Rigidbody cowRB;

    //cow hp
    private int cowHP = 1;
    
    // Start is called before the first frame update
    void Start()
    {
        GameController.RestartGame += SilentRemoval;

        childCow = gameObject.transform.GetChild(0).gameObject;
        cowRB = GetComponent<Rigidbody>();

        //cowHP scales per 5 bosses
        cowHP *= (GameController.bossScaledProjectile_1 / 5) / 2;

        //random rotation
        var size = choices.Length;

        int rand_1 = Random.Range(0, size);
        int rand_2 = Random.Range(0, size);
        int rand_3 = Random.Range(0, size);

        baseRotation = new Vector3(choices[rand_1], choices[rand_2], choices[rand_3]);

        //set velocity
        rocketMaster = GameController.playerRocketMaster;
        Vector3 playerVector = rocketMaster.transform.position - gameObject.transform.position;
        // The velocity aims at the player's x with ±3 of jitter. The vertical component is fixed
        // at 0.2 and z at 0, so the cow does not home in on the player.
        playerVector = new Vector3(playerVector.x + UnityEngine.Random.Range(-3f, 3f), 0.2f, 0);
        cowRB.velocity = playerVector * cowVelocity;
        

        //playSound
        SFXController.sfxManager.GetComponent<SFXController>().PlayCowMoo();
        
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        // Only the child mesh spins, so the rigidbody's travel direction is unaffected.
        childCow.transform.Rotate(baseRotation * rotateSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Explodes and destroys itself. The subscription must be removed first, or a later restart
    /// would call into a destroyed cow.
    /// </summary>
    public void Reset()
    {
        //remove subscription
        GameController.RestartGame -= SilentRemoval;

        Instantiate(cowExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
        Destroy(gameObject);
    }

    public void CowHit()
    {
        cowHP -= 1;
        if(cowHP <= 0)
        {
            DailyQuestController.Instance.DestroyCow();
            SpawnReward();
            Reset();
        }
    }

    /// <summary>
    /// Restart path: removes the cow without an explosion or reward.
    /// </summary>
    public void SilentRemoval()
    {
        //remove subscription
        GameController.RestartGame -= SilentRemoval;

        Destroy(gameObject);
    }

    private void SpawnReward()
    {
        // Random.value lies in 0..1: 20% gives nothing, 40% gives fuel (0.2–0.6) and 40% gives a
        // coin (above 0.6).
        float ranChance = Random.value;
        if (ranChance > 0.2)
        {
            if (ranChance > 0.6)
            {
                //coin
                Instantiate(rewardCoin, gameObject.transform.position, Quaternion.Euler(90f, 90f, 0f));
            }
            else
            {
                //fuel
                Instantiate(rewardFuel, gameObject.transform.position, Quaternion.identity);
            }
        }
    }
}
