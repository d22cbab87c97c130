// Stand-in for Unity (UnityEngine): objects, components and the scene they live in. No rendering,
// no scene files, no editor; a host builds the scene in code and runs it through PlayerLoop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool IsDestroyed => false;

        static bool IsNull(Object o) => o is null || o.IsDestroyed;

        // As in Unity, a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Copy(original, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Copies the object with its components and children. References between them are not remapped.</summary>
        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Where(c => c is not Transform))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => PlayerLoop.destroyQueue.Add((GameObject)obj);
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public string name;
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal override bool IsDestroyed => destroyed;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.TryGetComponent(out T component)) return component;
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            if (TryGetComponent(out T component)) return component;
            return transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool IsDestroyed => gameObject.IsDestroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    /// <summary>Position and parent. Only positions carry to children: rotation is kept, not composed.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public void StopAllCoroutines() => PlayerLoop.routines.RemoveAll(r => r.owner == this);
    }
}
