// Stand-in for the Unity engine (not rebuilt) and its UI, SceneManagement and Standard Assets
// namespaces: only what the scripts call. Messages are found by name; Time.Run plays fixed frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";
        internal bool gone;
        public static implicit operator bool(Object o) => o is not null && !o.gone;
        public override string ToString() => $"{name} ({GetType().FullName})";
        internal static IEnumerable<T> Active<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>());
        public static T FindObjectOfType<T>() where T : Component => Active<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            copy.name += "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
            // The clone is always made active and awoken here, while Unity gives a clone its
            // original's active state, so an inactive prefab gives an inactive clone there.
            copy.self = false;
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, self = s.self };
            g.transform.position = s.transform.position;
            g.transform.localScale = s.transform.localScale;
            g.transform.parent = parent;
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.comps)
            {
                var n = (Component)c.MemberwiseClone();
                n.gameObject = g;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var t in s.transform.children.ToList()) Copy(t.gameObject, g.transform, map);
            return g;
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> all = new();
        public readonly Transform transform = new();
        public string tag = "Untagged";
        internal readonly List<Component> comps = new();
        internal bool self = true;

        public GameObject(string name = "")
        {
            this.name = name;
            transform.gameObject = this;
            all.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool on)
        {
            if (self == on) return;
            bool was = activeInHierarchy;
            self = on;
            if (was != activeInHierarchy) Notify(on);
        }

        void Notify(bool on)
        {
            foreach (var m in comps.OfType<MonoBehaviour>().ToList()) m.Enable(on);
            foreach (var t in transform.children.ToList()) if (t.gameObject.self) t.gameObject.Notify(on);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            if (activeInHierarchy && c is MonoBehaviour m) m.Enable(true);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => !activeInHierarchy ? default :
            comps.OfType<T>().Concat(transform.children.Select(t => t.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);

        /// <summary>
        /// Components without the method are skipped silently, unlike Unity, whose SendMessage by
        /// default logs an error when no component receives it.
        /// </summary>
        public void SendMessage(string method, params object[] args)
        {
            foreach (var m in comps.OfType<MonoBehaviour>().ToList()) m.Call(method, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = Vector3.one;
        internal readonly List<Transform> children = new();
        Transform up;
        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }
    }

    public class MonoBehaviour : Component
    {
        bool awoken;
        internal bool started;

        internal void Enable(bool on)
        {
            if (on && !awoken) { awoken = true; Call("Awake"); }
            Call(on ? "OnEnable" : "OnDisable");
        }

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        public void Invoke(string method, float delay) => Time.At(this, delay, () => Call(method));
        public void StartCoroutine(IEnumerator routine) => Step(routine);
        void Step(IEnumerator routine)
        {
            // A yield of null, or of anything other than WaitForSeconds, resumes in the same
            // frame's due list, while Unity resumes it on the next frame; deactivating the object
            // does not stop it here, though in Unity it does.
            if (routine.MoveNext()) Time.At(this, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine));
        }
        public static void print(object message) => Debug.Log(message);
    }

    public static class Time
    {
        public const float step = 0.02f;
        static int frame;
        static readonly List<(int at, MonoBehaviour by, Action act)> due = new();
        public static float time => frame * step;
        internal static void At(MonoBehaviour by, float delay, Action act) => due.Add((frame + (int)Math.Round(delay / step), by, act));

        /// <summary>Plays the frames of the given seconds: taps, Start, Update, then due Invokes and coroutines.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / step); n > 0; n--)
            {
                frame++;
                if (Input.down && Physics.Raycast(new Ray { origin = Input.mousePosition }, out var hit))
                    hit.collider.gameObject.SendMessage("OnMouseDown");
                var live = Object.Active<MonoBehaviour>().ToList();
                foreach (var b in live) if (!b.started && b) { b.started = true; b.Call("Start"); }
                foreach (var b in live) if (b && b.gameObject.activeInHierarchy) b.Call("Update");
                Input.down = false;
                for (int i; (i = due.FindIndex(d => d.at <= frame)) >= 0;)
                {
                    var d = due[i];
                    due.RemoveAt(i);
                    if (d.by) d.act();
                }
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new() { r = v.x, g = v.y, b = v.z, a = v.w };
    }

    public struct Color
    {
        public float r, g, b, a;
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) => down && button == 0;
        /// <summary>The host's tap: the button is down for the next frame at this point.</summary>
        public static void Tap(Vector3 at) { mousePosition = at; down = true; }
    }

    public struct Ray { public Vector3 origin; }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Camera : Component
    {
        /// <summary>
        /// The screen point comes back as the ray origin unchanged, while Unity projects screen
        /// pixels through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 point) => new() { origin = point };
    }

    public static class Physics
    {
        /// <summary>Hits the first active Collider whose box (position, sized by localScale) holds the ray's x, y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Unity casts a 3D ray along its direction against collider shapes; this stub ignores
            // direction and z.
            hit = new RaycastHit
            {
                collider = Object.Active<Collider>().FirstOrDefault(c =>
                    Math.Abs(ray.origin.x - c.transform.position.x) <= c.transform.localScale.x / 2
                    && Math.Abs(ray.origin.y - c.transform.position.y) <= c.transform.localScale.y / 2)
            };
            return hit.collider != null;
        }
    }

    public class Collider : Component { }
    public class Collider2D : Component { }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class WaitForSeconds { public float seconds; public WaitForSeconds(float s) { seconds = s; } }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public void Play() => Debug.Log($"sound: {name} plays {clip?.name ?? "no clip"} at volume {volume}");
        public void Stop() => Debug.Log($"sound: {name} stops");
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static Color ambientSkyColor;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, unlike Unity's PlayerPrefs, which persist between runs.
        /// </summary>
        static readonly Dictionary<string, int> saved = new();
        public static int GetInt(string key, int defaultValue) => saved.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public float fillAmount; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static string active = "";
        /// <summary>The host builds a scene here, as the engine loads its file.</summary>
        public static Action<string> sceneLoaded;
        public static Scene GetActiveScene() => new() { name = active };

        public static void LoadScene(string name)
        {
            // The load finishes inside the call, while Unity completes LoadScene in the next
            // frame; objects are marked gone without any OnDestroy call.
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) g.SetActive(false);
            foreach (var g in GameObject.all) { g.gone = true; g.comps.ForEach(c => c.gone = true); }
            GameObject.all.Clear();
            active = name;
            sceneLoaded?.Invoke(name);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput { }
namespace UnityStandardAssets.Vehicles.Bike { }
