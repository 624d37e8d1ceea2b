// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here. It holds only the
// members that the game's scripts, the example and the tests call, and PlayerLoop, the frame loop
// that Unity runs, for the host (the example or a test) to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object counts as null.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (!a && !b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Deep-copies the object with its children and components; references inside the copied
        /// hierarchy point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(null, map);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); o is Component && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(o);
                        if (value is Object && map.ContainsKey((Object)value))
                        {
                            f.SetValue(o, map[(Object)value]);
                        }
                        else if (value is Object[])
                        {
                            Array items = (Array)((Array)value).Clone();
                            for (int i = 0; i < items.Length; i++)
                            {
                                if (items.GetValue(i) is Object && map.ContainsKey((Object)items.GetValue(i)))
                                    items.SetValue(map[(Object)items.GetValue(i)], i);
                            }
                            f.SetValue(o, items);
                        }
                        else if (value is Events.UnityEvent)
                        {
                            f.SetValue(o, new Events.UnityEvent());
                        }
                    }
                }
            }
            PlayerLoop.Refresh(copy);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            PlayerLoop.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>
        /// A Component passed here throws InvalidCastException, whereas Unity keeps the component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject gets a
            // plain Transform.
            Add(new RectTransform());
            PlayerLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            PlayerLoop.Refresh(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// The object's own component is returned here even when the object is inactive, while
        /// Unity returns a component only from an active GameObject.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.active)
                    found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Add(component);
            PlayerLoop.Refresh(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            // Names are matched whole here; Unity treats a name containing a slash as a path
            // through the hierarchy.
            return PlayerLoop.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.components.Clear();
            map[this] = copy;
            foreach (Component component in components)
            {
                Component c = (Component)component.Copy();
                c.awoken = c.enabledCalled = c.started = false;
                copy.Add(c);
                map[component] = c;
            }
            copy.transform.parent = parent;
            copy.transform.children = new List<Transform>();
            if (parent != null)
                parent.children.Add(copy.transform);
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, enabledCalled, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal object Copy()
        {
            return MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartRoutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPosition;
        internal List<Transform> children = new List<Transform>();
        public Vector3 forward = Vector3.forward;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; internal set; }

        // Its children, as in Unity.
        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        public Vector3 position
        {
            // Only parent positions are added here; Unity's world position also applies the
            // parents' rotation and scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            Vector3 right = Vector3.Cross(new Vector3(0, 1, 0), forward).normalized;
            position += right * translation.x + Vector3.Cross(forward, right) * translation.y + forward * translation.z;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
                position = world;
            PlayerLoop.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here anchoredPosition is a field of its own that moves nothing, whereas in Unity setting
        /// it moves the RectTransform.
        /// </summary>
        public Vector2 anchoredPosition;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The frame loop of the engine. RunFrame runs one frame: Start, FixedUpdate, the physics
    /// messages, Update, coroutines, LateUpdate, then destroys and a pending scene load.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static string pendingScene;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;

        // Set by Application.Quit: the host stops running frames.
        public static bool quit;

        public static void ReleaseKey(KeyCode key)
        {
            released.Add(key);
        }

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<Coroutine> waiting = routines.ToList();
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs once per frame here whatever the frame length, while Unity runs it
            // at a fixed step, zero or more times a frame.
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            foreach (Coroutine c in waiting)
            {
                if (!c.owner.enabledCalled)
                    routines.Remove(c);
                else if (routines.Contains(c) && Time.time >= c.resumeAt)
                    Step(c);
            }
            Broadcast("LateUpdate");
            foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.time).ToList())
            {
                doomed.Remove(d);
                Kill(d.Key);
            }
            released.Clear();
            if (pendingScene != null)
                Load();
        }

        static List<MonoBehaviour> Live()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabledCalled).ToList();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.enabledCalled)
                    Send(b, message);
            }
        }

        // Calls the named message on every active script of the object.
        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (b.enabledCalled)
                    Send(b, message, arg);
            }
        }

        // Finds the message by name, private ones too, as Unity does; an exception is logged.
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            string key = b.GetType().FullName + "." + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
                methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                if (method != null)
                    method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
                routines.Remove(c);
            else
                c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds ? ((WaitForSeconds)c.routine.Current).seconds : 0);
        }

        // Runs Awake and OnEnable, or OnDisable, for the object and its children as their
        // activeInHierarchy now stands.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.GetComponents<Component>())
                Refresh(c);
            foreach (Transform child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        internal static void Refresh(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            bool on = c.gameObject.activeInHierarchy;
            if (loading || b == null)
                return;
            if (on && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (on != b.enabledCalled)
            {
                b.enabledCalled = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        static void Kill(Object obj)
        {
            GameObject go = obj as GameObject;
            if (!go)
            {
                obj.destroyed = true;
                return;
            }
            go.active = false;
            Refresh(go);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            Bury(go);
        }

        static void Bury(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                Bury(child.gameObject);
        }

        static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Kill(go);
            loading = true;
            try
            {
                SceneManagement.SceneManager.builders[scene]();
            }
            finally
            {
                loading = false;
            }
            Application.loadedLevelName = scene;
            Time.timeSinceLevelLoad = 0;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
                Refresh(go);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(Dot(this, this)); }
        }

        public Vector3 normalized
        {
            // A zero vector gives NaN components here; Unity returns the zero vector.
            get { return this * (1 / magnitude); }
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public static class Time
    {
        // Frame time times timeScale.
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float timeSinceLevelLoad { get; internal set; }
        internal static float time;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        // True in the frame in which the host released the key.
        public static bool GetKeyUp(KeyCode key)
        {
            return PlayerLoop.released.Contains(key);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, one "kind, key, value" line a key, so
    /// progress survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(loadedFrom) ? File.ReadAllLines(loadedFrom) : new string[0])
                    {
                        string[] p = line.Split(new[] { '\t' }, 3);
                        values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[0] == "float" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each Set rewrites the whole file at once; Unity writes prefs to disk on
            // PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(FilePath, values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Reads Resources/<path>.* beside the program.
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class Application
    {
        // A setting: where PlayerPrefs are kept.
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
        public static readonly string identifier = "com.studio.game";

        public static string loadedLevelName { get; internal set; }

        public static void OpenURL(string url)
        {
            // Only logs here; Unity opens the URL.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            // Only logs and tells the host to stop running frames; Unity ends the application.
            PlayerLoop.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
            Console.WriteLine("Ray from " + start + " along " + dir);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        // The shape is a sphere of this radius around the object's position.
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Transform transform { get; internal set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        // The nearest active collider within maxDistance; one the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 oc = origin - c.transform.position;
                float b = Vector3.Dot(oc, d), q = Vector3.Dot(oc, oc) - c.radius * c.radius, disc = b * b - q;
                float t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
                if (q >= 0 && disc >= 0 && t >= 0 && t <= maxDistance)
                {
                    maxDistance = t;
                    hitInfo.transform = c.transform;
                }
            }
            return hitInfo.transform != null;
        }

        // After FixedUpdate: pairs that start to overlap get OnTriggerEnter when one is a trigger,
        // else OnCollisionEnter.
        internal static void Step()
        {
            Collider[] live = Object.FindObjectsOfType<Collider>();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < live.Length; i++)
            {
                for (int j = i + 1; j < live.Length; j++)
                {
                    // Any two overlapping colliders get messages here, while Unity sends them only
                    // when a Rigidbody is involved; there are no Stay or Exit messages.
                    if (Vector3.Distance(live[i].transform.position, live[j].transform.position) < live[i].radius + live[j].radius)
                        now.Add(Tuple.Create(live[i], live[j]));
                }
            }
            foreach (Tuple<Collider, Collider> pair in now.Except(touching).ToList())
            {
                Collider a = pair.Item1, b = pair.Item2;
                if (a.isTrigger || b.isTrigger)
                {
                    PlayerLoop.Send(a.gameObject, "OnTriggerEnter", b);
                    PlayerLoop.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    PlayerLoop.Send(a.gameObject, "OnCollisionEnter", new Collision { transform = b.transform });
                    PlayerLoop.Send(b.gameObject, "OnCollisionEnter", new Collision { transform = a.transform });
                }
            }
            touching = now;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when the clip ends;
        /// PlayOneShot plays nothing here.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
