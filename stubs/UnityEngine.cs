// Stand-in for the Unity engine's objects and player loop: only the members the game's scripts call,
// plus Engine, the loop that the start and the tests drive. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.IsDestroyed;

        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Only a GameObject can be cloned. A component throws InvalidCastException, where Unity
        /// copies its object and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Clone();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)(Object)((GameObject)(Object)original).Clone();

        /// <summary>
        /// Destruction is immediate, not deferred to the end of the frame as in Unity. A destroyed
        /// component gets no OnDestroy, unlike in Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.Attach(null);
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).keep = true;

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.objects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included, whereas Unity's parameterless call skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// A tag that is not defined just finds nothing here, where Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                // Fields are copied shallowly, so references into the original hierarchy still
                // point there, whereas Unity remaps them to the copies.
                Component cc = c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.Attach(copy.transform);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
            {
                Engine.Send(b, "OnDestroy");
            }
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool IsDestroyed => destroyed || gameObject.destroyed;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// The parent's rotation and scale are not applied, and rotation is not inherited, unlike
        /// Unity, where a child's local position and rotation are taken through its parent's.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Only direct children match by name, and a path such as "a/b" finds nothing, unlike in
        /// Unity.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.iterator == routine);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The player loop. Each Frame: time advances by 1 / targetFrameRate; Start for behaviours not yet
    /// started; Update; coroutines; OnTriggerEnter2D for colliders that began to overlap; OnGUI;
    /// end-of-frame coroutines; then a level asked for with Application.LoadLevel is loaded.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator iterator;
            public object wait;
            public float resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static string pendingLevel;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frameCount;

        /// <summary>Set by a frame that ended by loading a scene, whose objects have not yet run a frame.</summary>
        public static bool sceneLoaded;

        public static void RegisterScene(string sceneName, Action build) => scenes[sceneName] = build;

        /// <summary>Destroys the scene's objects, all but those kept with DontDestroyOnLoad, and builds the named scene.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
            {
                Object.Destroy(go);
            }
            scenes[sceneName]();
        }

        /// <summary>Forgets every object, time, coroutine and the in-memory PlayerPrefs, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            routines.Clear();
            touching.Clear();
            pendingLevel = null;
            Time.time = 0f;
            PlayerPrefs.Reload();
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += Time.deltaTime)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            sceneLoaded = false;
            // deltaTime is fixed rather than measured: with the default 60 it is 1/60 s. A zero or
            // negative targetFrameRate also gives 60, where Unity's default is -1.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            GUI.labels.Clear();

            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                Send(b, "Update");
            }
            Resume(false);
            // Trigger messages come after Update and coroutines, whereas Unity sends them in its
            // physics step, before Update.
            Triggers();
            foreach (MonoBehaviour b in Behaviours())
            {
                Send(b, "OnGUI");
            }
            Resume(true);

            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
                sceneLoaded = true;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator iterator)
        {
            Routine r = new Routine { owner = owner, iterator = iterator };
            if (Step(r))
            {
                routines.Add(r);
            }
        }

        static bool Step(Routine r)
        {
            if (!r.iterator.MoveNext())
            {
                return false;
            }
            r.wait = r.iterator.Current;
            r.frame = frameCount;
            if (r.wait is WaitForSeconds w)
            {
                r.resumeAt = Time.time + w.seconds;
            }
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r))
                {
                    continue;
                }
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                bool ready = endOfFrame
                    ? r.wait is WaitForEndOfFrame
                    : r.wait is WaitForSeconds ? Time.time >= r.resumeAt : !(r.wait is WaitForEndOfFrame) && r.frame < frameCount;
                if (ready && !Step(r))
                {
                    routines.Remove(r);
                }
            }
        }

        static void Triggers()
        {
            Collider2D[] colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.bounds.Intersects(b.bounds))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        SendTrigger(a, b);
                        SendTrigger(b, a);
                    }
                }
            }
            touching = now;
        }

        static void SendTrigger(Collider2D to, Collider2D other)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(b, "OnTriggerEnter2D", other);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!b || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    args.Select(a => a.GetType()).ToArray(), null);
                messages[(type, message)] = method;
            }
            // An exception from a message propagates and ends the frame, whereas Unity logs it and
            // goes on.
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        internal static void Reload() => values = null;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static int targetFrameRate = 60;

        /// <summary>The game targets Android alone.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The environment variable PERSISTENT_DATA_PATH points it at another folder.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string sceneName) => Engine.pendingLevel = sceneName;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
        /// <summary>
        /// The max is never returned here, though Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
