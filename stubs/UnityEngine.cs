// Stand-in for the Unity engine, which can't be had here: only the members the scripts call, plain,
// with the engine's loop, coroutines, scene loading, a sphere-only physics and PlayerPrefs in memory.
// Engine is the host's part: it registers the build list and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool (Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// Takes effect at once and leaves the object's children alive. Unity destroys at the end
        /// of the frame and takes the whole hierarchy with it.
        /// </summary>
        public static void Destroy (Object obj) {
            obj.destroyed = true;
            if (obj is GameObject go) {
                Engine.objects.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
            }
        }

        public static void DestroyImmediate (Object obj) => Destroy(obj);

        /// <summary>
        /// Only a GameObject is accepted here. Unity also takes a component and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad (Object target) => ((GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T> () where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().Where(c => c).ToArray();

        public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        /// <summary>
        /// Any string is accepted here. Unity throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject (string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active => activeSelf;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive (bool value) => activeSelf = value;

        /// <summary>
        /// Awake waits for the next Engine.Wake here. Unity calls it during AddComponent on an
        /// active object.
        /// </summary>
        public T AddComponent<T> () where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T> () where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Compares the whole name only. Unity also takes a path with slashes.
        /// </summary>
        public static GameObject Find (string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T> () where T : class => gameObject.GetComponent<T>();

        public T GetComponentInParent<T> () where T : class {
            for (Transform t = transform; t != null; t = t.parent) {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
    }

    public class MonoBehaviour : Component {
        internal bool awake, started;

        public void StartCoroutine (IEnumerator routine) => Engine.Step(this, routine);
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        /// <summary>
        /// A zero vector divides by zero and gives NaN parts. Unity gives the zero vector.
        /// </summary>
        public Vector3 normalized => this / magnitude;

        public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator / (Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString () => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis (float angle, Vector3 axis) {
            double half = angle % 360 * Math.PI / 360;
            Vector3 v = axis.normalized * (float)Math.Sin(half);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler (Vector3 e) => AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, Vector3.forward);

        public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator * (Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public class Transform : Component {
        /// <summary>
        /// A world position that stays put when the parent moves. In Unity, children move with
        /// their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 forward => rotation * Vector3.forward;

        public void RotateAround (Vector3 point, Vector3 axis, float angle) {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class Camera : Component {
        /// <summary>
        /// The viewport x and y and the field of view are ignored, so the point always lies on the
        /// forward line. Unity spreads it across the view.
        /// </summary>
        public Vector3 ViewportToWorldPoint (Vector3 position) => transform.position + transform.forward * position.z;
    }

    // A sphere of radius around its object.
    public class Collider : Component {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public struct RaycastHit {
        public Collider collider;
        public float distance;
    }

    public static class Physics {
        // The nearest active collider the ray enters within maxDistance; one that holds the origin is passed over.
        public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
                Vector3 oc = c.transform.position - origin;
                float along = Vector3.Dot(oc, d), r2 = c.radius * c.radius, dist2 = Vector3.Dot(oc, oc), off2 = dist2 - along * along;
                if (dist2 <= r2 || along < 0 || off2 > r2) continue;
                float at = along - (float)Math.Sqrt(r2 - off2);
                if (at <= maxDistance && at < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = at };
            }
            return hitInfo.collider != null;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object {
        public float length;
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1;

        // There is no speaker: playing prints the clip's name.
        public void Play () => Console.WriteLine("Sound: " + clip?.name);
    }

    public static class Time {
        public static float deltaTime => Engine.step;
        public static float time => Engine.frame * Engine.step;
        public static int frameCount => Engine.frame;
    }

    public static class PlayerPrefs {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt (string key, int value) => values[key] = value;
        public static bool HasKey (string key) => values.ContainsKey(key);
        public static void DeleteAll () => values.Clear();
    }

    public static class Debug {
        public static void Log (object message) => Console.WriteLine(message);
    }

    public static class Application {
        /// <summary>
        /// Ends the process at once, tests included. Unity ignores Quit in the editor.
        /// </summary>
        public static void Quit () => Environment.Exit(0);

        // There is no browser here: the address is printed.
        public static void OpenURL (string url) => Console.WriteLine("Open URL: " + url);
    }

    // The host's part of the engine: the build list, the frame loop and the scene loads.
    public static class Engine {
        public const float step = 1 / 50f;
        public static int frame;
        public static string sceneName;
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static int pendingScene = -1;

        internal static void LoadAtEndOfFrame (int index) => pendingScene = index;
        /// <summary>
        /// An unknown name gives -1, so nothing loads and nothing is logged. Unity logs an error.
        /// </summary>
        internal static void LoadAtEndOfFrame (string name) => pendingScene = scenes.FindIndex(s => s.name == name);

        // Destroys every object, kept ones too, as a new run of the program starts with none.
        public static void Reset () {
            foreach (GameObject o in objects.ToArray()) Object.Destroy(o);
            routines.Clear();
            overlaps.Clear();
            pendingScene = -1;
        }

        public static void Frame () {
            frame++;
            Wake();
            Triggers();
            foreach (MonoBehaviour b in Scripts(b => true)) Send(b, "Update");
            foreach (var r in routines.ToArray()) {
                if (r.frame > frame) continue;
                routines.Remove(r);
                if (r.owner && r.owner.gameObject.activeInHierarchy) Step(r.owner, r.routine);
            }
            if (pendingScene >= 0) Load();
        }

        static void Load () {
            var scene = scenes[pendingScene];
            pendingScene = -1;
            foreach (GameObject o in objects.ToArray()) if (!o.kept) Object.Destroy(o);
            sceneName = scene.name;
            scene.build();
            Wake();
        }

        // Awake for each script not yet awake, the whole scene's first, then Start before the first Update.
        static void Wake () {
            foreach (MonoBehaviour b in Scripts(b => !b.awake)) { b.awake = true; Send(b, "Awake"); }
            foreach (MonoBehaviour b in Scripts(b => !b.started)) { b.started = true; Send(b, "Start"); }
        }

        // Runs a coroutine up to its next yield and books when it goes on.
        internal static void Step (MonoBehaviour owner, IEnumerator routine) {
            if (!routine.MoveNext()) return;
            int frames = routine.Current is WaitForSeconds w ? Math.Max(1, (int)Math.Ceiling(w.seconds / step - 0.001)) : 1;
            routines.Add((owner, routine, frame + frames));
        }

        static IEnumerable<MonoBehaviour> Scripts (Func<MonoBehaviour, bool> which) {
            foreach (GameObject o in objects.ToArray())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                    if (b && o.activeInHierarchy && which(b)) yield return b;
        }

        static void Send (MonoBehaviour b, string message, params object[] args) {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length) m.Invoke(b, args);
        }

        // Calls OnTriggerEnter / OnTriggerExit on a trigger's scripts when another collider starts or stops overlapping it.
        static void Triggers () {
            // No Rigidbody is needed here, and only the trigger's own scripts are told. Unity
            // needs a Rigidbody on one side and tells both objects.
            Collider[] all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>(
                from t in all where t.isTrigger
                from c in all where c != t && (c.transform.position - t.transform.position).magnitude < t.radius + c.radius
                select (t, c));
            foreach (var (t, c) in now.Except(overlaps)) Tell(t, "OnTriggerEnter", c);
            foreach (var (t, c) in overlaps.Except(now)) if (t && t.gameObject.activeInHierarchy) Tell(t, "OnTriggerExit", c);
            overlaps = now;
        }

        static void Tell (Collider trigger, string message, Collider other) {
            foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(b, message, other);
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene (int sceneBuildIndex) => Engine.LoadAtEndOfFrame(sceneBuildIndex);
        public static void LoadSceneAsync (int sceneBuildIndex) => Engine.LoadAtEndOfFrame(sceneBuildIndex);
        public static void LoadSceneAsync (string sceneName) => Engine.LoadAtEndOfFrame(sceneName);
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction ();

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener (UnityAction call) => listeners.Add(call);
        public void Invoke () { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text;
    }

    public class Image : MonoBehaviour {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
