// Stand-in for the Unity engine (not a rebuild): the player loop that the host steps a frame at a time, the engine's
// static services (time, input, saved prefs, log, scene loading) and the plain components the scripts call.
// Physics, rendering, audio and the device are not simulated: the host hands the scripts their contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static double time { get; private set; }
        internal static int frame;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void AddScene(string name, Action load) => scenes[name] = load;
        public static GameObject Prefab(GameObject asset) { asset.prefab = true; return asset; }
        public static void Press(KeyCode key) => Input.pressed.Add(key);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        // One frame of 0.02 s times Time.timeScale: Start, FixedUpdate (while time runs), Update, then coroutines.
        public static void Frame()
        {
            frame++;
            // Every frame here is a fixed 0.02 s scaled by timeScale, with one FixedUpdate. Unity
            // measures real time and runs FixedUpdate on its own fixed clock, zero or more times a
            // frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            time += Time.deltaTime;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            List<MonoBehaviour> run;
            // Only Start, FixedUpdate and Update are sent here; unlike in Unity, Awake, OnEnable,
            // OnDisable and LateUpdate never run.
            while ((run = Running().Where(b => !b.started).ToList()).Count > 0)
                foreach (var b in run) { b.started = true; Message(b, "Start"); }
            run = Running();
            if (Time.timeScale > 0) foreach (var b in run) Message(b, "FixedUpdate");
            foreach (var b in run) Message(b, "Update");
            foreach (var b in Live().ToList())
                foreach (var r in b.routines.ToList())
                    if (r.frame < frame && r.until <= time + 1e-6 && b.routines.Remove(r)) Call(() => b.StartCoroutine(r.routine));
        }

        public static void Run(double seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--) Frame();
        }

        static IEnumerable<MonoBehaviour> Live() => GameObject.live.SelectMany(g => g.components.OfType<MonoBehaviour>());
        static List<MonoBehaviour> Running() => Live().Where(b => b.enabled).ToList();

        static void Message(MonoBehaviour b, string name)
        {
            if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) return;
            var key = (b.GetType(), name);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) Call(() => m.Invoke(b, null));
        }

        // As in the engine, a script's exception is logged and the frame goes on.
        internal static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Handheld
    {
        /// <summary>
        /// Prints instead of vibrating the device.
        /// </summary>
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        // Unloads the scene and loads the named one through the loader the host registered.
        public static void LoadLevel(string name)
        {
            foreach (var g in GameObject.all.Where(g => g.transform.parent is null).ToList()) g.Kill();
            loadedLevelName = name;
            if (Engine.scenes.TryGetValue(name, out var load)) load();
            else Console.WriteLine("Application.LoadLevel: scene " + name + " is not in this repository");
        }

        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }

    public class Sprite : Object { }
    public class Collider : Component { public bool enabled = true; }
    public class CapsuleCollider : Collider { }
    public class Renderer : Component { public bool enabled = true; }
    public class Rigidbody : Component { public bool isKinematic; public float drag; }
    public struct ContactPoint { public Vector3 point; }
    public class Collision { public GameObject gameObject; public ContactPoint[] contacts; }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only marks the source as playing; no sound is made.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AnimationState { public float speed = 1; }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public void CrossFade(string animation) => playing = animation;
        public bool IsPlaying(string animation) => playing == animation;
        internal override void Reset() => states = new Dictionary<string, AnimationState>();
    }
}

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap, Overflow }

    public class Text : Behaviour
    {
        public string text = "";
        public int resizeTextMaxSize;
        public bool resizeTextForBestFit;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Image : Behaviour { public Sprite overrideSprite; }
}
