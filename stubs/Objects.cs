// Stand-in for the Unity engine's object model: Object with its "destroyed equals null" rule,
// GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform. Scenes, frames and
// messages are run by Host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>
        /// Takes effect at the end of the frame; Destroy(null) is harmless.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Host.doomed.Add(obj);
            }
        }

        /// <summary>
        /// Copies a GameObject with its children and components into the scene and wakes it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and a component throws InvalidCastException,
            // unlike Unity, which clones the component's whole object and returns the copied
            // component.
            GameObject clone = ((GameObject)(Object)original).Copy(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Host.Wake(clone);
            return (T)(Object)clone;
        }

        /// <summary>
        /// A component as target throws here, unlike Unity, which keeps that component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => other is Object obj ? this == obj : other is null && this == null;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object", null)
        {
        }

        /// <summary>
        /// A new object goes into the scene at the root, or under parent; a UI object gets a
        /// RectTransform.
        /// </summary>
        internal GameObject(string name, Transform parent, bool ui = false)
        {
            this.name = name;
            transform = ui ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            transform.SetParent(parent);
        }

        public Transform transform { get; }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable do not run here when the component is added, unlike Unity, which
            // calls them at once on an active object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            // Deactivating calls no OnDisable here, unlike Unity.
            activeSelf = value;
            if (value)
            {
                Host.Wake(this);
            }
        }

        /// <summary>
        /// Calls the named method, private ones included, on every script of this object.
        /// </summary>
        internal void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Call(behaviour, methodName, value);
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path "A/B/C" down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject start in Host.ActiveObjects())
            {
                Transform found = start.transform;
                for (int i = 1; found != null && i < path.Length; i++)
                {
                    found = found.children.FirstOrDefault(child => child.name == path[i] && child.gameObject.activeSelf);
                }
                if (start.name == path[0] && found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Host.ActiveObjects().FirstOrDefault(obj => obj.tag == tag);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject obj in child.gameObject.SelfAndDescendants())
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// A deep copy: fresh components with their fields copied, children copied beneath it.
        /// </summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name, parent, transform is RectTransform);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Skip(1))
            {
                // Fields are copied shallowly, so lists are shared and references to objects in
                // the original hierarchy still point there, unlike Unity, which copies lists and
                // redirects such references to the clone.
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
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
        /// Runs the routine to its first yield now, then on later frames; it stops with its object.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void Invoke(string methodName, float time)
        {
            Host.After(time, this, () => Host.Call(this, methodName, null));
        }

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Only the parent's offset is added, and rotation and scale are not applied, unlike
            // Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation { get; set; }

        public Vector3 eulerAngles => rotation.euler;

        /// <summary>
        /// Same as eulerAngles here, because a parent's rotation is not taken out, unlike Unity.
        /// </summary>
        public Vector3 localEulerAngles => rotation.euler;

        List<Transform> siblings => parent == null ? Host.roots : parent.children;

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = siblings;
            list.Remove(this);
            list.Insert(System.Math.Min(index, list.Count), this);
        }

        public Vector3 TransformPoint(Vector3 point) => position + point;

        public Vector3 InverseTransformPoint(Vector3 point) => point - position;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// Moves this object under parent, or to the scene's roots when parent is null.
        /// </summary>
        internal void SetParent(Transform newParent)
        {
            // localPosition is kept, so the world position changes with the parent, unlike Unity's
            // SetParent, which keeps the world position by default.
            siblings.Remove(this);
            parent = newParent;
            siblings.Add(this);
        }

        internal void Detach()
        {
            siblings.Remove(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal bool Holds(Vector2 point) => BoxHolds(position, sizeDelta, point);

        /// <summary>
        /// Whether the point lies in the box of that size around the centre.
        /// </summary>
        internal static bool BoxHolds(Vector3 centre, Vector2 size, Vector2 point)
        {
            return System.Math.Abs(point.x - centre.x) <= size.x / 2 && System.Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }
}
