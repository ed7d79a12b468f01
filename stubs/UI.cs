// Stand-in for Unity's UI, events, event system, scene manager and audio mixer (not the real
// engine): parts that hold the state the game's code sets.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public Transform rectTransform { get { return transform; } }
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }
    public class Slider : Behaviour { public float value; }
    public class AspectRatioFitter : Behaviour { public float aspectRatio = 1; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>No audio engine: holds its exposed volumes and the snapshot last moved to.</summary>
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot snapshot;
        public readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { volumes[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return volumes.TryGetValue(name, out value); }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        public void TransitionTo(float timeToReach) { audioMixer.snapshot = this; }
    }
}
