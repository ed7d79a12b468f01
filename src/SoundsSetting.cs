/*
 * Holds a named list of sounds as an asset. Each entry copies its clip, volume, pitch, loop and
 * mixer settings onto an AudioSource given to it by SetSource. The list-level methods look up an
 * entry by clipName and forward the call. An unknown name does nothing, and IsPlaying reports
 * false for it.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SoundsSetting", menuName = "CubeHopper/SoundsSetting", order = 1)]
public class SoundsSetting : ScriptableObject {
    [System.Serializable]
    public class Sound
    {
        private AudioSource source;
        public string clipName;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake;
        public UnityEngine.Audio.AudioMixerGroup audioMixerGroup;

        [Range(0f, 1f)]
        public float volume = 1.0f;

        [Range(0f, 3f)]
        public float pitch = 1f;

        /// <summary>
        /// SetSource must run before Play, IsPlaying or ChangePitch, since those use the source
        /// without a null check. Only Stop tolerates a missing source.
        /// </summary>
        public void SetSource(AudioSource _source)
        {
            source = _source;
            source.clip = clip;
            source.pitch = pitch;
            source.volume = volume;
            source.playOnAwake = playOnAwake;
            source.loop = loop;

            // A mixer group is assigned only if one is set, so otherwise the source keeps its
            // current output.
            if (audioMixerGroup != null)
            {
                source.outputAudioMixerGroup = audioMixerGroup;
            }
        }

        public void Play()
        {
            source.Play();
        }

        public bool IsPlaying()
        {
            return source.isPlaying;
        }

        /// <summary>
        /// The pitch given here stays on the source, so a later Play() uses it too, not the
        /// configured pitch.
        /// </summary>
        public void Play(float pitch)
        {
            source.pitch = pitch;
            source.Play();
        }

        public void ChangePitch(float pitch)
        {
            source.pitch = pitch;
        }

        public void Stop()
        {
            if (source != null)
                source.Stop();
        }
        
    }

    public List<Sound> sounds;

    public void PlaySound(string _clipName)
    {
        // List.Find returns the first entry with a matching clipName, so with duplicate names only
        // the first one is ever played.
        Sound s = sounds.Find (sound => sound.clipName == _clipName);
		if (s != null) {
			s.Play ();
		}
    }

    public bool IsPlaying(string _clipName)
    {
        Sound s = sounds.Find(sound => sound.clipName == _clipName);
        if (s != null)
        {
            return s.IsPlaying();
        }

        return false;
    }

    public void PlaySound(string _clipName, float pitch)
    {
        Sound s = sounds.Find(sound => sound.clipName == _clipName);
        if (s != null)
        {
            s.Play(pitch);
        }
    }

    public void ChangePitch(string _clipName, float pitch)
    {
        Sound s = sounds.Find(sound => sound.clipName == _clipName);
        if (s != null)
        {
            s.ChangePitch(pitch);
        }

    }

    public void StopSound(string _clipName)
    {
        Sound s = sounds.Find(sound => sound.clipName == _clipName);
        if (s != null)
        {
            s.Stop();
        }
    }
}
