// Stand-in for the Unity engine (UnityEngine), which cannot be had here: game objects, components
// and transforms, Awake, Start, Update and coroutines run by Engine's frames, and the few value
// types and services the scripts call. Nothing is rendered and no sound is made.
using System.Collections;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            GameObject clone = original.Clone(parent);
            if (worldPositionStays) clone.transform.position = original.transform.position;
            return clone;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only game objects are queued: a component passed here stays, where Unity would
            // remove it from its object.
            if (obj is GameObject go) Engine.pendingDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go) go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject or an asset type gives an
            // empty array, where Unity finds them.
            return Engine.components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || ((a is null || a.destroyed) && (b is null || b.destroyed));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        internal bool activeState = true;
        internal bool kept;
        internal List<Component> parts = new List<Component>();

        public GameObject(string name) : this()
        {
            this.name = name;
            transform = Attach(new RectTransform());
        }

        private GameObject()
        {
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeState;

        public bool activeInHierarchy => activeState && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable runs, as Unity would call.
            activeState = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return parts.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                // Inactive children are searched too; Unity's call without arguments skips
                // components on inactive objects.
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        // Awake runs at once, as the engine does for an active object.
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs here even on an inactive object, such as a card under the inactive prefab
            // holder; Unity waits until the object becomes active.
            T part = Attach(new T());
            Engine.Call(part, "Awake");
            return part;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here; Unity throws for a tag not defined in the project.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        private T Attach<T>(T part) where T : Component
        {
            part.gameObject = this;
            parts.Add(part);
            Engine.components.Add(part);
            return part;
        }

        // Copies this object, its components and its children under parent; the copies then wake.
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject { name = name, tag = tag, activeState = activeState };
            foreach (Component part in parts) copy.Attach(part.Copy());
            copy.transform = (Transform)copy.parts[0];
            copy.transform.Reparent(parent);
            foreach (Transform child in transform) child.gameObject.Clone(copy.transform);
            foreach (Component part in copy.parts) Engine.Call(part, "Awake");
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the named IEnumerator method of this script as a coroutine, at once up to its first yield.
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Starts even on an inactive object and returns no Coroutine handle; Unity refuses an
            // inactive object and returns one.
            Engine.Step(new Engine.Routine { owner = this, body = (IEnumerator)method.Invoke(this, new[] { value }) });
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        // The world position: the parent's position plus the local one.
        public Vector3 position
        {
            // Only parent positions add up; Unity also applies the parents' rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        // Keeps the world position, as the engine's one-argument SetParent does.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Reparent(newParent);
            position = world;
        }

        internal void Reparent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    /// <summary>
    /// The engine's frame loop, as calls for the host.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<GameObject> pendingDestroy = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Func<bool>> tweens = new List<Func<bool>>();
        internal static string pendingScene;
        internal static float clock;
        private static int frame;
        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs frames of 1/60 s: Start where it is due, FixedUpdate, Update, tweens, coroutines,
        /// then the frame's destroys and scene load.
        /// </summary>
        public static void Run(int frames)
        {
            for (int n = 0; n < frames; n++)
            {
                EndOfFrame(); // what the host asked for between frames
                frame++;
                clock += Time.deltaTime;
                for (int i = 0; i < components.Count; i++)
                {
                    if (!components[i].started && Live(components[i]))
                    {
                        components[i].started = true;
                        Call(components[i], "Start");
                    }
                }
                List<Component> running = components.Where(c => c.started).ToList();
                foreach (Component c in running) if (Live(c)) Call(c, "FixedUpdate");
                foreach (Component c in running) if (Live(c)) Call(c, "Update");
                tweens.RemoveAll(tween => tween());
                foreach (Routine r in routines.ToList())
                {
                    // A routine stops only when its owner is destroyed; Unity also stops
                    // coroutines when their object is deactivated.
                    if (r.owner.destroyed) routines.Remove(r);
                    else if (clock >= r.resumeAt - 0.0001f && frame > r.frame) Step(r);
                }
                EndOfFrame();
            }
        }

        /// <summary>
        /// Clears every object, kept ones too, for a fresh scene of that name.
        /// </summary>
        public static void Clear(string sceneName)
        {
            foreach (GameObject go in objects.ToList()) Kill(go);
            pendingDestroy.Clear();
            routines.Clear();
            tweens.Clear();
            pendingScene = null;
            SceneManagement.SceneManager.active = sceneName;
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.frame = frame;
            // Any yield but WaitForSeconds resumes next frame, so WaitForEndOfFrame waits a whole
            // frame here, where Unity resumes it at the end of the same frame.
            r.resumeAt = r.body.Current is WaitForSeconds wait ? clock + wait.seconds : 0;
            routines.Add(r);
        }

        internal static void Call(Component part, string methodName)
        {
            Type type = part.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                method = part is MonoBehaviour ? type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) : null;
                methods[(type, methodName)] = method;
            }
            method?.Invoke(part, null);
        }

        private static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);
        }

        private static void EndOfFrame()
        {
            foreach (GameObject go in pendingDestroy.ToList()) Kill(go);
            pendingDestroy.Clear();
            if (pendingScene == null) return;
            SceneManagement.SceneManager.active = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Kill(go);
        }

        // Destroys the object and its children, which leave their parents.
        private static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (Transform child in go.transform) Kill(child.gameObject);
            go.transform.Reparent(null);
            foreach (Component part in go.parts)
            {
                part.destroyed = true;
                components.Remove(part);
            }
            objects.Remove(go);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0));
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            // Angles are kept as given: Euler(0, 0, -90) reads back -90 here, where Unity's
            // eulerAngles reads 270.
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Min(params float[] values)
        {
            // No values throws here, while Unity's gives 0.
            return values.Min();
        }

        // t is clamped to 0..1.
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        // Eases in and out: t is clamped to 0..1 and shaped by 3t² - 2t³.
        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return Lerp(from, to, t * t * (3f - 2f * t));
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        // The upper bound is left out.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s, so 60 frames make one second of game time; Unity
        /// measures each frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float fixedDeltaTime => 1f / 60f;
    }

    // Kept in memory for the process.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object value) ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) ? (string)value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true, since nothing plays; Unity's turns false when the clip ends.
            isPlaying = true;
        }
    }

    public class Animator : Behaviour
    {
        // The state last played.
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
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

    public class WaitForEndOfFrame
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
