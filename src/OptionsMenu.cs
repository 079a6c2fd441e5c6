/*
 * Drives the settings panel: three sliders for master, music and effects volume, a tutorial
 * toggle, and switching between the settings and credits views. Start loads the sliders from the
 * values in MetaPlayerVaribles. Update then writes the slider values back to MetaPlayerVaribles
 * every frame, refreshes the percent labels and sets the music mixer level. CloseOptions saves the
 * three volumes to PlayerPrefs and hands control back to GameController. The tutorial setting is
 * kept in the PlayerPrefs key "TutorialSkip", where 1 means skip, and the check mark shows the
 * opposite of that value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour {

	public Text creditsText;
	public AudioMixer masterMusicMixer;
	public GameObject gameController;
	public GameObject OptionsMenuCloseButton;
	public GameObject OptionsMenuCreditsButton;
	public GameObject OptionsMenuCreditsCloseButton;
	public GameObject CreditsUI;
	public Text settingsHeaderText;
	public Text masterSliderPercent;
	public Slider masterVolume;
	public Text musicSliderPercent;
	public Slider musicVolume;
	public Text sfxSliderPercent;
	public Slider sfxVolume;
	public Button tutorialEnable;
	public GameObject tutorialCheck;

	private float sliderMasterVol;
	private float sliderMusicVol;
	private float sliderSFXVol;
	/// <summary>
	/// Last rounded effects percent. It lets Update play one click per whole-percent change instead
	/// of one every frame.
	/// </summary>
	private float sfxTick;

	void Start(){
		Button closeOptions = OptionsMenuCloseButton.GetComponent<Button>();
		Button openCredits = OptionsMenuCreditsButton.GetComponent<Button>();
		Button closeCredits = OptionsMenuCreditsCloseButton.GetComponent<Button>();
		closeOptions.onClick.AddListener(CloseOptions);
		openCredits.onClick.AddListener(OpenCredits);
		closeCredits.onClick.AddListener(CloseCredits);
		tutorialEnable.onClick.AddListener(ToggleTutorial);
		masterVolume.value = MetaPlayerVaribles.masterVolume;
		musicVolume.value = MetaPlayerVaribles.musicVolume;
		sfxVolume.value = MetaPlayerVaribles.sfxVolume;
		// Seeding the tick from the loaded value stops Update from playing a click on the first
		// frame.
		sfxTick = Mathf.Round (sfxVolume.value*100);
	}

	void Update(){
		float masterPercent = Mathf.Round (masterVolume.value*100);
		MetaPlayerVaribles.masterVolume = masterVolume.value;
		// The label reads "OFF" in red only when the value rounds to 0, so any value below 0.005
		// counts as off.
		if (masterPercent != 0) {
			masterSliderPercent.color = Color.white;
			masterSliderPercent.text = masterPercent.ToString () + "%";
		} else {
			masterSliderPercent.color = Color.red;
			masterSliderPercent.text = "OFF";
		}
		float musicPercent = Mathf.Round (musicVolume.value*100);
		MetaPlayerVaribles.musicVolume = musicVolume.value;
		if (musicPercent != 0) {
			musicSliderPercent.color = Color.white;
			musicSliderPercent.text = musicPercent.ToString () + "%";
		} else {
			musicSliderPercent.color = Color.red;
			musicSliderPercent.text = "OFF";
		}
		float sfxPercent = Mathf.Round (sfxVolume.value*100);
		// The effects volume is stored only when the rounded percent changes. The click plays at
		// that moment, so the player hears the new level while dragging.
		if(sfxTick != sfxPercent){
			sfxTick = sfxPercent;
			MetaPlayerVaribles.sfxVolume = sfxVolume.value;
			SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
		}
		if (sfxPercent != 0) {
			sfxSliderPercent.color = Color.white;
			sfxSliderPercent.text = sfxPercent.ToString () + "%";
		} else {
			sfxSliderPercent.color = Color.red;
			sfxSliderPercent.text = "OFF";
		}

		sliderMasterVol = masterVolume.value;
		// Maps the product of the master and music sliders onto -40 to 0 dB. For example, 0.5 ×
		// 0.5 = 0.25 gives 0.25 × 40 − 40 = −30 dB.
		sliderMusicVol = ((sliderMasterVol * musicVolume.value)*40f) - 40f;
		// A product at or below 0.00625 lands within a quarter dB of the −40 floor. Such values
		// are pushed to −80 dB, which silences the music.
		if (sliderMusicVol <= -39.75f) {
			sliderMusicVol = -80f;
		}
		masterMusicMixer.SetFloat ("volMusicMaster", sliderMusicVol);
	}

	void CloseOptions(){
		// While the game is paused, closing does not dismiss the panel. It resumes through
		// GameController, relabels the header "RESUME IN" and hides every control. OnDisable
		// brings the controls back later.
		if (GameController.pauseOn) {
			GameController tempController = (GameController)gameController.GetComponent (typeof(GameController));
			tempController.ResumePause ();
			settingsHeaderText.text = "RESUME IN";
			masterVolume.gameObject.SetActive(false);
			musicVolume.gameObject.SetActive(false);
			sfxVolume.gameObject.SetActive(false);
			tutorialEnable.gameObject.SetActive(false);
			OptionsMenuCloseButton.SetActive(false);
			OptionsMenuCreditsButton.SetActive(false);
		} else {
			GameController tempController = (GameController)gameController.GetComponent (typeof(GameController));
			tempController.CloseOptionsMenu ();

		}
		// Values are copied from the sliders again before saving. The effects volume in
		// MetaPlayerVaribles changes only on whole-percent steps, so this catches any smaller
		// change.
		MetaPlayerVaribles.masterVolume = masterVolume.value;
		MetaPlayerVaribles.musicVolume = musicVolume.value;
		MetaPlayerVaribles.sfxVolume = sfxVolume.value;

		PlayerPrefs.SetFloat ("MasterVolume", MetaPlayerVaribles.masterVolume);
		PlayerPrefs.SetFloat ("MusicVolume", MetaPlayerVaribles.musicVolume);
		PlayerPrefs.SetFloat ("SFXVolume", MetaPlayerVaribles.sfxVolume);




	}

	/// <summary>
	/// Swaps the settings controls for the credits view. CloseCredits undoes each of these changes.
	/// </summary>
	void OpenCredits(){
		SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
		settingsHeaderText.text = "CREDITS";
		masterVolume.gameObject.SetActive(false);
		musicVolume.gameObject.SetActive(false);
		sfxVolume.gameObject.SetActive(false);
		tutorialEnable.gameObject.SetActive(false);
		OptionsMenuCloseButton.SetActive(false);
		OptionsMenuCreditsButton.SetActive(false);
		OptionsMenuCreditsCloseButton.SetActive(true);
		CreditsUI.SetActive(true);
	}

	void CloseCredits(){
		SFXController.sfxManager.GetComponent<SFXController>().PlayUIButtonClick();
		settingsHeaderText.text = "SETTINGS";
		masterVolume.gameObject.SetActive(true);
		musicVolume.gameObject.SetActive(true);
		sfxVolume.gameObject.SetActive(true);
		tutorialEnable.gameObject.SetActive(true);
		OptionsMenuCloseButton.SetActive(true);
		OptionsMenuCreditsButton.SetActive(true);
		OptionsMenuCreditsCloseButton.SetActive(false);
		CreditsUI.SetActive(false);
	}

	/// <summary>
	/// Restores the settings view whenever the panel is switched off. This resets both the paused
	/// "RESUME IN" state and the state CloseOptions leaves behind.
	/// </summary>
	void OnDisable (){
		settingsHeaderText.text = "SETTINGS";
		masterVolume.gameObject.SetActive(true);
		musicVolume.gameObject.SetActive(true);
		sfxVolume.gameObject.SetActive(true);
		tutorialEnable.gameObject.SetActive(true);
		OptionsMenuCloseButton.SetActive(true);
		OptionsMenuCreditsButton.SetActive(true);
	}

	void ToggleTutorial(){
		// Flips the stored flag. A visible check means the tutorial runs (flag 0), and a hidden
		// check means it is skipped (flag 1).
		if (PlayerPrefs.GetInt ("TutorialSkip") == 1) {
			tutorialCheck.SetActive(true);
			PlayerPrefs.SetInt ("TutorialSkip", 0);
		} else {
			tutorialCheck.SetActive(false);
			PlayerPrefs.SetInt ("TutorialSkip", 1);
		}

	}

	void OnEnable() {
		// On first use the key does not exist yet, so it is created as 0, which turns the tutorial
		// on, and the check is shown.
		if (PlayerPrefs.HasKey ("TutorialSkip")) {
			if (PlayerPrefs.GetInt ("TutorialSkip") == 1) {
				tutorialCheck.SetActive (false);
			} else {
				tutorialCheck.SetActive (true);
			}
		}else{
			PlayerPrefs.SetInt ("TutorialSkip", 0);
			tutorialCheck.SetActive (true);
		}
	}
}
