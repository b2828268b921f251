// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement and the ad
// namespace UnityEngine.Advertisements): not the engine, only the members the game's scripts call,
// run in plain frames of 1/30 s that the host drives through Engine.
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

        /// <summary>
        /// A clone's behaviours get Awake at the next engine frame here, unlike Unity, which calls
        /// Awake inside Instantiate when the clone is active.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Component component = original as Component;
            GameObject source = component ? component.gameObject : original as GameObject;
            GameObject clone = Clone(source, null);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = position;
            clone.transform.rotation = rotation;
            return component ? clone.components[source.components.IndexOf(component)] as T : clone as T;
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag };
            clone.SetActive(source.activeSelf);
            clone.transform.parent = parent;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.stage = 0;
                }
                clone.components.Add(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroys.Add((obj, Engine.now + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched here, so asking for GameObject gives none, unlike
            // Unity, which returns active GameObjects too.
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }

        static bool Alive(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return Alive(obj);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// A message no behaviour handles passes silently here, unlike Unity, whose default options
        /// log an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // 0 before Awake, 1 after Awake, 2 after Start.
        internal int stage;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        /// <summary>
        /// A field here, so its parts can be assigned in place; in Unity localPosition is a
        /// property, and such an assignment does not compile.
        /// </summary>
        public Vector3 localPosition;

        public Quaternion rotation { get; set; }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // World position is the parent's position plus localPosition, ignoring the parent's
            // rotation and scale, unlike Unity.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 keep = position;
                mParent?.children.Remove(this);
                mParent = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x}, {y}, {z})");
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return Engine.frameLength * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.frameLength; } }
        public static float time { get { return (float)Engine.now; } }
    }

    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> prefs = new SortedDictionary<string, int>();

        // Stand-in only: the held keys and values, for the host's show.
        public static IEnumerable<KeyValuePair<string, int>> All { get { return prefs; } }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return prefs.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }

        /// <summary>
        /// Saves nothing: values live in memory for the process only, unlike Unity, which writes
        /// them to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Collider : Component
    {
    }

    public class Light : Behaviour
    {
        public float intensity;
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
            Console.WriteLine("Animation " + stateName);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Console.WriteLine("Sound " + clip?.name);
        }
    }

    // For the host only: runs the frames that the engine would run, and the build's scene list.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int wakeFrame;
            public double wakeTime;
        }

        internal const float frameLength = 1f / 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static (string name, Action build)[] scenes;
        internal static int activeScene, pendingLoad = -1;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static double now;
        static int frame;

        public static void Start(params (string name, Action build)[] buildScenes)
        {
            foreach (GameObject g in objects.ToArray())
            {
                Kill(g);
            }
            destroys.Clear();
            routines.Clear();
            pressed.Clear();
            Time.timeScale = 1;
            now = 0;
            scenes = buildScenes;
            pendingLoad = 0;
            Frame();
            Frame();
        }

        public static void Step(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / frameLength)); i > 0; i--)
            {
                Frame();
            }
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        static void Frame()
        {
            frame++;
            now += (double)frameLength * Time.timeScale;
            keysDown = pressed;
            pressed = new HashSet<KeyCode>();
            for (int stage = 0; stage < 3; stage++)
            {
                MonoBehaviour[] behaviours = objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.stage == stage).ToArray();
                // Start runs here for disabled behaviours too, unlike Unity, which calls Start
                // only once the script is enabled.
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy && (stage < 2 || b.enabled)))
                {
                    behaviour.stage = Math.Min(stage + 1, 2);
                    Call(behaviour, stage == 0 ? "Awake" : stage == 1 ? "Start" : "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                // A routine stops here only when its owner is destroyed, unlike Unity, which also
                // stops it when the object is deactivated.
                if (!routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (frame >= routine.wakeFrame && now >= routine.wakeTime)
                {
                    Resume(routine);
                }
            }
            foreach ((Object obj, double due) in destroys.Where(d => d.due <= now).ToArray())
            {
                destroys.Remove((obj, due));
                if (obj)
                {
                    Kill((GameObject)obj);
                }
            }
            if (pendingLoad >= 0)
            {
                foreach (GameObject g in objects.Where(g => !g.kept && g.transform.parent == null).ToArray())
                {
                    Kill(g);
                }
                activeScene = pendingLoad;
                pendingLoad = -1;
                Console.WriteLine("LoadScene " + scenes[activeScene].name);
                scenes[activeScene].build();
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
            g.transform.parent?.children.Remove(g.transform);
            foreach (Transform child in g.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
        }

        internal static void Call(MonoBehaviour target, string methodName, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Error: " + e.InnerException.Message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool running;
            try
            {
                running = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
                running = false;
            }
            if (!running)
            {
                routines.Remove(routine);
                return;
            }
            routine.wakeFrame = frame + 1;
            routine.wakeTime = now + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.scenes[Engine.activeScene].name, buildIndex = Engine.activeScene };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingLoad = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            // An unknown name gives index -1 and loads nothing, silently here, unlike Unity, which
            // logs an error.
            LoadScene(Array.FindIndex(Engine.scenes, s => s.name == sceneName));
        }

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Advertisements
{
}
