// Stand-in for Unity's input, time, logging, storage and the parts that only hold state (not the
// real engine): animator, particles, cloth, audio sources, webcam, attributes. It also stands in
// for the Android host app's Java bridge, which only reports the calls it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input for one frame, set by the start or a test; cleared after the frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool mouseUp;
        public static KeyCode keyUp;

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only button 0 can ever report a release here, and mouseUp lasts one frame; Unity reports
        /// each mouse button on its own.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        /// <summary>
        /// At most one key can be released per frame here, since keyUp holds a single KeyCode.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }

        internal static void EndFrame() { touches = new Touch[0]; mouseUp = false; keyUp = KeyCode.None; }
        internal static void Clear() { EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This equals Time.time here, while Unity's fixedTime moves in steps of the fixed
        /// timestep.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Report("log: " + message); }
        public static void LogWarning(object message) { Engine.Report("warning: " + message); }
        public static void LogError(object message) { Engine.Report("error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // System.Text.Json with IncludeFields reads public fields and public properties but no
            // private field marked SerializeField. Unity's JsonUtility fills serialized fields,
            // private SerializeField ones included, and ignores properties.
            return System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class Application
    {
        public static bool quit;
        public static void Quit() { quit = true; Engine.Report("Application.Quit"); }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string stateName) { return false; }
    }

    /// <summary>No animation engine: remembers its parameters; it is in no named state.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetTrigger(string name) { values[name] = true; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Straight lines between the keys, flat beyond the ends.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Cloth : Component
    {
        public bool enabled = true;
        public Vector3 externalAcceleration;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>No audio engine: each Play is reported with the clip's name and pitch.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool playOnAwake, loop, isPlaying;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public void Play()
        {
            isPlaying = true;
            Engine.Report("sound: " + (clip == null ? "(none)" : clip.name) + (pitch == 1 ? "" : " pitch " + pitch.ToString("0.##")));
        }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    /// <summary>No camera on this machine: the size asked for, unrotated and unmirrored.</summary>
    public class WebCamTexture : Texture
    {
        public int videoRotationAngle;
        public bool videoVerticallyMirrored, isPlaying;
        public WebCamTexture(int width, int height) { this.width = width; this.height = height; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class AndroidJavaObject : IDisposable
    {
        readonly string name;
        public AndroidJavaObject(string name) { this.name = name; }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject { return (T)new AndroidJavaObject(name + "." + fieldName); }
        public void Call(string methodName, params object[] args)
        {
            Engine.Report("android: " + methodName + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
