/*
 * In Awake, reads the master, music and effects volumes from PlayerPrefs, writing defaults of 1.0,
 * 0.7 and 0.8 for any missing key. In Start, sets the music mixer's volume from those values. Two
 * mixer snapshots switch between the title and track music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour
{
    public AudioMixer masterMusicMixer;
    public float bpm = 140f;

    public AudioMixerSnapshot titleLoop;
    public AudioMixerSnapshot trackCircuit;

    public AudioSource circuit;

    private float transitionIn;
    private float transitionOut;
    private float quarterNote;

    void Awake()
    {
        if (PlayerPrefs.HasKey("MasterVolume"))
        {
            MetaPlayerVaribles.masterVolume = PlayerPrefs.GetFloat("MasterVolume");
        }
        else
        {
            MetaPlayerVaribles.masterVolume = 1.0f;
            PlayerPrefs.SetFloat("MasterVolume", MetaPlayerVaribles.masterVolume);
        }

        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            MetaPlayerVaribles.musicVolume = PlayerPrefs.GetFloat("MusicVolume");
        }
        else
        {
            MetaPlayerVaribles.musicVolume = 0.7f;
            PlayerPrefs.SetFloat("MusicVolume", MetaPlayerVaribles.musicVolume);
        }

        if (PlayerPrefs.HasKey("SFXVolume"))
        {
            MetaPlayerVaribles.sfxVolume = PlayerPrefs.GetFloat("SFXVolume");
        }
        else
        {
            MetaPlayerVaribles.sfxVolume = 0.8f;
            PlayerPrefs.SetFloat("SFXVolume", MetaPlayerVaribles.sfxVolume);
        }
    }

    void Start()
    {
        // At 140 bpm a quarter note lasts 60/140 ≈ 0.43 s, so the return to the title snapshot
        // takes eight of them, ≈ 3.43 s, while the switch to the track is immediate.
        quarterNote = 60f / bpm;
        transitionIn = 0f;
        transitionOut = quarterNote * 8f;

        // Maps the product of master and music volume from 0–1 onto -40–0: 1.0 × 0.7 gives -12.
        // Results within 0.25 of the -40 floor drop to -80 so near-zero settings go silent.
        float volume = MetaPlayerVaribles.masterVolume * MetaPlayerVaribles.musicVolume * (40.0f) - 40.0f;
        if (volume <= -39.75f)
        {
            volume = -80.0f;
        }
        masterMusicMixer.SetFloat("volMusicMaster", volume);
    }


    public void TransitionToTrack()
    {
        trackCircuit.TransitionTo(transitionIn);
        circuit.Play();
    }

    public void TransitionToTitle()
    {
        titleLoop.TransitionTo(transitionOut);
    }
}
