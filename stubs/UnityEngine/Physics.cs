// A plain stand-in for the Unity engine (not the engine itself): bodies, box colliders and their contacts.
namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112,
    }

    public enum ForceMode
    {
        Impulse = 1,
    }

    /// <summary>
    /// A non-kinematic body moves by its velocity in each physics step; there is no gravity and no
    /// collision response.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// In this stub the position is ignored, so no spin results. Unity also adds torque when
        /// the force acts away from the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A box of the given size centred on the transform, not turned with it.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position - size / 2;
        internal Vector3 Max => transform.position + size / 2;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        private readonly ContactPoint contact;

        internal Collision(Collider other, Vector3 point)
        {
            collider = other;
            contact = new ContactPoint { point = point };
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;

        public ContactPoint GetContact(int index) => contact;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Vector3.Normalize(direction);
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        private static IEnumerable<BoxCollider> Colliders() => Engine.Active().SelectMany(g => g.components.OfType<BoxCollider>());

        /// <summary>
        /// The nearest non-trigger collider that the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            // In this stub, triggers are always skipped, and a box that holds the ray's origin is
            // hit at distance 0. Unity's default can hit triggers, and it ignores a collider that
            // the ray starts inside.
            foreach (var c in Colliders().Where(c => !c.isTrigger))
            {
                // A zero direction gives infinite slab bounds, which keep or drop the box as they should.
                float enter = 0, exit = float.MaxValue;
                for (var k = 0; k < 3; k++)
                {
                    float o = Axis(ray.origin, k), d = Axis(ray.direction, k), t1 = (Axis(c.Min, k) - o) / d, t2 = (Axis(c.Max, k) - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < hit.distance) hit = new RaycastHit { transform = c.transform, distance = enter };
            }
            return hit.transform != null;
        }

        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        internal static void Reset() => touching.Clear();

        /// <summary>
        /// Moves the bodies, then tells both sides of each pair that has begun to overlap.
        /// </summary>
        internal static void Step()
        {
            foreach (var b in Engine.Active().SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic).ToList())
                b.position += b.velocity * Time.deltaTime;
            var cs = Colliders().ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (var i = 0; i < cs.Count; i++)
            for (var j = i + 1; j < cs.Count; j++)
            {
                BoxCollider a = cs[i], b = cs[j];
                // Here a kinematic body counts like any other. So kinematic–kinematic and
                // kinematic–static pairs still raise OnCollisionEnter, which Unity does not send
                // for such pairs.
                if ((a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                    && Enumerable.Range(0, 3).All(k => Axis(a.Min, k) < Axis(b.Max, k) && Axis(b.Min, k) < Axis(a.Max, k)))
                    now.Add((a, b));
            }
            var begun = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach (var (a, b) in begun)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                    continue;
                }
                var point = (Max(a.Min, b.Min) + Min(a.Max, b.Max)) / 2;
                Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b, point));
                Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a, point));
            }
        }

        private static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        private static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
    }
}
