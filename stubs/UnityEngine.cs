// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only what the game's scripts and the
// example call. Engine.Frame runs one frame; the example plays the engine's part with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Any non-null reference is true here, even after Destroy, unlike Unity, where a destroyed
        /// object tests false.
        /// </summary>
        public static implicit operator bool(Object obj) => obj is not null;

        /// <summary>
        /// Removes the object and its descendants from the scene at once, unlike Unity, which
        /// completes destruction only after the current frame's updates.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj != null)
            {
                obj.transform.parent = null;
                Engine.Forget(obj.transform);
            }
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any tag string is accepted here, whereas Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// Awake runs at once even on an inactive object, unlike Unity, which defers it until the
        /// object becomes active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Calls the method on each behaviour of this object, as the engine does for messages.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name => gameObject.name;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    // A child's position and angles are its parent's plus its own.
    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles;
        internal List<Transform> children = new List<Transform>();
        Transform up;

        public Transform parent
        {
            get { return up; }
            set
            {
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        Vector3 Above(bool angles) => up == null ? Vector3.zero : angles ? up.eulerAngles : up.position;

        /// <summary>
        /// Parent rotation is ignored: positions and angles simply add. The angles are never
        /// wrapped into 0 to 360 as Unity's eulerAngles are.
        /// </summary>
        public Vector3 position
        {
            get { return localPosition + Above(false); }
            set { localPosition = value - Above(false); }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles + Above(true); }
            set { localEulerAngles = value - Above(true); }
        }

        /// <summary>
        /// Adds to the local angles directly, where Unity composes rotations.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            localEulerAngles += new Vector3(x, y, z);
        }

        public void Translate(float x, float y, float z)
        {
            localPosition += new Vector3(x, y, z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Later(methodName, time));
        }

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName, null);
        }

        // Runs to the first yield now, the rest in later frames.
        public void StartCoroutine(IEnumerator routine)
        {
            // Coroutines here keep running after their object is deactivated or destroyed, whereas
            // Unity stops them.
            Engine.Resume(routine);
        }

        List<(string name, IEnumerator routine)> named = new List<(string, IEnumerator)>();

        public void StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Engine.Send(this, methodName, null);
            named.Add((methodName, routine));
            StartCoroutine(routine);
        }

        // Stops the coroutines that StartCoroutine(methodName) started on this behaviour.
        public void StopCoroutine(string methodName)
        {
            named.FindAll(n => n.name == methodName).ForEach(n => Engine.Stop(n.routine));
            named.RemoveAll(n => n.name == methodName);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(float due, IEnumerator routine)> waiting = new List<(float, IEnumerator)>();

        internal static object Send(Component component, string methodName, object value)
        {
            MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            return method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waiting.Add((Time.time + (wait == null ? 0 : wait.seconds), routine));
            }
        }

        internal static void Stop(IEnumerator routine)
        {
            waiting.RemoveAll(w => w.routine == routine);
        }

        internal static void Forget(Transform transform)
        {
            objects.Remove(transform.gameObject);
            transform.children.ForEach(Forget);
        }

        // Destroys the whole scene, with its pending Invokes and coroutines.
        internal static void Clear()
        {
            objects.Clear();
            waiting.Clear();
        }

        // One frame: Start where due, Update on active behaviours, then due Invokes and coroutines.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start", null);
            }
            live.ForEach(b => Send(b, "Update", null));
            foreach (var entry in waiting.Where(w => w.due <= Time.time).ToList())
            {
                waiting.Remove(entry);
                Resume(entry.routine);
            }
            Input.mouseDown = false;
            Input.keyDown = Input.keyUp = KeyCode.None;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public enum KeyCode { None, Escape }

    // Set by the example for the next frame; presses and key edges last one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld;
        public static KeyCode keyDown, keyUp;

        /// <summary>
        /// The button number is ignored, so every button reads the same state.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    /// <summary>
    /// Load never gives null here, even for a path with no asset, where Unity returns null.
    /// </summary>
    public static class Resources
    {
        // A blank placeholder named by its path.
        public static Object Load(string path) => new Material { name = path };
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static bool hasQuit;
        public static Dictionary<int, Action> levels = new Dictionary<int, Action>();

        public static void Quit()
        {
            Console.WriteLine("quit");
            hasQuit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void LoadLevel(int index)
        {
            Engine.Clear();
            levels[index]();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Ignores volumeScale and AudioListener.volume, and prints the clip name instead of
        /// playing it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!AudioListener.pause)
            {
                Console.WriteLine("sound " + clip.name);
            }
        }
    }

    // CirleGenerator's using names it; nothing calls it.
    public static class Debug
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Behaviour
    {
        public Material material;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
    }

    public class Collider : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
    }
}
