/*
 * Drives a boss with a body and six legs (top, middle and bottom tiers, left and right), each leg
 * a femur with a blade on it. Start reads a value from GameController and derives a tier from it;
 * the tier scales hit points and sets materials, and the value also raises the shots per volley.
 * Start then launches a string-keyed coroutine. The coroutine and FixedUpdate hand control back
 * and forth in one loop: a tier is chosen, the coroutine waits, FixedUpdate swings that tier open,
 * the coroutine fires a volley, FixedUpdate swings it closed and chooses the next tier. Callers
 * report hits through bossBodyHitByProjectile and ArmHitByProjectile, which count down hit points,
 * switch damage particles and trigger red flashes that FixedUpdate fades. Destroyed legs drop out
 * of the tier choice, and once every blade is gone the body's shield turns off so the body can be
 * destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Expects seven children under its own transform. Child 0 holds the body as its first child.
/// Children 1 to 6 each hold a femur whose first child is a blade, ordered top, middle, bottom,
/// left before right. The blades and the body carry the Renderers and the damage particle children
/// that the hit handlers switch.
/// </summary>
public class BossController : MonoBehaviour {

	/// <summary>
	/// Scales the open and close swings: each FixedUpdate step adds the step time times this value
	/// to the tier's progress, so 2 finishes a swing in half a second.
	/// </summary>
	public float legSpeed;
	/// <summary>
	/// Seconds waited after a tier is chosen before it starts opening; closeDelay is waited after a
	/// volley's last shot before the tier closes.
	/// </summary>
	public float openDelay;
	public float closeDelay;

	/// <summary>
	/// Seconds waited before each shot of a volley, the first one included.
	/// </summary>
	public float fireDelay;

	/// <summary>
	/// Effect prefabs spawned turned -90 about x: the body explosion in DestroyBoss, the leg
	/// explosion in DestroyBossLeg.
	/// </summary>
	public GameObject bodyExplosion;
	public GameObject legExplosion;
	public GameObject legExplosion_minor;

	/// <summary>
	/// Spawned at the hit point of a body hit, the deflection while shielded and the laser
	/// explosion otherwise.
	/// </summary>
	public GameObject bossDeflection;
	public GameObject laserExplosion;

	/// <summary>
	/// Emission color of the tier material, read once in Start; hit flashes fade from red back to
	/// it.
	/// </summary>
	private Vector4 currentEmissionColor;
	
	/// <summary>
	/// Base values; Start multiplies them by the tier and halves the result with integer division
	/// to get the actual hit points.
	/// </summary>
	public int legHitPoints;
	public int bodyHitPoints;

	/// <summary>
	/// Copied from GameController in Start; it yields the tier and is added to the number of shots
	/// per volley.
	/// </summary>
	private int scaledProjectile;


	private GameObject gameController;

	private GameObject bossBody;
	
	private GameObject femurTopL;
	private GameObject bladeTopL;
	private GameObject femurTopR;
	private GameObject bladeTopR;
	
	private GameObject femurMidL;
	private GameObject bladeMidL;
	private GameObject femurMidR;
	private GameObject bladeMidR;
	
	private GameObject femurBotL;
	private GameObject bladeBotL;
	private GameObject femurBotR;
	private GameObject bladeBotR;
	

	/// <summary>
	/// Femur poses in local Euler degrees; the swings lerp component-wise between a pair, so only z
	/// moves, for example -45 to -10 for the middle femurs.
	/// </summary>
	private Vector3 femurTL_Closed = new Vector3(-90,0,10);
	private Vector3 femurTL_Open = new Vector3(-90,0,0);
	private Vector3 femurTR_Closed = new Vector3(90,0,10);
	private Vector3 femurTR_Open = new Vector3(90,0,0);

	private Vector3 femurML_Closed = new Vector3(-90,0,-45);
	private Vector3 femurML_Open = new Vector3(-90,0,-10);
	private Vector3 femurMR_Closed = new Vector3(90,0,-45);
	private Vector3 femurMR_Open = new Vector3(90,0,-10);
	
	private Vector3 femurBL_Closed = new Vector3(-90,0,-90);
	private Vector3 femurBL_Open = new Vector3(-90,0,-10);
	private Vector3 femurBR_Closed = new Vector3(90,0,-90);
	private Vector3 femurBR_Open = new Vector3(90,0,-10);


	/// <summary>
	/// Blade z angles when folded; every tier's blades open to zero.
	/// </summary>
	private Vector3 bladeTop_Closed = new Vector3(0,0,-100);
	private Vector3 bladeMid_Closed = new Vector3(0,0,-60);
	private Vector3 bladeBot_Closed = new Vector3(0,0,-30);
	private Vector3 allBlade_Open = new Vector3(0,0,0);
	

	/// <summary>
	/// One material per tier, indexed by bossOffset minus one, so five entries are needed.
	/// </summary>
	public Material[] materlialList;


	/// <summary>
	/// The attack cycle keeps at most one of these six flags set, since each finished swing starts
	/// the next step instead of running alongside another.
	/// </summary>
	private bool legTop_MoveToOpen;
	private bool legMid_MoveToOpen;
	private bool legBot_MoveToOpen;

	private bool legTop_MoveToClose;
	private bool legMid_MoveToClose;
	private bool legBot_MoveToClose;
	

	/// <summary>
	/// Remaining hit points per part, set in Start and counted down by the hit handlers; a part is
	/// destroyed only when its count lands exactly on zero.
	/// </summary>
	private int bodyHP;
	private int legHP_TL;
	private int legHP_TR;
	private int legHP_ML;
	private int legHP_MR;
	private int legHP_BL;
	private int legHP_BR;
	
	/// <summary>
	/// Tier from 1 to 5 derived in Start; selects the material and the regular projectile, scales
	/// hit points and sets the thresholds for the damage particle stages.
	/// </summary>
	private int bossOffset;

	/// <summary>
	/// Set by ArmHitByProjectile once a leg is at or below its first damage threshold; FixedUpdate
	/// then runs a one-second red flash on that blade and clears the flag.
	/// </summary>
	private bool legTopLHit;
	private bool legTopRHit;
	private bool legMidLHit;
	private bool legMidRHit;
	private bool legBotLHit;
	private bool legBotRHit;

	/// <summary>
	/// The body ignores damage while true; FixedUpdate clears it once all six blades are gone.
	/// </summary>
	private bool bossBodyInvuln = true;

	/// <summary>
	/// Seconds into each blade's current flash; further hits do not reset it, so a hit during a
	/// flash does not restart the fade.
	/// </summary>
	private float colorLerpTime_TL;
	private float colorLerpTime_ML;
	private float colorLerpTime_BL;
	private float colorLerpTime_TR;
	private float colorLerpTime_MR;
	private float colorLerpTime_BR;
	
	/// <summary>
	/// Blade renderers cached in Start for the material swap and the flash colors.
	/// </summary>
	private Renderer legTopLRenderer;
	private Renderer legTopRRenderer;
	private Renderer legMidLRenderer;
	private Renderer legMidRRenderer;
	private Renderer legBotLRenderer;
	private Renderer legBotRRenderer;

	/// <summary>
	/// Indices 0 to 4 are the regular shot for each tier and 5 to 7 the rarer special shots, so at
	/// least eight entries are needed.
	/// </summary>
	public GameObject[] projectileList;

	/// <summary>
	/// Shows the boss number, scaledProjectile divided by five.
	/// </summary>
	public UnityEngine.UI.Text versionText;


	/// <summary>
	/// Progress from 0 to 1 of each tier's swing, shared by its open and close and reset to zero
	/// when either ends.
	/// </summary>
	private float legT_MoveTime;
	private float legM_MoveTime;
	private float legB_MoveTime;


	// Use this for initialization
	void Start () {
	
		// Kept for DestroyBoss, which reports the kill to this object's GameController component.
		gameController = GameObject.Find("GameController");

		scaledProjectile = GameController.bossScaledProjectile_0;

		// Integer division, then wrapped into 1 to 5: 37 gives 7, then 2; 25 gives 5 and stays;
		// anything below 5 gives 0, which the material check below reports as out of range.
		bossOffset = scaledProjectile/5;
		while(bossOffset > 5){
			bossOffset = bossOffset - 5;
		}

		versionText.text = "No." + scaledProjectile/5;


		// The event is static, so DestroyBoss removes this handler itself before the object goes
		// away.
		GameController.RestartGame += DestroyBoss;


		// SETING UP BOSS PIECES
		bossBody = transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		
		// Fixed child indices: reordering the prefab's children would swap which leg each field
		// names.
		femurTopL = transform.GetChild(1).gameObject.transform.GetChild(0).gameObject;
		bladeTopL = transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		femurTopR = transform.GetChild(2).gameObject.transform.GetChild(0).gameObject;
		bladeTopR = transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		
		femurMidL = transform.GetChild(3).gameObject.transform.GetChild(0).gameObject;
		bladeMidL = transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		femurMidR = transform.GetChild(4).gameObject.transform.GetChild(0).gameObject;
		bladeMidR = transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		
		femurBotL = transform.GetChild(5).gameObject.transform.GetChild(0).gameObject;
		bladeBotL = transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		femurBotR = transform.GetChild(6).gameObject.transform.GetChild(0).gameObject;
		bladeBotR = transform.GetChild(6).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;

		// SETTING REFERENCE FOR COLOR
		legTopLRenderer = bladeTopL.GetComponent<Renderer>();
		legTopRRenderer = bladeTopR.GetComponent<Renderer>();
		legMidLRenderer = bladeMidL.GetComponent<Renderer>();
		legMidRRenderer = bladeMidR.GetComponent<Renderer>();
		legBotLRenderer = bladeBotL.GetComponent<Renderer>();
		legBotRRenderer = bladeBotR.GetComponent<Renderer>();


		// SET STRENGTH OF BOSS PIECES
		bodyHP = bodyHitPoints * bossOffset/2;
		
		legHP_TL = legHitPoints * bossOffset/2;
		legHP_TR = legHitPoints * bossOffset/2;
		
		legHP_ML = legHitPoints * bossOffset/2;
		legHP_MR = legHitPoints * bossOffset/2;
		
		legHP_BL = legHitPoints * bossOffset/2;
		legHP_BR = legHitPoints * bossOffset/2;


		// SET COLOR OF BOSS
		if( bossOffset >= 1 && bossOffset <= 5){

			// Every part receives the same material from the list.
			bossBody.GetComponent<Renderer>().material = materlialList[bossOffset-1];
			
			legTopLRenderer.material = materlialList[bossOffset-1];
			legTopRRenderer.material = materlialList[bossOffset-1];
			
			legMidLRenderer.material = materlialList[bossOffset-1];
			legMidRRenderer.material = materlialList[bossOffset-1];
			
			legBotLRenderer.material = materlialList[bossOffset-1];
			legBotRRenderer.material = materlialList[bossOffset-1];

			femurTopL.GetComponent<Renderer>().material = materlialList[bossOffset-1];
			femurTopR.GetComponent<Renderer>().material = materlialList[bossOffset-1];
			
			femurMidL.GetComponent<Renderer>().material = materlialList[bossOffset-1];
			femurMidR.GetComponent<Renderer>().material = materlialList[bossOffset-1];
			
			femurBotL.GetComponent<Renderer>().material = materlialList[bossOffset-1];
			femurBotR.GetComponent<Renderer>().material = materlialList[bossOffset-1];

		}else{
			// Leaves the prefab's own materials in place.
			Debug.Log("bossOffset out of range!");
		}


		// Read after the material swap so flashes fade back to the tier's emission.
		currentEmissionColor = legTopLRenderer.material.GetColor("_EmissionColor");


		// Begins the attack cycle after the opening wait.
		StartCoroutine(BossControllerFunc("Delay"));
	}

	/// <summary>
	/// Chooses which leg tier runs the next attack cycle, evenly among tiers that still have at
	/// least one blade; a destroyed blade compares equal to null through Unity's overloaded
	/// equality.
	/// </summary>
	void OpenRandomLeg(){

		float randPiece = Random.value;

		if(bladeTopL != null || bladeTopR != null){
			if(bladeMidL != null || bladeMidR != null){		
				if(bladeBotL != null || bladeBotR != null){					
					// All three tiers alive: above 0.66 top, above 0.33 middle, otherwise bottom.
					if(randPiece > 0.33){
						if(randPiece > 0.66){
							StartCoroutine(BossControllerFunc("OpenTop"));
						}else{
							StartCoroutine(BossControllerFunc("OpenMid"));
						}
					}else{
						StartCoroutine(BossControllerFunc("OpenBot"));
					}
				}else{
					if(randPiece < 0.5f){
						StartCoroutine(BossControllerFunc("OpenTop"));
					}else{
						StartCoroutine(BossControllerFunc("OpenMid"));
					}
				}
			}else{			
				if(bladeBotL != null || bladeBotR != null){
					if(randPiece < 0.5f){
						StartCoroutine(BossControllerFunc("OpenTop"));
					}else{
						StartCoroutine(BossControllerFunc("OpenBot"));
					}
				}else{
					StartCoroutine(BossControllerFunc("OpenTop"));
				}
			}
		}else if(bladeBotL != null || bladeBotR != null){
			if(bladeMidL != null || bladeMidR != null){
				if(randPiece < 0.5f){
					StartCoroutine(BossControllerFunc("OpenMid"));
				}else{
					StartCoroutine(BossControllerFunc("OpenBot"));
				}
			}else{
				StartCoroutine(BossControllerFunc("OpenBot"));
			}
		}else if(bladeMidL != null || bladeMidR != null){
			StartCoroutine(BossControllerFunc("OpenMid"));
		}else{
			// No blades left: the bottom volley fires at once from the body, since its shots fall
			// back to the body position when both bottom blades are gone. Its close step then
			// calls back here, so the cycle keeps running.
			StartCoroutine(BossControllerFunc("FireBot"));
		}

	}

	/// <summary>
	/// Runs the shield drop, the leg swings and the hit flashes; inside FixedUpdate, Time.deltaTime
	/// returns the fixed step.
	/// </summary>
	void FixedUpdate () {

		if(bladeTopL == null && bladeTopR == null && bladeMidL == null && bladeMidR == null && bladeBotL == null && bladeBotR == null){
			// The flag makes the shield drop happen only once.
			if(bossBodyInvuln){
				bossBodyInvuln = false;
				bossBody.transform.parent.gameObject.GetComponent<ForceField3Y3>().SetEffectOff();
				
				// Turns on the body's first damage particle stage; bossBodyHitByProjectile later
				// swaps it for the second and third.
				var damageEmission = bossBody.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
			}
		}
			
		if(legTop_MoveToOpen){
				
			// With legSpeed 2 and a 0.02 s step, progress rises 0.04 per step and reaches 1 after
			// 25 steps; Vector3.Lerp clamps, so overshooting 1 does no harm.
			legT_MoveTime += Time.deltaTime * legSpeed;
			
			// Only living legs move; destroying a femur takes its blade with it, so the blade
			// check guards both.
			if(bladeTopL != null){
				femurTopL.transform.localEulerAngles = Vector3.Lerp(femurTL_Closed,femurTL_Open, legT_MoveTime);
				bladeTopL.transform.localEulerAngles = Vector3.Lerp(bladeTop_Closed,allBlade_Open, legT_MoveTime);
			}
			if(bladeTopR != null){
				femurTopR.transform.localEulerAngles = Vector3.Lerp(femurTR_Closed,femurTR_Open, legT_MoveTime);
				bladeTopR.transform.localEulerAngles = Vector3.Lerp(bladeTop_Closed,allBlade_Open, legT_MoveTime);
			}
			
			// Open finished: start the volley, which later sets the close flag.
			if(legT_MoveTime >= 1.0f){
				legTop_MoveToOpen = false;
				legT_MoveTime = 0;
				
				StartCoroutine(BossControllerFunc("FireTop"));
			}
		}
		
		if(legMid_MoveToOpen){
			
			legM_MoveTime += Time.deltaTime * legSpeed;
			
			// Opening the middle tier also lifts the top femurs to z 40, and its close brings them
			// back from that same pose.
			if(bladeTopL != null)
				femurTopL.transform.localEulerAngles = Vector3.Lerp(femurTL_Closed,new Vector3(-90,0,40), legM_MoveTime);
			if(bladeTopR != null)
				femurTopR.transform.localEulerAngles = Vector3.Lerp(femurTR_Closed,new Vector3(90,0,40), legM_MoveTime);
			
			if(bladeMidL != null){
				femurMidL.transform.localEulerAngles = Vector3.Lerp(femurML_Closed,femurML_Open, legM_MoveTime);
				bladeMidL.transform.localEulerAngles = Vector3.Lerp(bladeMid_Closed,allBlade_Open, legM_MoveTime);
			}
			if(bladeMidR != null){
				femurMidR.transform.localEulerAngles = Vector3.Lerp(femurMR_Closed,femurMR_Open, legM_MoveTime);
				bladeMidR.transform.localEulerAngles = Vector3.Lerp(bladeMid_Closed,allBlade_Open, legM_MoveTime);
			}
			
			
			if(legM_MoveTime >= 1.0f){
				legMid_MoveToOpen = false;
				legM_MoveTime = 0;
				
				StartCoroutine(BossControllerFunc("FireMid"));
			}
			
		}
		
		if(legBot_MoveToOpen){
			
			legB_MoveTime += Time.deltaTime * legSpeed;
			
			// Opening the bottom tier lifts the top femurs to 40 and the middle femurs to 10.
			if(bladeTopL != null)
				femurTopL.transform.localEulerAngles = Vector3.Lerp(femurTL_Closed,new Vector3(-90,0,40), legB_MoveTime);
			if(bladeTopR != null)
				femurTopR.transform.localEulerAngles = Vector3.Lerp(femurTR_Closed,new Vector3(90,0,40), legB_MoveTime);
			
			if(bladeMidL != null)
				femurMidL.transform.localEulerAngles = Vector3.Lerp(femurML_Closed,new Vector3(-90,0,10), legB_MoveTime);
			if(bladeMidR != null)
				femurMidR.transform.localEulerAngles = Vector3.Lerp(femurMR_Closed,new Vector3(90,0,10), legB_MoveTime);	
			
			if(bladeBotL != null){
				femurBotL.transform.localEulerAngles = Vector3.Lerp(femurBL_Closed,femurBL_Open, legB_MoveTime);
				bladeBotL.transform.localEulerAngles = Vector3.Lerp(bladeBot_Closed,allBlade_Open, legB_MoveTime);
			}			
			if(bladeBotR != null){
				femurBotR.transform.localEulerAngles = Vector3.Lerp(femurBR_Closed,femurBR_Open, legB_MoveTime);
				bladeBotR.transform.localEulerAngles = Vector3.Lerp(bladeBot_Closed,allBlade_Open, legB_MoveTime);
			}		
			
			if(legB_MoveTime >= 1.0f){
				legBot_MoveToOpen = false;
				legB_MoveTime = 0;
				
				StartCoroutine(BossControllerFunc("FireBot"));
			}
			
		}
		
		if(legTop_MoveToClose){
			
			legT_MoveTime += Time.deltaTime * legSpeed;
			
			if(bladeTopL != null){
				// Closing lerps from the fixed open pose, which matches where the open swing left
				// the leg because that swing always runs to progress 1.
				femurTopL.transform.localEulerAngles = Vector3.Lerp(femurTL_Open,femurTL_Closed, legT_MoveTime);
				bladeTopL.transform.localEulerAngles = Vector3.Lerp(allBlade_Open,bladeTop_Closed, legT_MoveTime);
			}
			if(bladeTopR != null){
				femurTopR.transform.localEulerAngles = Vector3.Lerp(femurTR_Open,femurTR_Closed, legT_MoveTime);	
				bladeTopR.transform.localEulerAngles = Vector3.Lerp(allBlade_Open,bladeTop_Closed, legT_MoveTime);
			}
			
			if(legT_MoveTime >= 1.0f){
				legTop_MoveToClose = false;
				legT_MoveTime = 0;

				// Close finished: choose the next tier, which restarts the cycle.
				OpenRandomLeg();
			}
			
		}
		
		if(legMid_MoveToClose){
			
			legM_MoveTime += Time.deltaTime * legSpeed;
			
			if(bladeTopL != null)
				femurTopL.transform.localEulerAngles = Vector3.Lerp(new Vector3(-90,0,40),femurTL_Closed, legM_MoveTime);
			if(bladeTopR != null)
				femurTopR.transform.localEulerAngles = Vector3.Lerp(new Vector3(90,0,40),femurTR_Closed, legM_MoveTime);
			
			if(bladeMidL != null){
				femurMidL.transform.localEulerAngles = Vector3.Lerp(femurML_Open,femurML_Closed, legM_MoveTime);
				bladeMidL.transform.localEulerAngles = Vector3.Lerp(allBlade_Open,bladeMid_Closed, legM_MoveTime);
			}
			if(bladeMidR != null){
				femurMidR.transform.localEulerAngles = Vector3.Lerp(femurMR_Open,femurMR_Closed, legM_MoveTime);
				bladeMidR.transform.localEulerAngles = Vector3.Lerp(allBlade_Open,bladeMid_Closed, legM_MoveTime);
			}
			
			if(legM_MoveTime >= 1.0f){
				legMid_MoveToClose = false;
				legM_MoveTime = 0;
				
				OpenRandomLeg();
			}
			
		}
		
		if(legBot_MoveToClose){
			
			legB_MoveTime += Time.deltaTime * legSpeed;
			
			if(bladeTopL != null)
				femurTopL.transform.localEulerAngles = Vector3.Lerp(new Vector3(-90,0,40),femurTL_Closed, legB_MoveTime);
			if(bladeTopR != null)
				femurTopR.transform.localEulerAngles = Vector3.Lerp(new Vector3(90,0,40),femurTR_Closed, legB_MoveTime);
			
			if(bladeMidL != null)
				femurMidL.transform.localEulerAngles = Vector3.Lerp(new Vector3(-90,0,10),femurML_Closed, legB_MoveTime);
			if(bladeMidR != null)
				femurMidR.transform.localEulerAngles = Vector3.Lerp(new Vector3(90,0,10),femurMR_Closed, legB_MoveTime);
			
			if(bladeBotL != null){
				femurBotL.transform.localEulerAngles = Vector3.Lerp(femurBL_Open, femurBL_Closed, legB_MoveTime);
				bladeBotL.transform.localEulerAngles = Vector3.Lerp(allBlade_Open,bladeBot_Closed, legB_MoveTime);
			}
			if(bladeBotR != null){
				femurBotR.transform.localEulerAngles = Vector3.Lerp(femurBR_Open,femurBR_Closed, legB_MoveTime);
				bladeBotR.transform.localEulerAngles = Vector3.Lerp(allBlade_Open,bladeBot_Closed, legB_MoveTime);
			}
			
			if(legB_MoveTime >= 1.0f){
				legBot_MoveToClose = false;
				legB_MoveTime = 0;
				
				OpenRandomLeg();
			}
			
		}
		
		
		// Color fades from red to white and emission from red to the stored color over one second
		// of step time.
		if(legTopLHit && bladeTopL != null){
			colorLerpTime_TL += Time.deltaTime ;
			legTopLRenderer.material.color = Color.Lerp(Color.red,Color.white,colorLerpTime_TL );
			legTopLRenderer.material.SetColor("_EmissionColor",Color.Lerp(Color.red,currentEmissionColor,colorLerpTime_TL )); 
			
			// The last frame has already set full white, so clearing the flag leaves the blade at
			// its normal colors.
			if(colorLerpTime_TL >= 1.0f){
				legTopLHit = false;
				colorLerpTime_TL = 0;
			}
		}
		
		if(legTopRHit && bladeTopR != null){
			colorLerpTime_TR += Time.deltaTime;
			legTopRRenderer.material.color = Color.Lerp(Color.red,Color.white,colorLerpTime_TR);
			legTopRRenderer.material.SetColor("_EmissionColor",Color.Lerp(Color.red,currentEmissionColor,colorLerpTime_TR)); 
			
			if(colorLerpTime_TR >= 1.0f){
				legTopRHit = false;
				colorLerpTime_TR = 0;
			}
		}
		
		if(legMidLHit && bladeMidL != null){
			colorLerpTime_ML += Time.deltaTime;
			legMidLRenderer.material.color = Color.Lerp(Color.red,Color.white,colorLerpTime_ML);
			legMidLRenderer.material.SetColor("_EmissionColor",Color.Lerp(Color.red,currentEmissionColor,colorLerpTime_ML)); 
			
			if(colorLerpTime_ML >= 1.0f){
				legMidLHit = false;
				colorLerpTime_ML = 0;
			}
		}
		
		if(legMidRHit && bladeMidR != null){
			colorLerpTime_MR += Time.deltaTime;
			legMidRRenderer.material.color = Color.Lerp(Color.red,Color.white,colorLerpTime_MR);
			legMidRRenderer.material.SetColor("_EmissionColor",Color.Lerp(Color.red,currentEmissionColor,colorLerpTime_MR)); 
			
			if(colorLerpTime_MR >= 1.0f){
				legMidRHit = false;
				colorLerpTime_MR = 0;
			}
		}
		
		if(legBotLHit && bladeBotL != null){
			colorLerpTime_BL += Time.deltaTime;
			legBotLRenderer.material.color = Color.Lerp(Color.red,Color.white,colorLerpTime_BL);
			legBotLRenderer.material.SetColor("_EmissionColor",Color.Lerp(Color.red,currentEmissionColor,colorLerpTime_BL)); 
			
			if(colorLerpTime_BL >= 1.0f){
				legBotLHit = false;
				colorLerpTime_BL = 0;
			}
		}
		
		if(legBotRHit && bladeBotR != null){
			colorLerpTime_BR += Time.deltaTime;
			legBotRRenderer.material.color = Color.Lerp(Color.red,Color.white,colorLerpTime_BR);
			legBotRRenderer.material.SetColor("_EmissionColor",Color.Lerp(Color.red,currentEmissionColor,colorLerpTime_BR)); 
			
			if(colorLerpTime_BR >= 1.0f){
				legBotRHit = false;
				colorLerpTime_BR = 0;
			}
		}
		
		
	}

	/// <summary>
	/// Takes the world hit point; while the shield is up a hit only spawns the deflection effect
	/// and sound.
	/// </summary>
	public void bossBodyHitByProjectile(Vector3 hitLoc){

		if(bossBodyInvuln){
			Instantiate(bossDeflection, hitLoc, Quaternion.Euler(new Vector3(-90,0,0)));
			SFXController.sfxManager.GetComponent<SFXController>().PlayBossDeflect();
		}else{
			
			Instantiate(laserExplosion, hitLoc, Quaternion.Euler(new Vector3(-90,0,0)));
			SFXController.sfxManager.GetComponent<SFXController>().PlayExplosion();
			
			bodyHP--;

			// Damage particle stages: at or below bossOffset the first stage gives way to the
			// second, at or below half of it the second gives way to the third. With tier 3 these
			// are 3 and 1 points left; with tier 1 the second threshold is 0, so the third stage
			// shows only on the final hit. Both checks repeat on every later hit.
			if(bodyHP <= bossOffset){
				bossBody.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bossBody.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
			}
			
			if(bodyHP <= bossOffset/2){
				bossBody.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bossBody.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
			}
			
			// Achievements and daily quests are told before DestroyBoss, which removes this
			// object at the end of the frame; only the hit that takes the last point gets here.
			if(bodyHP == 0){	
				AchievementController.Instance.DestroyObject("EnemyBoss");			
				DailyQuestController.Instance.DestroyCrabship();			
				DestroyBoss();
			}

		}
		
	}

	/// <summary>
	/// Compares the hit object with each blade reference; a hit on any other object changes
	/// nothing.
	/// </summary>
	public void ArmHitByProjectile(GameObject armHit, Vector3 hitLoc){
		if(armHit == bladeTopL){

			legHP_TL--;
			
			// Same thresholds as the body: at bossOffset particle child 2 gives way to child 3, at
			// half of it child 3 gives way to child 4, and from the first threshold on each hit
			// starts the red flash in FixedUpdate.
			if(legHP_TL <= bossOffset){
				bladeTopL.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeTopL.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legTopLHit = true;
			}
			
			if(legHP_TL <= bossOffset/2){
				bladeTopL.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeTopL.transform.GetChild(4).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legTopLHit = true;
			}
			
			if(legHP_TL == 0){
				// The femur is destroyed, which takes its child blade with it, so the blade
				// references become null on the next frame. Only the hit that takes the last
				// point gets here, as for every blade below.
				DestroyBossLeg(femurTopL);
			}
			
		}
		
		// The other five blades repeat this with their own counter, flash flag and femur.
		if(armHit == bladeTopR){
			
			legHP_TR--;
			
			if(legHP_TR <= bossOffset){
				bladeTopR.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeTopR.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legTopRHit = true;
			}
			
			if(legHP_TR <= bossOffset/2){
				bladeTopR.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeTopR.transform.GetChild(4).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legTopRHit = true;
			}
			
			if(legHP_TR == 0){
				DestroyBossLeg(femurTopR);
			}
			
		}
		
		if(armHit == bladeMidL){
			
			legHP_ML--;
			
			if(legHP_ML <= bossOffset){
				bladeMidL.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeMidL.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legMidLHit = true;
			}
			
			if(legHP_ML <= bossOffset/2){
				bladeMidL.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeMidL.transform.GetChild(4).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legMidLHit = true;
			}
			
			if(legHP_ML == 0){
				DestroyBossLeg(femurMidL);
			}
			
		}
		
		if(armHit == bladeMidR){
			
			legHP_MR--;
			
			if(legHP_MR <= bossOffset){
				bladeMidR.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeMidR.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legMidRHit = true;
			}
			
			if(legHP_MR <= bossOffset/2){
				bladeMidR.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeMidR.transform.GetChild(4).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legMidRHit = true;
			}
			
			if(legHP_MR == 0){
				DestroyBossLeg(femurMidR);
			}
			
		}
		
		if(armHit == bladeBotL){
			legHP_BL--;
			
			if(legHP_BL <= bossOffset){
				bladeBotL.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeBotL.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legBotLHit = true;
			}
			
			if(legHP_BL <= bossOffset/2){
				bladeBotL.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeBotL.transform.GetChild(4).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legBotLHit = true;
			}
			
			if(legHP_BL == 0){
				DestroyBossLeg(femurBotL);
			}
			
		}
		
		if(armHit == bladeBotR){
			legHP_BR--;
			
			if(legHP_BR <= bossOffset){
				bladeBotR.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeBotR.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legBotRHit = true;
			}
			
			if(legHP_BR <= bossOffset/2){
				bladeBotR.transform.GetChild(3).gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				var damageEmission = bladeBotR.transform.GetChild(4).gameObject.GetComponent<ParticleSystem>().emission;
				damageEmission.enabled = true;
				
				legBotRHit = true;
			}
			
			if(legHP_BR == 0){
				DestroyBossLeg(femurBotR);
			}
			
		}
	}

	/// <summary>
	/// Reports the lost arm to the daily quests, spawns the leg explosion at the femur and destroys
	/// the femur together with its blade.
	/// </summary>
	public void DestroyBossLeg(GameObject destroyLeg){
		DailyQuestController.Instance.DestroyArms();
		Instantiate(legExplosion, destroyLeg.transform.position, Quaternion.Euler(new Vector3(-90,0,0)));
		Destroy(destroyLeg);
	}

	/// <summary>
	/// Each call runs one step chosen by the string. Delay waits for the player. The Open steps arm
	/// a FixedUpdate swing after openDelay. The Fire steps run a volley, then arm the close after
	/// closeDelay. A string that matches no step does nothing.
	/// </summary>
	IEnumerator BossControllerFunc(string state){

		if(state == "Delay"){
			// Every three seconds the static orbit flag is checked; while it is set a fresh Delay
			// coroutine takes over and this one ends, otherwise the first attack cycle starts.
			yield return new WaitForSeconds(3);

			if(PlayerController.inOrbit){
				StartCoroutine(BossControllerFunc("Delay"));
			}

			if(!PlayerController.inOrbit){
				OpenRandomLeg();
			}
		}

		if(state == "OpenTop"){
			yield return new WaitForSeconds(openDelay);
			legTop_MoveToOpen = true;
		}
		
		if(state == "FireTop"){
			
			// The integer Random.Range excludes its upper bound, so a volley has scaledProjectile
			// plus 1 to 3 shots; 10 gives 11 to 13.
			int randProjNum = Random.Range(1 + scaledProjectile,4 + scaledProjectile);
			
			for(int i = 0; i < randProjNum; i++){
				
				yield return new WaitForSeconds(fireDelay);
				
				float randLeftOrRight = Random.value;
				float projChance = Random.value;
				int randProjectile = 0;
				
				// Shot type: below 0.8 stays 0, the tier's regular shot; 0.8 to 0.9 gives 5; 0.9
				// to 0.97 gives 6; 0.97 and up gives 7, since the last check overrides 6 between
				// 0.97 and 0.98. That is about 80, 10, 7 and 3 percent.
				if(projChance >= 0.8f && projChance < 0.90f)
					randProjectile = 5;
				if(projChance >= 0.90f && projChance < 0.98f)
					randProjectile = 6;
				if(projChance >= 0.97f)
					randProjectile = 7;
				
				// Only 0 reaches this branch, as no roll yields 1 to 4; it spawns the tier's own
				// projectile.
				if(randProjectile >= 0 && randProjectile <= 4){
					
					// Left needs a low roll and a living left blade; a high roll with no right
					// blade falls to the body spawn even while the left blade lives. Shots start
					// 0.1 below the blade, shifted up to 0.5 outward.
					if(randLeftOrRight < 0.5f && bladeTopL != null){
						float randRange = Random.Range(0f,-0.5f);
						Vector3 spawnPos = new Vector3(bladeTopL.transform.position.x + randRange, bladeTopL.transform.position.y - 0.1f, bladeTopL.transform.position.z);
						
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.identity);
					}else if(bladeTopR != null){
						float randRange = Random.Range(0f,0.5f);
						Vector3 spawnPos = new Vector3(bladeTopR.transform.position.x + randRange, bladeTopR.transform.position.y - 0.1f, bladeTopR.transform.position.z);
						
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.identity);
					}else{
						Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.75f, gameObject.transform.position.z);
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.Euler(new Vector3(-90,0,0)));
					}
					
				}else if(randProjectile == 7){
					// Type 7 spawns above the body turned -90 about y; types 5 and 6 spawn below
					// it like the body fallback.
					Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+0.5f, gameObject.transform.position.z);
					Instantiate(projectileList[randProjectile], spawnPos, Quaternion.Euler(new Vector3(0,-90,0)));
				}else{
					Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.75f, gameObject.transform.position.z);
					Instantiate(projectileList[randProjectile], spawnPos, Quaternion.Euler(new Vector3(-90,0,0)));
				}
				
			}
			
			// The close flag hands control back to FixedUpdate, whose finished close chooses the
			// next tier.
			yield return new WaitForSeconds(closeDelay);
			legTop_MoveToClose = true;
			
		}
		
		
		// The middle and bottom tiers repeat the top tier's steps with their own blades and flags.
		if(state == "OpenMid"){
			yield return new WaitForSeconds(openDelay);		
			legMid_MoveToOpen = true;
		}
		
		if(state == "FireMid"){

			int randProjNum = Random.Range(1 + scaledProjectile,4 + scaledProjectile);
			
			for(int i = 0; i < randProjNum; i++){
				
				yield return new WaitForSeconds(fireDelay);
				
				float randLeftOrRight = Random.Range(0f,1f);
				float projChance = Random.value;
				int randProjectile = 0;
				
				if(projChance >= 0.8f && projChance < 0.90f)
					randProjectile = 5;
				if(projChance >= 0.90f && projChance < 0.98f)
					randProjectile = 6;
				if(projChance >= 0.97f)
					randProjectile = 7;
				
				if(randProjectile >= 0 && randProjectile <= 4){
					
					if(randLeftOrRight < 0.5f && bladeMidL != null){
						float randRange = Random.Range(0f,-0.5f);
						Vector3 spawnPos = new Vector3(bladeMidL.transform.position.x + randRange, bladeMidL.transform.position.y - 0.1f, bladeMidL.transform.position.z);
						
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.identity);
					}else if(bladeMidR != null){
						float randRange = Random.Range(0f,0.5f);
						Vector3 spawnPos = new Vector3(bladeMidR.transform.position.x + randRange, bladeMidR.transform.position.y - 0.1f, bladeMidR.transform.position.z);
						
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.identity);
					}else{
						Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.75f, gameObject.transform.position.z);
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.Euler(new Vector3(-90,0,0)));
					}
						
				}else if(randProjectile == 7){
					Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+0.5f, gameObject.transform.position.z);
					Instantiate(projectileList[randProjectile], spawnPos, Quaternion.Euler(new Vector3(0,-90,0)));
				}else{
					Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.75f, gameObject.transform.position.z);
					Instantiate(projectileList[randProjectile], spawnPos, Quaternion.Euler(new Vector3(-90,0,0)));
				}
				
			}
			
			
			yield return new WaitForSeconds(closeDelay);
			legMid_MoveToClose = true;
		}
		
		
		if(state == "OpenBot"){
			yield return new WaitForSeconds(openDelay);				
			legBot_MoveToOpen = true;
			
		}
		
		if(state == "FireBot"){
			
			int randProjNum = Random.Range(1 + scaledProjectile,4 + scaledProjectile);
			
			for(int i = 0; i < randProjNum; i++){
				
				yield return new WaitForSeconds(fireDelay);
				
				float randLeftOrRight = Random.Range(0f,1f);
				float projChance = Random.value;
				int randProjectile = 0;
				
				if(projChance >= 0.8f && projChance < 0.90f)
					randProjectile = 5;
				if(projChance >= 0.90f && projChance < 0.98f)
					randProjectile = 6;
				if(projChance >= 0.97f)
					randProjectile = 7;
				
				if(randProjectile >= 0 && randProjectile <= 4){
					
					if(randLeftOrRight < 0.5f && bladeBotL != null){
						float randRange = Random.Range(0f,-0.5f);
						Vector3 spawnPos = new Vector3(bladeBotL.transform.position.x + randRange, bladeBotL.transform.position.y - 0.1f, bladeBotL.transform.position.z);
						
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.identity);
					}else if(bladeBotR != null){
						float randRange = Random.Range(0f,0.5f);
						Vector3 spawnPos = new Vector3(bladeBotR.transform.position.x + randRange, bladeBotR.transform.position.y - 0.1f, bladeBotR.transform.position.z);
						
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.identity);						
					}else{
						Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.75f, gameObject.transform.position.z);
						Instantiate(projectileList[bossOffset-1], spawnPos, Quaternion.Euler(new Vector3(-90,0,0)));
					}
					
				}else if(randProjectile == 7){
					// The bottom volley places type 7 slightly higher, 0.55 above the body.
					Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+0.55f, gameObject.transform.position.z);
					Instantiate(projectileList[randProjectile], spawnPos, Quaternion.Euler(new Vector3(0,-90,0)));
				}else{
					Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.75f, gameObject.transform.position.z);
					Instantiate(projectileList[randProjectile], spawnPos, Quaternion.Euler(new Vector3(-90,0,0)));
				}
				
			}
			
			yield return new WaitForSeconds(closeDelay);
			legBot_MoveToClose = true;
		}
		
	}

	
	/// <summary>
	/// Runs from the RestartGame event and from the body's final hit; either way it spawns the body
	/// explosion, reports BossKilled to the GameController component and destroys this object.
	/// </summary>
	private void DestroyBoss(){
		// Unsubscribing first keeps the static event from calling into this destroyed object on a
		// later restart.
		GameController.RestartGame -= DestroyBoss;
		
		Instantiate(bodyExplosion, transform.position, Quaternion.Euler(new Vector3(-90,0,0)));

		GameController gc = (GameController)gameController.gameObject.GetComponent(typeof(GameController));

		gc.BossKilled();
				
		Destroy(gameObject);
	}

}
