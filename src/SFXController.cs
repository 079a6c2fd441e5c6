/*
 * Central sound-effect player. Awake stores this object in the static sfxManager field and caches
 * the AudioSource of each assigned effect object. Other scripts then call the Play methods through
 * SFXController.sfxManager.GetComponent<SFXController>(). Most methods fire the source's own clip
 * with PlayOneShot, so repeated calls overlap instead of cutting each other off, and every volume
 * is scaled by MetaPlayerVaribles.sfxVolume. The fuel, moo and squish methods first pick a random
 * clip from an array and store it on the source, while the AtLoc variants play at a world position
 * through AudioSource.PlayClipAtPoint. Awake must run before any Play call, because every source
 * field is null until then.
 */
using UnityEngine;

public class SFXController : MonoBehaviour {
	/// <summary>
	/// Static handle to the object that holds this component, set in Awake; if more than one
	/// SFXController wakes in a scene, the last one to wake replaces it.
	/// </summary>
	public static GameObject sfxManager;
	public GameObject sfxCoinPurchase;
	public GameObject sfxEjectOrbitWoosh;
	public GameObject sfxExplosion;
	public GameObject sfxExplosionShield;
	public GameObject sfxInvalidPurchase;
	public GameObject sfxBoss_Deflect;
	public GameObject sfxLaser;
	public GameObject sfxLaserReverb;
	public GameObject sfxLoopSolarRumble;
	public GameObject sfxPickupCoin;
	public GameObject sfxPickupFuel;
	public GameObject sfxPickupShield;
	public GameObject sfxUIButtonClick;
	public GameObject sfxUnlock;
	public GameObject sfxUIPlayStart;
	public GameObject sfxUISelect;
	public GameObject sfxUILowFuel;
	public GameObject sfxUIWarning;
	public GameObject sfxUIWoosh;
	public GameObject sfxUpgradeShip;
	public GameObject sfxAchievementDing;
	public GameObject sfxDailyQuestDing;

	public GameObject sfxCowMoo_0;
	public GameObject sfxCowMoo_1;
	public GameObject sfxCowMoo_2;
	public GameObject sfxCowMoo_3;
	public GameObject sfxCowSquish;
	/// <summary>
	/// Candidate clips for the random pickers. Each array needs at least one entry, because
	/// Random.Range(0, 0) returns 0 and indexing an empty array throws.
	/// </summary>
	public AudioClip[] sfxListPickupFuel;
	public AudioClip[] sfxListCowMoo;
	public AudioClip[] sfxListCowSquish;

	public GameObject sfxBossSpinUp;
	public GameObject sfxBossSpinDown;

	//sources

	private AudioSource sourceCoinPurchase;
	private AudioSource sourceEjectOrbitWoosh;
	private AudioSource sourceExplosion;
	private AudioSource sourceExplosionShield;
	private AudioSource sourceInvalidPurchase;
	private AudioSource sourceBoss_Deflect;
	private AudioSource sourceLaser;
	private AudioSource sourceLaserReverb;
	private AudioSource sourcePickupCoin;
	private AudioSource sourcePickupFuel;
	private AudioSource sourcePickupShield;
	private AudioSource sourceUIButtonClick;
	private AudioSource sourceUnlock;
	private AudioSource sourceUIPlayStart;
	private AudioSource sourceUISelect;
	private AudioSource sourceUILowFuel;
	private AudioSource sourceUIWarning;
	private AudioSource sourceUIWoosh;
	private AudioSource sourceUpgradeShip;
	private AudioSource sourceAchievementDing;
	private AudioSource sourceDailyQuestDing;

	private AudioSource sourceCowMoo_0;
	private AudioSource sourceCowMoo_1;
	private AudioSource sourceCowMoo_2;
	private AudioSource sourceCowMoo_3;
	private AudioSource sourceCowSquish;
	/// <summary>
	/// Index of the moo source to use next, cycling from 0 to 3 in PlayCowMoo.
	/// </summary>
	private int mooOffset;

	private AudioSource sourceBossSpinUp;
	private AudioSource sourceBossSpinDown;

