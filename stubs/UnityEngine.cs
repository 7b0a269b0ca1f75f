// Stand-in for the Unity engine: only the members that the scripts call, and Host, the frame loop
// that the engine would run. It draws nothing and loads no scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(o => o.activeSelf).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Host.kept.Add(target as GameObject ?? ((Component)target).gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // This stub calls only OnEnable here and never Awake, unlike Unity, which calls Awake
            // first on an active object.
            if (activeSelf)
                (component as MonoBehaviour)?.Call("OnEnable");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                script.Call(value ? "OnEnable" : "OnDisable");
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                received |= script.Call(methodName);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Host.time + time));
        }

        // Calls a message method, public or not, as the engine does; false when the script has none.
        internal bool Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return method != null;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text;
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

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        /// <summary>
        /// This stub builds no objects for the level, unlike Unity, which loads the named scene; it
        /// only records the name and removes every object not passed to DontDestroyOnLoad.
        /// </summary>
        public static void LoadLevel(string name)
        {
            LoadLevelAdditive(name);
            Host.Remove(Host.objects.Except(Host.kept).ToList());
        }

        public static void LoadLevelAdditive(string name)
        {
            Debug.Log("Loading level " + name);
            loadedLevelName = name;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory in this stub, unlike Unity, which keeps them across runs of
        /// the game.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Social
    {
        public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reportedProgress[achievementID] = progress;
            callback(true);
        }
    }

    // The host's handle, what the engine does between the scripts: the frames, and the scene's serialized fields.
    public static class Host
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static float time;

        public static void Run(float seconds)
        {
            for (float end = time + seconds; time < end; time += FrameTime)
            {
                foreach (MonoBehaviour script in objects.ToList().Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()))
                {
                    if (!script.started)
                        script.Call("Start");
                    script.started = true;
                    script.Call("Update");
                }
                foreach (var invoke in invokes.Where(i => i.due <= time).ToList())
                {
                    invokes.Remove(invoke);
                    invoke.script.Call(invoke.method);
                }
            }
        }

        // Sets a field as a scene file does; a Type as target sets a static field.
        public static void SetField(object target, string field, object value)
        {
            Type type = target as Type ?? target.GetType();
            type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target is Type ? null : target, value);
        }

        // Disables and removes the objects, their pending invokes with them, as leaving a level does.
        internal static void Remove(List<GameObject> gone)
        {
            foreach (GameObject o in gone)
                o.SetActive(false);
            objects.RemoveAll(gone.Contains);
            invokes.RemoveAll(i => gone.Contains(i.script.gameObject));
        }

        // Ends the scene: every object is removed, kept ones too.
        public static void Clear()
        {
            Remove(objects.ToList());
            kept.Clear();
        }
    }
}
