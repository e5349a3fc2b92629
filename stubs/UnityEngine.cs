// Stand-in for the Unity engine (UnityEngine): a small scene of GameObjects, the behaviour life cycle
// driven by EngineLoop.Step, Resources, PlayerPrefs, JsonUtility and the other members the scripts call.
// It is not Unity; it only lets the project's scripts run outside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Only prefabs loaded through Resources can be copied, by running their builder; Unity's
        /// Instantiate also clones any other object.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject prefab = original as GameObject;
            if (prefab == null || prefab.builder == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject copy = prefab.builder();
            copy.name = prefab.name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Takes effect at once and sends only OnDisable, whereas Unity delays destruction to the
        /// end of the frame and also sends OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null || go.destroyed)
            {
                return;
            }
            EngineLoop.CallOnDisable(go);
            go.transform.parent = null;
            foreach (GameObject g in go.SelfAndDescendants())
            {
                g.destroyed = true;
                EngineLoop.objects.Remove(g);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> builder;      //prefab: builds a fresh copy
        private bool _activeSelf = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<RectTransform>();
            if (inScene)
            {
                EngineLoop.objects.Add(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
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
        /// Includes inactive descendants, unlike Unity, whose default skips objects that are not
        /// active.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return SelfAndDescendants().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        /// <summary>
        /// Turning an object on sends no OnEnable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!value)
            {
                EngineLoop.CallOnDisable(this);
            }
            _activeSelf = value;
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            // Matches the whole name only, whereas Unity's Find also accepts a '/'-separated path.
            return EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                received |= EngineLoop.Call(b, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject g in child.gameObject.SelfAndDescendants())
                {
                    yield return g;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.PendingInvoke { target = this, method = methodName, due = EngineLoop.time + time });
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return _parent; }
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            // worldPositionStays is ignored and localPosition stays as it was, whereas Unity with
            // true changes it to keep the world position.
            parent = p;
        }

        /// <summary>A direct child by name.</summary>
        public Transform Find(string n)
        {
            // Takes no '/' paths, which Unity's Find accepts.
            return children.FirstOrDefault(c => c.name == n);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// The engine's part: the objects of the scene and the frame step (Start, Update, due Invokes).
    /// </summary>
    public static class EngineLoop
    {
        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static double time;

        /// <summary>Empties the scene and the pending Invokes.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            time = 0;
        }

        /// <summary>The active objects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            List<MonoBehaviour> toStart;
            while ((toStart = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in toStart)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.gameObject.activeInHierarchy)
                {
                    Call(b, "Update", null);
                }
            }
            PendingInvoke due;
            while ((due = invokes.FirstOrDefault(i => i.due <= time + 0.0001)) != null)
            {
                invokes.Remove(due);
                if (!due.target.gameObject.destroyed && !Call(due.target, due.method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + due.target.GetType().Name + "." + due.method + " couldn't be called.");
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void CallOnDisable(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
                {
                    Call(b, "OnDisable", null);
                }
            }
        }

        /// <summary>Calls a method by name, as Unity's messages do; false when the script has none.</summary>
        internal static bool Call(MonoBehaviour target, string methodName, object value)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime;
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
    }

    public static class Application
    {
        /// <summary>Set by the example and the tests.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistentData");
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>Kept in memory only.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class JsonUtility
    {
        private static JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>
        /// System.Text.Json with IncludeFields writes public properties too, whereas Unity's
        /// JsonUtility writes only serializable fields.
        /// </summary>
        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }

    public class TextAsset : Object
    {
        public string text;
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
        public bool isPlaying;

        public void Play()
        {
            // No sound plays and isPlaying never turns false again, whereas Unity clears it when
            // the clip ends.
            isPlaying = true;
        }
    }

    /// <summary>
    /// Prefabs come from builders registered by path; text, sprites and clips from files under
    /// Resources/ beside the program.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        private static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void RegisterPrefab(string path, Func<GameObject> builder)
        {
            prefabs[path] = builder;
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(Object) || typeof(T) == typeof(GameObject))
            {
                // Each call makes a new template object outside the scene, whereas Unity returns
                // the same loaded asset every time.
                return prefabs.TryGetValue(path, out Func<GameObject> b) ? (T)(Object)new GameObject(name, false) { builder = b } : null;
            }
            string dir = Path.Combine(folder, Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            // Sprites and clips carry only a name here, whereas Unity loads their image or audio
            // data.
            T asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = name;
            if (asset is TextAsset textAsset)
            {
                textAsset.text = File.ReadAllText(file);
            }
            return asset;
        }
    }

    /// <summary>The engine's Java bridge: Java classes are the stand-in classes of the same full name.</summary>
    public class AndroidJavaObject
    {
        protected object target;
        protected Type type;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
            type = target?.GetType();
        }

        public void Call(string methodName, params object[] args)
        {
            type.GetMethod(methodName).Invoke(target, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName).GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
        }
    }
}
