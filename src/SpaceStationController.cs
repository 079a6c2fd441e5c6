/*
 * Drives a destructible space station. Start picks a spin direction, FixedUpdate turns the outer
 * ring at a rate tied to the ship's speed, and OnTriggerEnter reacts to bolts, the player and
 * enemies. Any hit that destroys the station starts StationCrash, a timed chain of explosions that
 * ends by removing the station's root object. The stationCrashing flag is set as the chain begins
 * and keeps later triggers from restarting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceStationController : MonoBehaviour {
	public GameObject stationMaster;
	public GameObject stationCore;
	public GameObject stationOuterRing;
	public GameObject hazardExplosion;
	public GameObject planetExplosion;

	public Transform explosionPanel_01;
	public Transform explosionPanel_02;
	public Transform explosionRing_01;
	public Transform explosionRing_02;
	public Transform explosionRing_03;
	public Transform explosionRing_04;

	GameObject gameController;

	bool spinForward = false;
	bool stationCrashing = false;

	void Start () {
		// Looked up by name once; the player branch below needs it to end the game.
		gameController = GameObject.Find ("GameController");

		//85% chance for spin direction
		float spinRand = Random.value;
		// Random.value lies between 0 and 1, so values above 0.15 choose forward spin 85% of the
		// time.
		if (spinRand > 0.15f) {
			spinForward = true;
			GameObject explosionWindow = stationOuterRing.transform.GetChild (0).gameObject;
			BoxCollider explosionColl = explosionWindow.GetComponent<BoxCollider> ();
			// For forward spin, the ring's first child and its box collider are mirrored along
			// local z by negating the scale and the collider size.
			explosionWindow.transform.localScale = new Vector3(stationOuterRing.transform.GetChild (0).localScale.x, stationOuterRing.transform.GetChild (0).localScale.y, stationOuterRing.transform.GetChild (0).localScale.z*-1f);
			explosionColl.size = new Vector3 (explosionColl.size.x, explosionColl.size.y, explosionColl.size.z * -1f);
		}
	}

	void FixedUpdate() {
		if (spinForward) {
			// Degrees per physics step grow with speed: shipVelLevel 2 and shipVelocityInOrbit 10
			// give (5 + 10) * 0.024 = 0.36.
			stationOuterRing.transform.Rotate (new Vector3 (0.0f, 0.0f, 1.0f) * ((GlobalShipStats.shipVelLevel - 1) * 5f + GlobalShipStats.shipVelocityInOrbit) * 0.024f);
		} else {
			stationOuterRing.transform.Rotate (new Vector3 (0.0f, 0.0f, -1.0f) * ((GlobalShipStats.shipVelLevel - 1) * 5f + GlobalShipStats.shipVelocityInOrbit) * 0.024f);
		}
	}

	void OnTriggerEnter (Collider other) {
		// A station already exploding takes no more hits.
		if (stationCrashing) {
			return;
		}
		//Bolts collide with Station
		if (other.tag == "PlayerBolt" || other.tag == "EnemyBolt") {
			Instantiate (hazardExplosion, other.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
			AchievementController.Instance.DestroyObject ("SpaceStation");

			StartCoroutine (StationCrash ());
		}
		//Ship collides with Station
		if (other.tag == "Player") {
			//Check player shield level. 0 = GameOver. > 0 = Shield breaks
			if (PlayerController.shieldLevel <= 0) {
				GameController gameControllerScript = (GameController)gameController.GetComponent (typeof(GameController));
				gameControllerScript.GameOver ();
			}
			if (PlayerController.shieldLevel > 0) {
				PlayerController playerControllerScript = (PlayerController)other.gameObject.GetComponent (typeof(PlayerController));
				playerControllerScript.BreakShield ();
			}
			AchievementController.Instance.DestroyObject ("SpaceStation");

			StartCoroutine (StationCrash ());
		}
		//Enemy collides with Station
		if(other.tag == "Enemy") {
			// Quest and achievement counts are credited on every enemy contact, but the station
			// crashes only when that enemy's playerAcquired is set.
			DailyQuestController.Instance.KillFighters ();
			AchievementController.Instance.DestroyObject (other.tag);

			EnemyBehavior enemyBehaviorScript = (EnemyBehavior)other.gameObject.GetComponent (typeof(EnemyBehavior));
			if (enemyBehaviorScript.playerAcquired) {
				enemyBehaviorScript.EnemyCrash ();
				StartCoroutine (StationCrash ());
			}
		}
	}

	IEnumerator StationCrash () {
		// Set before the first yield, so triggers that arrive during the 1.25 s chain are ignored.
		stationCrashing = true;
		Instantiate (hazardExplosion, explosionPanel_01.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
		SFXController.sfxManager.GetComponent<SFXController> ().PlayExplosionAtLoc (explosionPanel_01.transform.position, 1.0f);
		Instantiate (hazardExplosion, explosionPanel_02.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
		SFXController.sfxManager.GetComponent<SFXController> ().PlayExplosionAtLoc (explosionPanel_02.transform.position, 1.0f);
		// WaitForSeconds follows scaled time, so the chain pauses while Time.timeScale is zero.
		yield return new WaitForSeconds (0.25f);
		Instantiate (hazardExplosion, explosionRing_01.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
		SFXController.sfxManager.GetComponent<SFXController> ().PlayExplosionAtLoc (explosionRing_01.transform.position, 1.0f);
		yield return new WaitForSeconds (0.25f);
		Instantiate (hazardExplosion, explosionRing_02.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
		SFXController.sfxManager.GetComponent<SFXController> ().PlayExplosionAtLoc (explosionRing_02.transform.position, 1.0f);
		yield return new WaitForSeconds (0.25f);
		Instantiate (hazardExplosion, explosionRing_03.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
		SFXController.sfxManager.GetComponent<SFXController> ().PlayExplosionAtLoc (explosionRing_03.transform.position, 1.0f);
		yield return new WaitForSeconds (0.25f);
		Instantiate (hazardExplosion, explosionRing_04.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
		SFXController.sfxManager.GetComponent<SFXController> ().PlayExplosionAtLoc (explosionRing_04.transform.position, 1.0f);
		yield return new WaitForSeconds (0.25f);
		// The core takes the planetExplosion prefab as the last blast, after the five hazard
		// blasts.
		Instantiate (planetExplosion, stationCore.transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0)));
		SFXController.sfxManager.GetComponent<SFXController> ().PlayExplosionAtLoc (stationCore.transform.position, 1.0f);

		// The station is removed through this object's grandparent, so this controller must sit
		// two levels below the station root.
		GameObject rootStation = this.gameObject.transform.parent.parent.gameObject;
		Destroy (rootStation);
	}
}