	void Awake() {
		sfxManager = transform.gameObject;
		//References
		sourceCoinPurchase = sfxCoinPurchase.GetComponent<AudioSource>();
		sourceEjectOrbitWoosh = sfxEjectOrbitWoosh.GetComponent<AudioSource>();
		sourceExplosion = sfxExplosion.GetComponent<AudioSource>();
		sourceExplosionShield = sfxExplosionShield.GetComponent<AudioSource>();
		sourceInvalidPurchase = sfxInvalidPurchase.GetComponent<AudioSource>();
		sourceBoss_Deflect = sfxBoss_Deflect.GetComponent<AudioSource>();
		sourceLaser = sfxLaser.GetComponent<AudioSource>();
		sourceLaserReverb = sfxLaserReverb.GetComponent<AudioSource>();
		sourcePickupCoin = sfxPickupCoin.GetComponent<AudioSource>();
		sourcePickupFuel = sfxPickupFuel.GetComponent<AudioSource>();
		sourcePickupShield = sfxPickupShield.GetComponent<AudioSource>();
		sourceUIButtonClick = sfxUIButtonClick.GetComponent<AudioSource>();
		sourceUnlock = sfxUnlock.GetComponent<AudioSource>();
		sourceUIPlayStart = sfxUIPlayStart.GetComponent<AudioSource>();
		sourceUISelect = sfxUISelect.GetComponent<AudioSource>();
		sourceUILowFuel = sfxUILowFuel.GetComponent<AudioSource>();
		sourceUIWarning = sfxUIWarning.GetComponent<AudioSource>();
		sourceUIWoosh = sfxUIWoosh.GetComponent<AudioSource>();
		sourceUpgradeShip = sfxUpgradeShip.GetComponent<AudioSource>();
		sourceAchievementDing = sfxAchievementDing.GetComponent<AudioSource>();
		sourceDailyQuestDing = sfxDailyQuestDing.GetComponent<AudioSource>();
		//moos
		sourceCowMoo_0 = sfxCowMoo_0.GetComponent<AudioSource>();
		sourceCowMoo_1 = sfxCowMoo_1.GetComponent<AudioSource>();
		sourceCowMoo_2 = sfxCowMoo_2.GetComponent<AudioSource>();
		sourceCowMoo_3 = sfxCowMoo_3.GetComponent<AudioSource>();
		sourceCowSquish = sfxCowSquish.GetComponent<AudioSource>();
		//Boss
		sourceBossSpinUp = sfxBossSpinUp.GetComponent<AudioSource> ();
		sourceBossSpinDown = sfxBossSpinDown.GetComponent<AudioSource> ();
	}

