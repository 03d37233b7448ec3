// A plain stand-in for the Unity engine (not the engine itself): the frame loop, time, input, camera,
// light, animation, sound and scene loading.
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own part: the open scene and the frame loop that runs the scripts in it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The active objects of the open scene.
        /// </summary>
        public static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

        /// <summary>
        /// One frame of 0.02 s: Start where due, FixedUpdate, the physics step, Update, LateUpdate,
        /// then the destroys.
        /// </summary>
        public static void Step()
        {
            Input.NextFrame();
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Run("FixedUpdate");
            Physics.Step();
            Run("Update");
            Run("LateUpdate");
            Flush();
            Time.time += Time.deltaTime;
        }

        public static void Run(float seconds)
        {
            for (var i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Step();
        }

        /// <summary>
        /// Removes every object, as a scene load does.
        /// </summary>
        public static void Clear()
        {
            doomed.AddRange(objects);
            Flush();
            Physics.Reset();
        }

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        private static void Run(string message)
        {
            foreach (var b in Behaviours().Where(b => b.started))
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
        }

        /// <summary>
        /// Sends a message to every script of the object, as the engine does for contacts.
        /// </summary>
        internal static void Send(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }

        /// <summary>
        /// Calls a private message method by name; an exception in it is logged and the frame goes on.
        /// </summary>
        private static void Call(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        private static void Flush()
        {
            foreach (var o in doomed.ToList()) Remove(o);
            doomed.Clear();
        }

        private static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)o;
            foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            g.components.ForEach(k => k.destroyed = true);
            objects.Remove(g);
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Mouse0 = 323,
    }

    public static class Input
    {
        private static bool fed, down;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Feeds a left click at a screen point into the next frame.
        /// </summary>
        public static void Click(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            fed = true;
        }

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && down;

        internal static void NextFrame()
        {
            down = fed;
            fed = false;
        }
    }

    /// <summary>
    /// A plain orthographic view: one world unit per screen unit from the camera's position.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var r = transform.rotation;
            return new Ray(transform.position + r * new Vector3(pos.x, pos.y, 0), transform.forward);
        }
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>
    /// The speaker's stand-in: Play writes one line to standard output.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float started;
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public bool isPlaying => playing && (loop || Time.time - started < (clip?.length ?? 0));

        public void Play()
        {
            playing = true;
            started = Time.time;
            Console.WriteLine($"sound: {gameObject.name} {clip?.name}");
        }

        public void Stop() => playing = false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>
        /// Puts a scene into the build at the given index; build sets up its objects.
        /// </summary>
        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}
