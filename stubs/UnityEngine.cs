// Stand-in for the Unity engine: only the members that the game's scripts call, plus Engine, the frame
// loop that the host (example/) and the tests drive. It is not Unity: no rendering, and physics is a
// body moving by its velocity; touches and taps are handed in by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies only the original's own components, each as a shallow MemberwiseClone, and no
        /// child objects; Unity's Instantiate clones the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject go = new GameObject(original.name + "(Clone)") { tag = original.tag };
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component copy = c.Copy(go);
                go.components.Add(copy);
                Engine.Awake(copy);
            }
            return go;
        }

        /// <summary>
        /// Only the given object leaves, at the end of the frame. Children of a destroyed
        /// GameObject stay in Engine.Objects and no OnDestroy runs, whereas Unity destroys the
        /// children and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() => Engine.Components.OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag is set that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// Only flips the flag: no OnEnable or OnDisable runs, and components on an inactive object
        /// were woken when added, where Unity waits for the first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            // A RectTransform takes the place of the plain Transform, as on a UI object.
            if (c is Transform t)
            {
                t.SetParent(transform.parent);
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (c is TextMesh)
            {
                AddComponent<Renderer>();
            }
            Engine.Awake(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is a plain field, so moving a parent moves no children and SetParent changes no
        /// coordinates; in Unity, world position follows the parent chain.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public void SetParent(Transform parent) => this.parent = parent;

        public void Rotate(float x, float y, float z) => rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(x, y, z));
    }

    public class RectTransform : Transform { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 1;
        public Color backgroundColor;

        public static Camera main => Engine.Components.OfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float height = 2f * orthographicSize;
            return transform.position + new Vector3((p.x - 0.5f) * height * aspect, (p.y - 0.5f) * height, p.z);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>
    /// Holds Euler angles, in 0..360; the game turns in z only.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        public static Quaternion Euler(Vector3 v) => Euler(v.x, v.y, v.z);
        static float Wrap(float a) => (a % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color Lerp(Color c1, Color c2, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(c1.r + (c2.r - c1.r) * t, c1.g + (c2.g - c1.g) * t, c1.b + (c2.b - c1.b) * t, c1.a + (c2.a - c1.a) * t);
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Random
    {
        static System.Random draw = new System.Random();

        public static void InitState(int seed) => draw = new System.Random(seed);

        public static float Range(float min, float max) => min + (max - min) * (float)(draw.Next() / (double)(int.MaxValue - 1));

        public static int Range(int min, int max) => draw.Next(min, max);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Range(hueMin, hueMax) * 6, s = Range(saturationMin, saturationMax), v = Range(valueMin, valueMax);
            Func<float, float> channel = n =>
            {
                float k = (n + h) % 6;
                return v - v * s * Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1));
            };
            return new Color(channel(5), channel(3), channel(1), 1);
        }
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts exactly 0.02 s times timeScale, unlike Unity's varying deltaTime.
        /// fixedDeltaTime cannot be set here, while Unity allows it.
        /// </summary>
        public static float deltaTime => Engine.fixing ? fixedDeltaTime : Engine.delta;
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)Engine.clock;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>
        /// The key and mouse flags last a single Engine.Frame, and the button number is ignored.
        /// Unity's GetKey stays true while the key is held, and its GetMouseButtonDown tells
        /// buttons apart.
        /// </summary>
        public static bool GetKey(KeyCode key) => Engine.key == key;
        public static bool GetMouseButtonDown(int button) => Engine.down;
        public static bool GetMouseButtonUp(int button) => Engine.up;
    }

    /// <summary>
    /// Values live only in Engine.Prefs while the process runs; Unity's PlayerPrefs are saved
    /// between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Engine.Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Engine.Prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => Engine.Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Engine.Prefs[key] = value;
        public static void DeleteAll() => Engine.Prefs.Clear();
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Plays no sound and only logs the clip name.
        /// </summary>
        public void Play() => Engine.Log("audio: " + clip.name);
    }

    /// <summary>
    /// Here there is no gravity and no collision, and velocity changes only through AddForce or
    /// direct assignment. A Unity Rigidbody2D falls under gravity by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity = velocity + force * Time.fixedDeltaTime;
    }

    /// <summary>
    /// Detects nothing on its own: OnTriggerEnter2D arrives only through Engine.Touch.
    /// </summary>
    public class Collider2D : Behaviour { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
    }

    public class HideInInspector : Attribute { }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
    }

    /// <summary>
    /// The host's side of the engine: scenes, prefabs, the frame loop, input, and what was said.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Said = new List<string>();
        public static readonly SortedDictionary<string, object> Prefs = new SortedDictionary<string, object>();
        internal static readonly List<string> Names = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Component> awaiting = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static string current, pending;
        internal static double clock;
        static double gathered;
        internal static float delta;
        internal static bool fixing, down, up;
        static bool building;
        internal static KeyCode key;

        public static IEnumerable<Component> Components => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);

        /// <summary>
        /// The build index of a scene is the order in which it was registered.
        /// </summary>
        public static void Register(string name, Action build)
        {
            if (!builders.ContainsKey(name))
            {
                Names.Add(name);
            }
            builders[name] = build;
        }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name) { prefab = true };
            Objects.Remove(go);
            return go;
        }

        public static void Press() => down = true;
        public static void Release() => up = true;
        public static void Hold(KeyCode held) => key = held;
        public static void Tap(GameObject go) => Send(go, "OnMouseDown");

        public static void Touch(GameObject a, GameObject b)
        {
            Send(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
            Send(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
        }

        public static void Log(string line)
        {
            Said.Add(line);
            Console.WriteLine(line);
        }

        public static void Frame()
        {
            delta = 0.02f * Time.timeScale;
            clock += 0.02 * Time.timeScale;
            gathered += 0.02 * Time.timeScale;
            foreach (MonoBehaviour b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            for (; gathered >= 0.02 - 1e-9; gathered -= 0.02)
            {
                fixing = true;
                foreach (MonoBehaviour b in Scripts().Where(b => b.started))
                {
                    Call(b, "FixedUpdate");
                }
                fixing = false;
                foreach (Rigidbody2D body in Components.OfType<Rigidbody2D>().ToList())
                {
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                }
            }
            foreach (MonoBehaviour b in Scripts().Where(b => b.started))
            {
                Call(b, "Update");
            }
            foreach (Coroutine r in routines.Where(r => r.until <= clock).ToList())
            {
                Step(r);
            }
            down = up = false;
            key = KeyCode.None;
            foreach (Object o in doomed)
            {
                if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                }
                Objects.Remove(o as GameObject);
            }
            doomed.Clear();
            routines.RemoveAll(r => !Objects.Contains(r.owner.gameObject));
            if (pending != null)
            {
                Build();
            }
        }

        static void Build()
        {
            Objects.Clear();
            routines.Clear();
            current = pending;
            pending = null;
            building = true;
            builders[current]();
            building = false;
            foreach (Component c in awaiting.ToList())
            {
                Call(c, "Awake");
            }
            awaiting.Clear();
        }

        /// <summary>
        /// A scene's scripts wake once the scene is built, with their fields set; others at once.
        /// </summary>
        internal static void Awake(Component c)
        {
            if (building)
            {
                awaiting.Add(c);
            }
            else if (!c.gameObject.prefab)
            {
                Call(c, "Awake");
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.until = clock + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        static List<MonoBehaviour> Scripts() => Components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static void Send(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, method, args);
            }
        }

        static void Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = Engine.Names[sceneBuildIndex];
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.current, buildIndex = Engine.Names.IndexOf(Engine.current) };
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
