// A stand-in for Unity's engine, written for this project: bodies and colliders as plain
// axis-aligned boxes, with gravity, stops, triggers and rays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        /// <summary>
        /// Unity's ForceMode also has Force and VelocityChange, and numbers its members
        /// differently.
        /// </summary>
        Acceleration, Impulse
    }

    /// <summary>
    /// A body of mass 1. Its non-trigger colliders and those of its children are what stops it.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float maxAngularVelocity = 7;

        /// <summary>
        /// The mode is ignored and the whole force goes into velocity: right for Impulse on mass 1,
        /// but Unity's Acceleration adds force times the frame's time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        /// <summary>
        /// An acceleration about the body's own axes, for one frame, within maxAngularVelocity.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.Turn(torque) * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
        }
    }

    /// <summary>
    /// A box centred on its transform's position, as large as its localScale; rotation is ignored.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Vector3 min => transform.position - transform.localScale / 2;
        internal Vector3 max => transform.position + transform.localScale / 2;

        internal bool Overlaps(Collider other, Vector3 shift)
        {
            Vector3 low = min + shift, high = max + shift, otherLow = other.min, otherHigh = other.max;
            return low.x < otherHigh.x && high.x > otherLow.x && low.y < otherHigh.y && high.y > otherLow.y
                && low.z < otherHigh.z && high.z > otherLow.z;
        }

        /// <summary>
        /// Colliders of one object and those below it never meet.
        /// </summary>
        internal bool Related(Collider other) => transform.IsUnder(other.transform) || other.transform.IsUnder(transform);

        /// <summary>
        /// Whether the collider is on or under a Rigidbody.
        /// </summary>
        internal bool onBody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody>() != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    /// <summary>
    /// Only the collider is filled; Unity's hit also gives point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest enabled collider that the ray enters from outside.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            // Layers are not checked, so a collider on Unity's Ignore Raycast layer is hit here,
            // though Unity's default mask skips it.
            foreach (Collider collider in Colliders())
            {
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float from = ray.origin[axis], step = ray.direction[axis];
                    float low = collider.min[axis], high = collider.max[axis];
                    if (step == 0)
                    {
                        enter = from > low && from < high ? enter : float.PositiveInfinity;
                        continue;
                    }
                    float a = (low - from) / step, b = (high - from) / step;
                    enter = System.Math.Max(enter, System.Math.Min(a, b));
                    leave = System.Math.Min(leave, System.Math.Max(a, b));
                }
                if (enter >= 0 && enter <= leave && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> Colliders() => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Moves each body by gravity and velocity one axis at a time, stopping an axis that would
        /// overlap another object's solid collider; then sends trigger enter and exit.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = Colliders();
            List<Collider> solid = all.Where(c => !c.isTrigger).ToList();
            foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).ToArray())
            {
                if (body.isKinematic)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * Time.deltaTime;
                }
                List<Collider> own = solid.Where(c => c.transform.IsUnder(body.transform)).ToList();
                List<Collider> others = solid.Where(c => !own.Any(o => o.Related(c))).ToList();
                Vector3 move = body.velocity * Time.deltaTime;
                if (!Move(body, own, others, new Vector3(move.x, 0, 0)))
                {
                    body.velocity.x = 0;
                }
                if (!Move(body, own, others, new Vector3(0, move.y, 0)))
                {
                    body.velocity.y = 0;
                }
                if (!Move(body, own, others, new Vector3(0, 0, move.z)))
                {
                    body.velocity.z = 0;
                }
                body.transform.Rotate(body.angularVelocity * (Time.deltaTime * 180 / Mathf.PI));
            }

            // Only trigger enter and exit are sent: no OnTriggerStay each step and no OnCollision
            // messages for solid contacts, both of which Unity sends.
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && (a.onBody || b.onBody) && !a.Related(b) && a.Overlaps(b, Vector3.zero))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Where(p => !contacts.Contains(p)).ToArray())
            {
                Tell(a, b, "OnTriggerEnter");
            }
            foreach ((Collider a, Collider b) in contacts.Where(p => !now.Contains(p)).ToArray())
            {
                Tell(a, b, "OnTriggerExit");
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Move(Rigidbody body, List<Collider> own, List<Collider> others, Vector3 step)
        {
            if (own.Any(o => others.Any(c => o.Overlaps(c, step))))
            {
                return false;
            }
            body.transform.position += step;
            return true;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            foreach ((Collider to, Collider other) in new[] { (a, b), (b, a) })
            {
                if (to.gameObject.alive)
                {
                    foreach (MonoBehaviour behaviour in to.GetComponents<MonoBehaviour>())
                    {
                        Engine.Send(behaviour, message, other);
                    }
                }
            }
        }
    }
}
