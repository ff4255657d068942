// Stand-in for the game engine (UnityEngine, .UI, .SceneManagement, .SocialPlatforms): the members the
// scripts call, one scene list, and a frame loop that the host drives. It renders nothing: what would
// be seen or heard is written to Engine.Lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Frame = 1f / 32;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static readonly List<string> Lines = new List<string>();
        public static bool Quit;
        internal static string sceneToLoad;
        internal static readonly List<(MonoBehaviour owner, string method, float left, float rate)> timers =
            new List<(MonoBehaviour, string, float, float)>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();

        public static void Load(string scene)
        {
            Objects.RemoveAll(g => !g.kept);
            Scenes[scene]();
            timers.RemoveAll(t => !Objects.Contains(t.owner.gameObject));
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)); i++)
                Step();
        }

        static void Step()
        {
            Time.deltaTime = Frame * Time.timeScale;
            Each(c => !c.awake, c => { c.awake = true; Call(c, "Awake"); });
            Each(c => !c.started, c => { c.started = true; Call(c, "Start"); });
            Each(c => true, c => Call(c, "Update"));
            for (int i = 0; i < timers.Count; i++)
            {
                var t = timers[i];
                bool due = (t.left -= Time.deltaTime) <= 0;
                if (due)
                    t.left += t.rate;
                timers[i] = t;
                if (due)
                    Call(t.owner, t.method);
            }
            foreach (var g in Objects.Where(g => g.activeSelf))
                if (g.GetComponent<Rigidbody2D>() is Rigidbody2D rb)
                    g.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            Objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            timers.RemoveAll(t => !Objects.Contains(t.owner.gameObject));
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                Load(scene);
            }
        }

        static void Each(Func<Component, bool> when, Action<Component> act)
        {
            foreach (var g in Objects.ToList())
                foreach (var c in g.components.ToList())
                    if (g.activeSelf && !destroyed.Contains(g) && when(c))
                        act(c);
        }

        internal static void Call(object target, string method, object arg = null)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null)
                return;
            var ps = m.GetParameters();
            m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? ps[0].DefaultValue });
        }
    }

    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.components.Clear();
            foreach (var c in source.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awake = clone.started = false;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// Destroying a component here removes its whole GameObject; Unity removes only that
        /// component.
        /// </summary>
        public static void Destroy(Object o) => Engine.destroyed.Add(o as GameObject ?? ((Component)o).gameObject);

        public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).kept = true;

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        /// <summary>
        /// Only flips the flag; Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public void SendMessage(string method, object arg = null)
        {
            foreach (var c in components.ToList())
                Engine.Call(c, method, arg);
        }

        static IEnumerable<GameObject> Active => Engine.Objects.Where(g => g.activeSelf && !Engine.destroyed.Contains(g));
        public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        /// <summary>
        /// Looks only at this object, unlike Unity, which also searches the parents.
        /// </summary>
        public T GetComponentInParent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string method, object arg = null) => gameObject.SendMessage(method, arg);
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string method, float time, float repeatRate) => Engine.timers.Add((this, method, time, repeatRate));
        public void CancelInvoke(string method) => Engine.timers.RemoveAll(t => t.owner == this && t.method == method);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public void Translate(Vector3 translation) => position += translation;
        /// <summary>
        /// Adds angles with no wrapping; Unity keeps eulerAngles within 0 to 360.
        /// </summary>
        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static explicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        /// <summary>
        /// Prints x and y only; Unity's Vector3.ToString also prints z.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    /// <summary>
    /// Has only velocity, which the frame loop adds to the position with no gravity, drag or
    /// collisions; Unity's Rigidbody2D falls under gravity by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX, flipY;
        public Color color;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public void Play() => Write("play", clip);
        public void Stop() => Write("stop", clip);
        public void Pause() => Write("pause", clip);
        public void PlayOneShot(AudioClip one) => Write("play", one);
        public static void PlayClipAtPoint(AudioClip one, Vector3 position, float volume) => Engine.Lines.Add("play " + one);
        void Write(string what, AudioClip one) => Engine.Lines.Add(what + " " + one + (mute ? " (muted)" : ""));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// Never returns max here; Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Engine.Assets.TryGetValue(path, out var o) ? o as T : null;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Engine.Lines.Add("open " + url);
        public static void Quit() => Engine.Quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Lines.Add("" + message);
    }

    // Saved as "key=value" lines in a file of the working folder, so settings outlive the program.
    public static class PlayerPrefs
    {
        public static string File = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        /// <summary>
        /// Writes the file only when Save is called; Unity also saves PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string id, double progress, Action<bool> callback) => Active.ReportProgress(id, progress, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string id, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class RawImage : Component
    {
        public Rect uvRect;
    }

    public class Image : Component
    {
        public Sprite overrideSprite;
    }

    public class Button : Component
    {
        public Image image = new Image();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.sceneToLoad = name;
    }
}
