// Stand-in for the Unity engine, not Unity: only the types and members the scripts call, a frame loop that the
// host steps (Host), blank placeholder assets (Resources) and sounds written on the console.
// Every GameObject carries a RectTransform, as UI objects do; rotation is kept but does not turn positions; Destroy acts at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // as in Unity, a destroyed object compares equal to null
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unity clones the original with its children and field values; this stub instead builds a
        /// new object from the prefab path the original was loaded with, so state set on the
        /// original is not copied.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => Resources.Build(original.prefab, original.name + "(Clone)");

        internal static List<Object> doomed = new List<Object>();
        public static void Destroy(Object obj) => doomed.Add(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
                return;
            if (obj is Component c)
            {
                Host.Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                    DestroyImmediate(child.gameObject);
                foreach (var component in go.components.ToArray())
                    DestroyImmediate(component);
                go.transform.p?.children.Remove(go.transform);
                GameObject.all.Remove(go);
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal string prefab;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<RectTransform>();
        }

        // a prefab asset: not in the scene
        internal GameObject(string name, string prefab)
        {
            this.name = name;
            this.prefab = prefab;
        }

        /// <summary>
        /// Only the flag changes here. Unlike Unity, no OnEnable or OnDisable is sent, and a
        /// behaviour added while inactive gets no Awake when its object is later activated.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), false);

        internal Component AddComponent(Type type, bool fill)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null)
                    AddComponent(r.type, false);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (fill)
                Resources.Fill(c);
            if (c is MonoBehaviour && activeInHierarchy)
                Host.Send(c, "Awake");
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// Inactive children are searched too, unlike Unity's GetComponentsInChildren without
        /// includeInactive, which skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().Concat(transform.children.SelectMany(t => t.GetComponentsInChildren<T>())).ToArray();
    }

    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;
        public Transform parent => p;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        public Vector3 position
        {
            get => p == null ? localPosition : p.position + Vector3.Scale(p.lossyScale, localPosition);
            set
            {
                if (p == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = p.lossyScale, d = value - p.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            p?.children.Remove(this);
            p = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
                position = pos;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Find(GetType(), methodName).Invoke(this, null), methodName);
        public void StopCoroutine(string methodName) => Coroutine.running.RemoveAll(c => c.owner == this && c.name == methodName);

        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = this, routine = routine, name = name };
            Coroutine.running.Add(co);
            co.Step();
            return co;
        }
    }

    public class Coroutine
    {
        internal static List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        float until;
        int frame;

        // runs to the next yield once its wait is over; ends with its object
        internal void Step()
        {
            if (owner == null || !owner.gameObject.activeInHierarchy)
                running.Remove(this);
            if (!running.Contains(this) || Time.frameCount < frame || Time.time < until)
                return;
            if (!routine.MoveNext())
            {
                running.Remove(this);
                return;
            }
            until = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            frame = Time.frameCount + 1;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }

    // The host's part: steps the frame loop by play time, far faster than real time.
    public static class Host
    {
        public static bool Quitted { get; internal set; }

        // a new scene: every object destroyed, time, keys and PlayerPrefs cleared
        public static void Reset()
        {
            foreach (var go in GameObject.all.ToArray())
                Object.DestroyImmediate(go);
            Object.doomed.Clear();
            Time.frameCount = 0;
            PlayerPrefs.values.Clear();
            Quitted = false;
        }

        public static void Press(KeyCode key) => Input.keys.Add(key);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Quitted; i--)
                Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Each("Start");
            // FixedUpdate runs exactly once per frame here, where Unity may run it zero or several
            // times in a frame to keep a fixed step.
            Each("FixedUpdate");
            Each("Update");
            foreach (var co in Coroutine.running.ToArray())
                co.Step();
            var doomed = Object.doomed.ToArray();
            Object.doomed.Clear();
            foreach (var obj in doomed)
                Object.DestroyImmediate(obj);
            Input.keys.Clear();
        }

        // Start once before a behaviour's first frame, the others on started ones
        static void Each(string message)
        {
            foreach (var go in GameObject.all.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour m && m != null && go.activeInHierarchy && m.started != (message == "Start"))
                    {
                        m.started = true;
                        Send(m, message);
                    }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            for (; type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null)
                    return m;
            }
            return null;
        }

        // a message to a behaviour; one that returns IEnumerator runs as a coroutine
        internal static void Send(Component c, string message)
        {
            var m = c is MonoBehaviour ? Find(c.GetType(), message) : null;
            if (m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine)
                ((MonoBehaviour)c).StartCoroutine(routine);
        }
    }

    public static class Resources
    {
        // what the scene's prefabs carry beside the class of their name, as the host's scenes hold them
        public static Dictionary<string, Type[]> PrefabComponents = new Dictionary<string, Type[]>();

        // no art exists: every asset is a blank placeholder
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(AudioClip))
                return (T)(Object)new AudioClip { name = path };
            if (string.IsNullOrEmpty(path))
                return null;
            // A path with no asset behind it still gives a blank object here, where Unity's
            // Resources.Load gives null; only an empty path gives null.
            return (T)(Object)new GameObject(path.Split('/').Last(), path);
        }

        internal static GameObject Build(string path, string name)
        {
            var go = new GameObject(name);
            var own = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(path.Split('/').Last())).FirstOrDefault(t => t != null && t.IsSubclassOf(typeof(MonoBehaviour)));
            foreach (var type in new[] { own }.Concat(PrefabComponents.GetValueOrDefault(path, Type.EmptyTypes)))
                if (type != null)
                    go.AddComponent(type, true);
            return go;
        }

        // public engine-object fields get blank children, as a prefab's would; arrays get six
        internal static void Fill(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (type != typeof(GameObject) && !type.IsSubclassOf(typeof(Component)) || f.GetValue(c) != null)
                    continue;
                var blanks = Array.CreateInstance(type, f.FieldType.IsArray ? 6 : 1);
                for (int i = 0; i < blanks.Length; i++)
                {
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    blanks.SetValue(type == typeof(GameObject) ? child : type.IsInstanceOfType(child.transform) ? child.transform : child.AddComponent(type, false), i);
                }
                f.SetValue(c, f.FieldType.IsArray ? blanks : blanks.GetValue(0));
            }
        }
    }

    // a silent clip of a fixed length, named by its path
    public class AudioClip : Object
    {
        public float length => 2;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        bool playing;
        float start;
        public bool isPlaying => playing && clip != null && (loop || Time.time < start + clip.length);

        public void Play()
        {
            playing = true;
            start = Time.time;
            Debug.Log($"♪ {clip.name} (volume {volume})");
        }

        public void PlayOneShot(AudioClip clip) => Debug.Log($"♪ {clip.name} (volume {volume})");
        public void Stop() => playing = false;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public class Animator : Component
    {
        /// <summary>
        /// Only logs: unlike Unity, no animation plays and no state changes.
        /// </summary>
        public void Play(string stateName) => Debug.Log($"{name} ▶ {stateName}");
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        public static BoxCollider2D[] OverlapPointAll(Vector2 point) => OverlapBoxAll(point, new Vector2(0, 0), 0);

        // angle is not used: the boxes are taken as upright
        public static BoxCollider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<BoxCollider2D>()).Where(c =>
            {
                Vector3 p = c.transform.position, s = c.transform.lossyScale;
                return Math.Abs(p.x - point.x) * 2 <= Math.Abs(c.size.x * s.x) + size.x && Math.Abs(p.y - point.y) * 2 <= Math.Abs(c.size.y * s.y) + size.y;
            }).ToArray();
        }
    }

    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// A fixed 0.02 s per frame, where Unity measures each frame's real length; so Host.Run(1)
        /// is exactly 50 frames and Time.time is frameCount times 0.02.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => frameCount * deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine($"{Time.time:0.00}s {message}");
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, where Unity reports the real screen size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool runInBackground;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.Quitted = true;
        }
    }

    // int values, kept for the run
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) => MathF.Sin(f);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    /// <summary>
    /// Record equality compares components exactly, where Unity's Vector3 == treats vectors within
    /// about 1e-5 of each other as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    /// <summary>
    /// Holds the Euler angles as given, where Unity stores x, y, z, w and gives eulerAngles back
    /// normalised to 0 to 360 degrees.
    /// </summary>
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
