// A plain stand-in for the Unity engine (not the engine itself): the object model that src/ calls.
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the scene holds or refers to. Destroy is carried out at the end of the frame.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(Object o)
        {
            if (o) Engine.doomed.Add(o);
        }

        /// <summary>
        /// Copies the prefab's GameObject, its components and its children into the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var g = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            g.SetActive(original.activeSelf);
            foreach (var c in original.components)
                if (c is not Transform) g.components.Add(c.CopyTo(g));
            g.transform.parent = parent;
            g.transform.position = position;
            g.transform.rotation = rotation;
            foreach (var child in original.transform.children.ToList())
                Instantiate(child.gameObject, position + child.position - original.transform.position, child.rotation, g.transform);
            return g;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Active().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        /// <summary>
        /// A new object in the open scene.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// An object kept outside the scene, to be copied in by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name);
            Engine.objects.Remove(g);
            return g;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            if (c is MonoBehaviour b) b.started = false;
            return c;
        }
    }

    /// <summary>
    /// Position and rotation. A child keeps its offset from its parent; rotations are world rotations.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 offset;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 position
        {
            get => parentTransform == null ? offset : parentTransform.position + offset;
            set => offset = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Writes to the engine's log, standard error.
        /// </summary>
        public static void print(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Sets a serialized field by name, as a scene does when it loads.
    /// </summary>
    public static class Serialized
    {
        public static T Set<T>(this T o, string field, object value) where T : Object
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) continue;
                f.SetValue(o, value);
                return o;
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }
    }
}
