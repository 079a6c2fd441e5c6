/*
 * Spins an asteroid on a random axis mix and removes it either with an explosion (Reset, when
 * shot) or silently (SilentRemoval, on restart or from its belt).
 */
using UnityEngine;

public class AsteroidController : MonoBehaviour {

	public GameObject hazardExplosion;
    private Vector3 baseRotation;
    private float rotateSpeed = 20f;

	// Use this for initialization
	void Start () {
        GameController.RestartGame += new GameController.GameRestart(SilentRemoval);
        // Random.Range with int bounds excludes the upper value, so each axis gets -1, 0 or 1.
        baseRotation = new Vector3(UnityEngine.Random.Range(-1, 2), UnityEngine.Random.Range(-1, 2), UnityEngine.Random.Range(-1, 2));
    }

    void FixedUpdate()
    {
        transform.Rotate(baseRotation * rotateSpeed * Time.deltaTime);
    }

    public void Reset(){
        // Unsubscribes before destroying so a later restart does not call into a removed asteroid.
        GameController.RestartGame -= new GameController.GameRestart(SilentRemoval);
        Instantiate(hazardExplosion, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
        Destroy(gameObject);
	}
    public void SilentRemoval(){
        GameController.RestartGame -= new GameController.GameRestart(SilentRemoval);
        Destroy(gameObject);
    } 

}
