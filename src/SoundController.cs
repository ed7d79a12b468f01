/*
 * Keeps one sound manager alive across scenes: the first instance becomes Instance and starts the
 * analytics session, and later ones destroy their objects. Start gives each configured sound its
 * own AudioSource on a child object, applies the normal mixer snapshot and the stored master mute,
 * then raises isReady. Playback calls are forwarded to the SoundsSetting asset, while mute and
 * pause work through exposed mixer parameters and snapshots.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundController : MonoBehaviour
{
    public SoundsSetting soundsSetting;
    public static SoundController Instance = null;
    public AudioMixer masterMixser;

    /// <summary>
    /// Static so other scenes can wait on it; it stays false until Start finishes, and stays false
    /// if soundsSetting is missing.
    /// </summary>
    public static bool isReady = false;

    public AudioMixerSnapshot lowpassSnapShot;
    public AudioMixerSnapshot normalSnapShot;
    public AudioMixerSnapshot superSnapShot;

    private AudioMixerSnapshot previousSnapShot;
    private AudioMixerSnapshot currentSnapShot;

    /// <summary>
    /// Mixer levels in decibels; -80 dB is the lowest level of a Unity AudioMixer and serves as
    /// mute.
    /// </summary>
    private const float muteVolume = -80f;
    private const float sfxVolume = -10f;
    private const float musicVolume = -22f;
    private const float masterVolume = 0f;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            AnalyticsController.START_SESSION();
        }
        else if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        isReady = false;
        if (soundsSetting == null)
        {
            Debug.LogWarning("SoundsSetting is missing");
            return;
        }

        foreach (SoundsSetting.Sound sound in soundsSetting.sounds)
        {
            GameObject audioSourceObj = new GameObject("Sound_" + sound.clipName);
            audioSourceObj.transform.SetParent(transform);
            AudioSource audioSource = audioSourceObj.AddComponent<AudioSource>();       
            sound.SetSource(audioSource);
        }
        ApplyNormalSnapshot();
        MuteMaster(DataPersistenceController.Instance.IsMasterVolMute);
        isReady = true;
    }

    public void PlaySound(string clipName)
    {
        soundsSetting.PlaySound(clipName);
    }

    public bool IsPlaying(string clipName)
    {
        return soundsSetting.IsPlaying(clipName);
    }

    public void StopSound(string clipName)
    {
        soundsSetting.StopSound(clipName);
    }

    public void PlaySound(string clipName, float pitch)
    {
        soundsSetting.PlaySound(clipName, pitch);
    }    

    public void ChangePitch(string clipName, float pitch)
    {
        soundsSetting.ChangePitch(clipName, pitch);
    }

    public void Pause(bool pause)
    {
        if(pause)
        {
            // Remembers the active snapshot so unpausing can return to it, for example the super
            // snapshot if it was on.
            previousSnapShot = currentSnapShot;
            ApplyLowpassSnapshot();            
        }
        else
        {
            // Normal is applied first, then the remembered snapshot transitions in, so that one is
            // what ends up audible.
            ApplyNormalSnapshot();
            previousSnapShot.TransitionTo(0.01f);

        }
    }

    public void ApplyLowpassSnapshot()
    {
        currentSnapShot = lowpassSnapShot;
        currentSnapShot.TransitionTo(0.01f);
    }

    public void ApplySuperSnapshot()
    {
        currentSnapShot = superSnapShot;
        currentSnapShot.TransitionTo(0.01f);
    }

    public void ApplyNormalSnapshot()
    {
        currentSnapShot = normalSnapShot;
        currentSnapShot.TransitionTo(0.01f);
    }

    public void StopAllSounds()
    {
        foreach (SoundsSetting.Sound sound in soundsSetting.sounds)
        {
            sound.Stop();
        }
    }

    public void MuteSFX(bool mute)
    {        
        // The names must match exposed parameters on masterMixser.
        masterMixser.SetFloat("sfxVol", mute ? muteVolume : sfxVolume);
    }

    public void MuteMusic(bool mute)
    {        
        masterMixser.SetFloat("musicVol", mute ? muteVolume : musicVolume);
    }

    public void MuteMaster(bool mute)
    {
        masterMixser.SetFloat("masterVol", mute ? muteVolume : masterVolume);
    }
}
