/*
 * Moves and retires collectible and hazard objects, choosing each behaviour from the object's tag.
 * "Coin" objects fly to the on-screen coin counter and pay out along the way. "Hazard" objects
 * self-destruct after 8 seconds, and "BossProjectile" objects take hits and may drop a reward.
 * MoveTo and GoToCoinUI start a timed smooth-step lerp, and FixedUpdate advances it. Reset
 * unsubscribes from GameController.RestartGame, spawns an explosion for hazards, and destroys the
 * object. A game restart calls Reset as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PickupController : MonoBehaviour {
	
	public GameObject hazardExplosion;
	public GameObject rewardCoin;
	public GameObject rewardFuel;
	private Vector3 baseRotation;

	private bool _isLerping;
	private Vector3 _startPosition;
	private Vector3 _endPosition;
	private float _timeStartedLerping;
	private GameObject tweenToObject;
	private Vector3 coinPos;
	private bool coinsGiven;
	public float timeTakenDuringLerp = 2;

	private float rotateSpeed = 20f;
	private int projectileHP = 1;

	void Start(){
		GameController.RestartGame += new GameController.GameRestart(Reset);
		// The integer overload of Random.Range excludes its upper bound, so each axis is either -1
		// or 0.
		baseRotation = new Vector3 (Random.Range (-1, 1), Random.Range (-1, 1), Random.Range (-1, 1));
		if(this.transform.tag == "BossProjectile"){
			// Integer division: for example, a scale of 30 gives 30 / 5 / 2 = 3 hits. Any scale
			// below 10 gives 0, so the first hit destroys the projectile.
			projectileHP = projectileHP * GameController.bossScaledProjectile_0 / 5 / 2;
		}
		if (this.transform.tag == "Hazard") {
			StartCoroutine (CountdownToReset ());
		}
		if (this.transform.tag == "Coin") {
			tweenToObject = GameObject.Find ("CoinDisplay");
			coinPos = tweenToObject.GetComponent<RectTransform> ().transform.position;
		}

	}

	void FixedUpdate (){
		if (this.transform.tag == "Coin" && Camera.main != null) {
			// Recomputed every step so the coin follows the HUD counter even if the camera moves.
			// The point is offset 25 pixels right and down from the counter, and the z term places
			// it at the counter's depth from the camera.
			_endPosition = Camera.main.ScreenToWorldPoint (new Vector3 (coinPos.x+25, coinPos.y-25, coinPos.z - Camera.main.transform.position.z));
		}
		if (this.transform.tag == "Shield") {	
			transform.Rotate(new Vector3(0,0,1) * rotateSpeed*2 * Time.deltaTime);	
		}
		if (this.transform.tag != "Coin" && this.transform.tag != "Shield") {
			this.transform.Rotate (baseRotation * rotateSpeed * Time.deltaTime);	
		}
		if (_isLerping)
		{
			var timeSinceStarted = Time.time - _timeStartedLerping;
			var percentageComplete = timeSinceStarted / timeTakenDuringLerp;

			if (this.transform.tag == "Coin") {
				// Adds a sideways and toward-camera bulge that shrinks to zero at 85% progress. At
				// 35% progress, for example, the offset is x + 2.5 and z = −5, which curves the
				// flight path.
				_endPosition.x = _endPosition.x+5*Mathf.Clamp(0.85f - percentageComplete,0,1);
				_endPosition.z = -10*Mathf.Clamp(0.85f - percentageComplete,0,1);
				transform.position = Vector3.Lerp(_startPosition, _endPosition, Mathf.SmoothStep (0, 1, percentageComplete));
				transform.Rotate(0,0,Time.deltaTime*-1000f);
				// Fading starts 20% ahead of the movement, so the coin is fully transparent by 80%
				// progress.
				gameObject.GetComponent<Renderer> ().material.color = Color.Lerp (new Vector4 (1f, 1f, 1f, 1f), new Vector4 (1f, 1f, 1f, 0f), percentageComplete + 0.2f);
			} else {
				transform.position = Vector3.Lerp(_startPosition, _endPosition, Mathf.SmoothStep (0, 1, percentageComplete));
			}
			// The coinsGiven flag makes sure each coin pays out exactly once, at 75% of the
			// flight, before it is destroyed at 100%.
			if (percentageComplete >= 0.75f && !coinsGiven && this.transform.tag == "Coin") {
				coinsGiven = true;
				MetaPlayerVaribles.metaCoins += 1;
				GameController.coinGameTotal++;
			}
			if (percentageComplete >= 1.0f) {
				_isLerping = false;
				if (this.transform.tag == "Coin") {
					Reset ();
				}
			}

		}

	}
	/// <summary>
	/// Starts a lerp from startPos to endPos over timeTakenDuringLerp seconds. Volcanic hazards use
	/// it to fly out from their vent.
	/// </summary>
	public void MoveTo(Vector3 startPos, Vector3 endPos)
	{
		_timeStartedLerping = Time.time;
		_isLerping = true;
		_startPosition = startPos;
		_endPosition = endPos;
	}
		

	IEnumerator CountdownToReset()
	{
		yield return new WaitForSeconds (8);
		Reset ();
	}

	// Call when picked up coin
	public void GoToCoinUI(){
		Vector3 hudLocation = Camera.main.ScreenToWorldPoint (new Vector3 (coinPos.x+25, coinPos.y-25, coinPos.z - Camera.main.transform.position.z));
		_timeStartedLerping = Time.time;
		_isLerping = true;
		_startPosition = this.gameObject.transform.position;
		_endPosition = hudLocation;
	}

	public void Reset() {
		GameController.RestartGame -= new GameController.GameRestart (Reset);
		if (this.transform.tag == "Hazard" || this.transform.tag == "BossProjectile") {
			Instantiate (hazardExplosion, this.gameObject.transform.position, Quaternion.Euler(new Vector3(-90,0,0)));
		}
		Destroy (this.gameObject);
	}

	public void BossProjectileHit(){
		projectileHP -= 1;
		if (projectileHP <= 0) {			
			DailyQuestController.Instance.DestroyCow();

			SpawnReward();
			Reset ();
		}
	}

	/// <summary>
	/// Random.value from 0 to 0.2 spawns nothing, from 0.2 to 0.6 spawns fuel, and above 0.6 spawns
	/// a coin.
	/// </summary>
	private void SpawnReward(){
		float tempRng = Random.value;
		//80% chance to spawn reward
		if (tempRng > 0.2){
			//40% chance to spawn coin, 40% fuel
			if(tempRng > 0.6){
				Instantiate (rewardCoin, this.gameObject.transform.position, Quaternion.Euler(new Vector3(90,90,0)));
			}else{
				Instantiate (rewardFuel, this.gameObject.transform.position, Quaternion.identity);
			}
		}
			
	}

}
