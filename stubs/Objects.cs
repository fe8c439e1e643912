// A stand-in for Unity's engine, written for this project: objects, components, behaviours and the
// transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of what the engine owns. A destroyed object is equal to null and false, as in Unity.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool alive => !destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || !a.alive;
            bool bNull = (object)b == null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object exists) => exists != null;

        /// <summary>
        /// Equals compares references, so a destroyed object is not Equals(null) here, while
        /// Unity's Equals follows the same rule as ==.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        /// <summary>
        /// Unity also takes a component; here anything but a GameObject throws at the cast.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Engine.Copy(original);
            Engine.Awaken(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original);
            copy.transform.position = position;
            copy.transform.localEulerAngles = rotation.eulerAngles;
            Engine.Awaken(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        internal readonly bool isPrefab = Engine.prefabMode;

        /// <summary>
        /// A new object joins the scene that is loaded, or the prefab that the host is building.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Attach(transform);
            if (!isPrefab)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.Awaken(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.Awaken(this);
            return component;
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// This object and all below it, parents first.
        /// </summary>
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool alive => !destroyed && gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public override string ToString() => gameObject.name + " (" + GetType().FullName + ")";

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs this behaviour's own IEnumerator method of that name up to its first yield.
        /// </summary>
        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, (System.Collections.IEnumerator)Engine.Send(this, methodName));

        public static void print(object message) => Debug.Log(message);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// Place, Euler angles and scale, kept local to the parent. Angles turn in Unity's order: z, then
    /// x, then y.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;
        Transform parentTransform;

        public Vector3 localEulerAngles
        {
            // Angles read back as set, wrapped into [0, 360); Unity goes through a quaternion, so
            // x = 100 reads back as (80, 180, 180).
            get => new Vector3(Angle(euler.x), Angle(euler.y), Angle(euler.z));
            set => euler = value;
        }

        public Vector3 position
        {
            // The parent's scale plays no part here: Unity scales the local position by the
            // parents' localScale, while this stub only turns and adds it.
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.Turn(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.Unturn(value - parentTransform.position);
        }

        /// <summary>
        /// A new parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                Detach();
                // Only the world position stays: the local angles are kept, so the world rotation
                // changes, where Unity keeps it.
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 right => Turn(Vector3.right);
        public Vector3 forward => Turn(Vector3.forward);

        /// <summary>
        /// The angles are added to the stored ones, which matches Unity's local-space Rotate for a
        /// turn about z alone; Unity composes the rotations, so other turns can differ.
        /// </summary>
        public void Rotate(Vector3 eulers) => euler += eulers;

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal bool IsUnder(Transform other) => this == other || (parentTransform != null && parentTransform.IsUnder(other));

        /// <summary>
        /// Turns a direction by this transform's rotation in the world.
        /// </summary>
        internal Vector3 Turn(Vector3 v)
        {
            v = Spin(Spin(Spin(v, 2, euler.z), 0, euler.x), 1, euler.y);
            return parentTransform == null ? v : parentTransform.Turn(v);
        }

        Vector3 Unturn(Vector3 v)
        {
            if (parentTransform != null)
            {
                v = parentTransform.Unturn(v);
            }
            return Spin(Spin(Spin(v, 1, -euler.y), 0, -euler.x), 2, -euler.z);
        }

        /// <summary>
        /// Turns v by degrees about the world axis 0 (x), 1 (y) or 2 (z), left-handed as in Unity.
        /// </summary>
        static Vector3 Spin(Vector3 v, int axis, float degrees)
        {
            float c = MathF.Cos(degrees * MathF.PI / 180), s = MathF.Sin(degrees * MathF.PI / 180);
            switch (axis)
            {
                case 0: return new Vector3(v.x, c * v.y - s * v.z, s * v.y + c * v.z);
                case 1: return new Vector3(c * v.x + s * v.z, v.y, -s * v.x + c * v.z);
                default: return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
            }
        }

        static float Angle(float degrees)
        {
            degrees %= 360;
            return degrees < 0 ? degrees + 360 : degrees;
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
