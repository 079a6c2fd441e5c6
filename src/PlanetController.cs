/*
 * Runs one planet slot. On Start it swaps its placeholder child for a prefab loaded from
 * Resources, which is either a normal planet or a hazard planet chosen through GameController. It
 * dims the three orbit rings and picks random spin directions. FixedUpdate spins the body
 * according to the loaded planet's tag and holds the ring group at a fixed rotation. Volcanic
 * planets launch a hazard every 4 seconds once the game has started. Each planet subscribes to
 * GameController.RestartGame, and every exit path unsubscribes it: Reset, the black-hole countdown
 * and OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlanetController : MonoBehaviour {

	public float rotateSpeed;
	public GameObject planetExplosion;
	public GameObject blackHoleExplosion;
	public GameObject VolcanicHazard;
	public GameObject enemyShip;
	private GameObject volcanoPos1;
	private GameObject volcanoPos2;
	private GameObject ringMaster;
	private GameObject planet;
	private string randPlanet;
	private GameObject gameController;
	private Renderer innerRingRend;
	private Renderer midRingRend;
	private Renderer outerRingRend;
	private Vector3 currVolPos;
	private Quaternion ringBaseRotation = Quaternion.identity;
	private Vector3 baseRotation;
	private Vector3 volcanicRotation;
	private Color alphaOff = new Vector4(1f,1f,1f,0.1f);
	/// <summary>
	/// Hazard orbit distances from the planet centre. SpawnHazard picks one of the three at random
	/// for each hazard.
	/// </summary>
	private float[] orbitRadii = {1.43f, 1.73f, 2.03f};
	private float timeForHazard;
	
	void Awake(){
		gameController = GameObject.Find ("GameController");
	}

	void Start(){
		GameController.RestartGame += new GameController.GameRestart(Reset);
		float tempRandX;
		float tempRandY;
		float tempRandZ;

		// Each axis gets −1 or 1 at random, so the spin direction varies from planet to planet.
		if(Random.value < 0.5f){
			tempRandX = -1;
		}else{
			tempRandX = 1;
		}
		if(Random.value < 0.5f){
			tempRandY = -1;
		}else{
			tempRandY = 1;
		}
		if(Random.value < 0.5f){
			tempRandZ = -1;
		}else{
			tempRandZ = 1;
		}
		baseRotation = new Vector3 (tempRandX, tempRandY, tempRandZ);

		float coinFlipRotation = Random.value;
		if (coinFlipRotation >= 0.5f) {
			volcanicRotation = new Vector3 (0, 0, 1);
		} else {
			volcanicRotation = new Vector3 (0, 0, -1);
		}

		if (this.gameObject.tag == "Planet") {
			timeForHazard = Time.time;

				// select a random planet to spawn
			GameController tempControl = gameController.GetComponent<GameController>();

				int tempCount = tempControl.planetCount;
				int tempInterval = tempControl.randomHazard;
				ringMaster = this.transform.GetChild (0).gameObject;
				planet = this.transform.GetChild (1).gameObject;
			// Every planet whose count is a multiple of randomHazard becomes a hazard planet. With
			// an interval of 5, for example, planets 0, 5 and 10 are hazards.
			if(tempCount%tempInterval == 0){
				tempControl.PickRandomHazard(); 
				randPlanet = tempControl.PickHazard();
			}else{
				randPlanet = tempControl.PickPlanet();
			}
			GameObject variablePlanet = (GameObject)Object.Instantiate (Resources.Load (randPlanet));
				variablePlanet.transform.position = this.transform.position;
				variablePlanet.transform.parent = planet.transform.parent;
				// DestroyImmediate is needed because Destroy is deferred. The loaded planet was
				// added as the last child, so only after the placeholder is removed does
				// GetChild(1) below return the new planet, whose first two children are the
				// volcano vents.
				DestroyImmediate (planet);
				planet = variablePlanet;
				if (planet.tag == "Volcanic") {
					volcanoPos1 = this.gameObject.transform.GetChild (1).gameObject.transform.GetChild (0).gameObject;
					volcanoPos2 = this.gameObject.transform.GetChild (1).gameObject.transform.GetChild (1).gameObject;
				}


				//set ring renderers and assign meterial for off state
				GameObject innerRing= this.gameObject.transform.GetChild (0).gameObject.transform.GetChild (0).gameObject;
				innerRingRend = innerRing.GetComponent<Renderer> ();
				GameObject midRing= this.gameObject.transform.GetChild (0).gameObject.transform.GetChild (1).gameObject;
				midRingRend = midRing.GetComponent<Renderer> ();
				GameObject outerRing= this.gameObject.transform.GetChild (0).gameObject.transform.GetChild (2).gameObject;
				outerRingRend = outerRing.GetComponent<Renderer> ();
				// Every ring starts at alpha 0.1, which marks it as off.
				innerRingRend.material.color = alphaOff;
				midRingRend.material.color = alphaOff;
				outerRingRend.material.color = alphaOff; 
		}
	}

	void FixedUpdate (){
		if (planet.tag == "RootPlanet") {
			this.transform.Rotate (baseRotation * rotateSpeed * Time.deltaTime);
		}
		if (planet.tag == "Volcanic") {
			this.transform.Rotate (volcanicRotation * rotateSpeed * Time.deltaTime);
			if ((Time.time - timeForHazard) > 4 && GameController.gameStarted) {
				timeForHazard = Time.time;
				SpawnHazard ();
			}
		}
		if (this.gameObject.tag == "Planet") {
			// Resetting the world rotation every step keeps the rings from turning with the
			// spinning parent.
			ringMaster.transform.rotation = ringBaseRotation;
		}
	}


	//spawn on cooldown
	void SpawnHazard(){
		// The integer Random.Range(1, 3) returns 1 or 2, choosing one of the two vents.
		int temp = UnityEngine.Random.Range (1, 3);
		if (temp == 1) {
			currVolPos = volcanoPos1.transform.position;
		} else {
			currVolPos = volcanoPos2.transform.position;
		}
		currVolPos.z = 0;
		/*ANGLE TOWARDS TARGET*/
		Vector2 planetPos = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		Vector2 target = new Vector2(currVolPos.x,currVolPos.y);
		Vector2 direction = target - planetPos;
		// Converts atan2's counter-clockwise angle from +x into a clockwise bearing from +y, which
		// matches the sin-for-x, cos-for-y use below. For example, a vent directly to the right
		// gives atan2 = 0, a bearing of 90, and a start offset of (r, 0).
		float hazardAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg * -1 + 90f;

		float currOrbitRadius = orbitRadii[UnityEngine.Random.Range(0, orbitRadii.Length)];

		/*STARTING POS*/
		Vector3 startPos;
		startPos.x = this.gameObject.transform.position.x + (currOrbitRadius * Mathf.Sin (hazardAngle * Mathf.PI / 180));
		startPos.y = this.gameObject.transform.position.y + (currOrbitRadius * Mathf.Cos (hazardAngle * Mathf.PI / 180));
		startPos.z = this.gameObject.transform.position.z;
		GameObject hazard = Instantiate (VolcanicHazard, currVolPos, UnityEngine.Random.rotation);
		PickupController tempScript = (PickupController)hazard.GetComponent (typeof(PickupController));
		// The hazard is created at the vent and lerps outward to the chosen orbit point on the
		// same bearing.
		tempScript.MoveTo (currVolPos, startPos);

	}

	//called when hit black hole, launch into hole after a short delay
	public void BlackHoleReset() {
		Instantiate (blackHoleExplosion, this.gameObject.transform.position, Quaternion.Euler(new Vector3(-90,0,0)));
		StartCoroutine (CountdownToHole ());
	}

	/// <summary>
	/// Waits 0.9 seconds so the black-hole effect can play, then removes the planet without the
	/// normal explosion.
	/// </summary>
	IEnumerator CountdownToHole() {
		yield return new WaitForSeconds (.9f);
		GameController.RestartGame -= new GameController.GameRestart(Reset);
		Destroy (this.gameObject);
	}
		
	/// <summary>
	/// Unsubscribing here keeps the static RestartGame event from calling Reset on a planet that
	/// has already been destroyed.
	/// </summary>
	void OnDestroy(){
		GameController.RestartGame -= new GameController.GameRestart(Reset);
	}

	public void Reset(){
		GameController.RestartGame -= new GameController.GameRestart (Reset);
		Instantiate (planetExplosion, this.gameObject.transform.position, Quaternion.Euler(new Vector3(-90,0,0)));
		Destroy (this.gameObject);
	}

}