	public void PlayExplosionAtLoc (Vector3 clipLoc, float clipVol) {
		// PlayClipAtPoint spawns a temporary source at clipLoc, so the explosion is heard from
		// that world position. The caller's clipVol is multiplied by the global volume: 1.0 at
		// sfxVolume 0.8 plays at 0.8.
		AudioSource.PlayClipAtPoint(sourceExplosion.clip, clipLoc, clipVol*MetaPlayerVaribles.sfxVolume);
	}
	public void PlayExplosion () {
		// The non-positional version plays on the cached source at half the global volume, so
		// sfxVolume 0.8 gives 0.4.
		sourceExplosion.PlayOneShot(sourceExplosion.clip, MetaPlayerVaribles.sfxVolume*0.5f);
	}
	public void PlayBossDeflectAtLoc (Vector3 clipLoc, float clipVol) {
		AudioSource.PlayClipAtPoint(sourceBoss_Deflect.clip, clipLoc, clipVol*MetaPlayerVaribles.sfxVolume);
	}
	public void PlayBossDeflect () {
		// Fixed at three quarters of the global volume, unlike the positional variant, which takes
		// the caller's clipVol.
		sourceBoss_Deflect.PlayOneShot(sourceBoss_Deflect.clip, MetaPlayerVaribles.sfxVolume*0.75f);
	}
	public void PlayLaser () {
		// Two sources fire in the same call, the shot and its reverb layer, both at three quarters
		// volume.
		sourceLaser.PlayOneShot(sourceLaser.clip, MetaPlayerVaribles.sfxVolume*0.75f);
		sourceLaserReverb.PlayOneShot(sourceLaserReverb.clip, MetaPlayerVaribles.sfxVolume*0.75f);
	}
	public void PlayPickupShield () {
		sourcePickupShield.PlayOneShot(sourcePickupShield.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayExplosionShield () {
		sourceExplosionShield.PlayOneShot(sourceExplosionShield.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayPickupCoin () {
		sourcePickupCoin.PlayOneShot(sourcePickupCoin.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayPickupFuel () {
		// Random.Range with int bounds excludes the upper bound, so rand stays between 0 and
		// Length - 1.
		int rand = Random.Range(0,sfxListPickupFuel.Length);
		// The chosen clip is stored on the source and stays there until the next call replaces it.
		sourcePickupFuel.clip = sfxListPickupFuel[rand];
		sourcePickupFuel.PlayOneShot(sourcePickupFuel.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayUILowFuel () {
		sourceUILowFuel.PlayOneShot(sourceUILowFuel.clip, 0.6f*MetaPlayerVaribles.sfxVolume);
	}
	public void StopUILowFuel () {
		// Stop halts this source's playback; this is the only method here that stops a sound.
		sourceUILowFuel.Stop();
	}
	public void PlayUIWarning () {
		sourceUIWarning.PlayOneShot(sourceUIWarning.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayUIButtonClick () {
		sourceUIButtonClick.PlayOneShot(sourceUIButtonClick.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayUIPlayStart () {
		sourceUIPlayStart.PlayOneShot(sourceUIPlayStart.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayUISelect () {
		sourceUISelect.PlayOneShot(sourceUISelect.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayUnlock () {
		sourceUnlock.PlayOneShot(sourceUnlock.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayUIWoosh () {
		sourceUIWoosh.PlayOneShot(sourceUIWoosh.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayEjectOrbit () {
		// Ejecting from orbit reuses the button-click source and layers the woosh on top, so both
		// start in the same call.
		sourceUIButtonClick.PlayOneShot(sourceUIButtonClick.clip, MetaPlayerVaribles.sfxVolume);
		sourceEjectOrbitWoosh.PlayOneShot(sourceEjectOrbitWoosh.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayCoinPurchase () {
		sourceCoinPurchase.PlayOneShot(sourceCoinPurchase.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayInvalidPurchase () {
		sourceInvalidPurchase.PlayOneShot(sourceInvalidPurchase.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayUpgradeShip () {
		sourceUpgradeShip.PlayOneShot(sourceUpgradeShip.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayAchievementDing () {
		sourceAchievementDing.PlayOneShot(sourceAchievementDing.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayDailyQuestDing () {
		sourceDailyQuestDing.PlayOneShot(sourceDailyQuestDing.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayCowMoo () {
		// Wraps the counter back to the first source. After source 3 plays, mooOffset becomes 4,
		// and the next call resets it to 0 before choosing a source.
		if (mooOffset > 3) {
			mooOffset = 0;
		}
		// Each of the four sources takes every fourth moo, so four consecutive calls play on four
		// different sources. The random clip is written into that source before it plays.
		if (mooOffset == 0) {
			int rand = Random.Range(0,sfxListCowMoo.Length);
			sourceCowMoo_0.clip = sfxListCowMoo[rand];
			sourceCowMoo_0.PlayOneShot(sourceCowMoo_0.clip, MetaPlayerVaribles.sfxVolume);
		}
		if (mooOffset == 1) {
			int rand = Random.Range(0,sfxListCowMoo.Length);
			sourceCowMoo_1.clip = sfxListCowMoo[rand];
			sourceCowMoo_1.PlayOneShot(sourceCowMoo_1.clip, MetaPlayerVaribles.sfxVolume);
		}
		if (mooOffset == 2) {
			int rand = Random.Range(0,sfxListCowMoo.Length);
			sourceCowMoo_2.clip = sfxListCowMoo[rand];
			sourceCowMoo_2.PlayOneShot(sourceCowMoo_2.clip, MetaPlayerVaribles.sfxVolume);
		}
		if (mooOffset == 3) {
			int rand = Random.Range(0,sfxListCowMoo.Length);
			sourceCowMoo_3.clip = sfxListCowMoo[rand];
			sourceCowMoo_3.PlayOneShot(sourceCowMoo_3.clip, MetaPlayerVaribles.sfxVolume);
		}
		// Advanced after playing, so successive calls use sources 0, 1, 2, 3, 0 and so on.
		mooOffset++;
	}
	public void PlayCowSquish () {
		// Uses the same random pick as fuel, so the squish array must not be empty.
		int rand = Random.Range(0,sfxListCowSquish.Length);
		sourceCowSquish.clip = sfxListCowSquish[rand];
		sourceCowSquish.PlayOneShot(sourceCowSquish.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayBossSpinUp () {
		sourceBossSpinUp.PlayOneShot(sourceBossSpinUp.clip, MetaPlayerVaribles.sfxVolume);
	}
	public void PlayBossSpinDown () {
		sourceBossSpinDown.PlayOneShot(sourceBossSpinDown.clip, MetaPlayerVaribles.sfxVolume);
	}
}
