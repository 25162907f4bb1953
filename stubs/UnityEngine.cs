// Stand-in for the Unity 4 engine (UnityEngine), which is not on these machines and is not rebuilt:
// only the members that the scripts call, with the engine behaviour they rely on, and the Engine
// hooks through which a host runs frames and loads the scenes that it builds in code.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy (Object obj)
        {
            // Destroy casts its argument to GameObject, so destroying a component throws
            // InvalidCastException. It also removes the object at once, unlike Unity, which
            // accepts components and destroys at the end of the frame.
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            Engine.Remove(gameObject);
        }

        public static T FindObjectOfType<T> () where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject (string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();

        public static GameObject Find (string name)
        {
            // Find matches the exact name only, unlike Unity, which also accepts a slash-separated
            // path.
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SetActive (bool value)
        {
            // Only the flag changes. Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            active = value;
        }

        /// <summary>
        /// No Awake or OnEnable is called here, unlike Unity, which calls Awake as the component is
        /// added. Scripts get only Start, on the next frame.
        /// </summary>
        public T AddComponent<T> () where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T> () where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T> () where T : Object
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// The components of this object and of its active children, as the engine leaves out
        /// inactive ones.
        /// </summary>
        public T[] GetComponentsInChildren<T> () where T : Component
        {
            return Engine.Objects.Where(o => o.activeInHierarchy && o.transform.IsChildOf(transform)).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        /// <summary>
        /// Calls the named method, private ones too, on every script of this object.
        /// </summary>
        public void SendMessage (string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                received |= Engine.Call(script, methodName, value);
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Camera camera => gameObject.camera;
        public AudioSource audio => gameObject.audio;
        public Animation animation => gameObject.animation;
        public Rigidbody rigidbody => gameObject.rigidbody;

        public T GetComponent<T> () where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T> () where T : Component
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage (string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print (object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Calls the method after the delay in game time, so a paused game holds it.
        /// </summary>
        public void Invoke (string methodName, float time)
        {
            // Invoking the same method again on the same script replaces the pending time, unlike
            // Unity, which schedules both calls.
            Engine.Invokes[new KeyValuePair<MonoBehaviour, string>(this, methodName)] = Time.time + time;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only parent offsets are added, ignoring parent rotation and scale, which Unity
            // applies.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            // The local position is kept, so the world position moves to the new parent, unlike
            // Unity's parent setter, which keeps the world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild (int index)
        {
            return children[index];
        }

        public bool IsChildOf (Transform parent)
        {
            return this == parent || (parentTransform != null && parentTransform.IsChildOf(parent));
        }
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        public void Play ()
        {
            isPlaying = true;
        }

        public void Stop ()
        {
            isPlaying = false;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class HingeJoint : Component
    {
        public Vector3 anchor;
    }

    public class Collider : Component
    {
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class AnimationState
    {
        public float speed = 1;
        public float time;
        public float length;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        readonly Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => clips[name];

        public void AddClip (string name, float length)
        {
            clips[name] = new AnimationState { length = length };
        }

        public void Play (string animation)
        {
            // isPlaying stays true once set, because no clip time advances here, unlike Unity,
            // where it turns false when the clip ends.
            isPlaying = clips.ContainsKey(animation);
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1, a = 1 };
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3 (float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance (Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString ()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    /// <summary>
    /// Held in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

        public static IEnumerable<KeyValuePair<string, object>> All => prefs;

        public static int GetInt (string key, int defaultValue = 0)
        {
            return prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat (string key, float defaultValue = 0)
        {
            return prefs.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static string GetString (string key, string defaultValue = "")
        {
            return prefs.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt (string key, int value)
        {
            prefs[key] = value;
        }

        public static void SetFloat (string key, float value)
        {
            prefs[key] = value;
        }

        public static void SetString (string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll ()
        {
            prefs.Clear();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        public static RuntimePlatform platform => System.OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : System.OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Removes the current scene's objects and builds the named scene.
        /// </summary>
        public static void LoadLevel (string name)
        {
            int index = Engine.Scenes.FindIndex(scene => scene.Key == name);
            if (index < 0)
            {
                Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject obj in Engine.Objects.ToList())
            {
                Engine.Remove(obj);
            }
            Engine.Invokes.Clear();
            Engine.Loads++;
            loadedLevel = index;
            loadedLevelName = name;
            Debug.Log("Loaded scene " + name);
            Engine.Scenes[index].Value();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range (int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range (float min, float max)
        {
            // NextDouble is below 1, so max is never returned, unlike Unity's float Range, whose
            // max is inclusive.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Handheld
    {
        public static void Vibrate ()
        {
            Debug.Log("Handheld.Vibrate: the device vibrates");
        }
    }

    public static class Debug
    {
        public static void Log (object message)
        {
            System.Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The hooks through which a host plays the engine's part: the scenes in build order, the
    /// objects of the loaded scene, and its frames.
    /// </summary>
    public static class Engine
    {
        public static readonly List<KeyValuePair<string, System.Action>> Scenes = new List<KeyValuePair<string, System.Action>>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly Dictionary<KeyValuePair<MonoBehaviour, string>, float> Invokes = new Dictionary<KeyValuePair<MonoBehaviour, string>, float>();
        internal static int Loads;

        public static void AddScene (string name, System.Action build)
        {
            Scenes.Add(new KeyValuePair<string, System.Action>(name, build));
        }

        /// <summary>
        /// Runs one frame: Start once for each active, enabled script that has not had it, then
        /// Update, LateUpdate and the Invokes that are due. A scene load ends the frame.
        /// </summary>
        public static void Frame (float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            int load = Loads;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                if (load == Loads && Live(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (string method in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour script in Scripts())
                {
                    if (load == Loads && script.started && Live(script))
                    {
                        Call(script, method);
                    }
                }
            }
            foreach (KeyValuePair<MonoBehaviour, string> invoke in Invokes.Keys.ToList())
            {
                if (load == Loads && Invokes[invoke] <= Time.time)
                {
                    Invokes.Remove(invoke);
                    if (Objects.Contains(invoke.Key.gameObject))
                    {
                        Call(invoke.Key, invoke.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the method, as the engine does with OnApplicationQuit, to every script of the scene.
        /// </summary>
        public static void Broadcast (string methodName)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                Call(script, methodName);
            }
        }

        static List<MonoBehaviour> Scripts ()
        {
            return Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        static bool Live (MonoBehaviour script)
        {
            return script.enabled && script.gameObject.activeInHierarchy && Objects.Contains(script.gameObject);
        }

        internal static void Remove (GameObject gameObject)
        {
            Objects.RemoveAll(o => o.transform.IsChildOf(gameObject.transform));
        }

        /// <summary>
        /// Calls the named method, private ones too, with the value where it takes one; an
        /// exception is logged as the engine logs it, and the frame goes on.
        /// </summary>
        internal static bool Call (MonoBehaviour script, string methodName, object value = null)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(script, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }
    }
}
