// Stand-in for the Unity engine, not the engine: objects, the hierarchy and components as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || Dead(a) && Dead(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original)
        {
            return Host.Copy(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Host.Copy(original, null);
            Transform t = copy is Component c ? c.transform : ((GameObject)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Host.Copy(original, parent);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // With no delay, only a GameObject is queued for removal. A component passed here is
            // left in place, while Unity removes that component from its object.
            if (t > 0f) Host.After(t, null, () => Destroy(obj));
            else if (obj is GameObject go) Host.doomed.Add(go);
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            return Host.Live.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// tag is a plain field, so any string is accepted; Unity refuses a tag that is not defined
        /// in its tag list.
        /// </summary>
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool live = true;

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            components.Add(transform);
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
            Host.objects.Add(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Host.building || !live || destroyed) return;
            if (!was && activeInHierarchy) Host.Awaken(this);
            else if (was && !activeInHierarchy) Host.Disable(this);
        }

        // Calls the named method on every script of this object, private ones too, as an animation event does.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) Host.Send(b, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return go.TryGetComponent(out component);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        public bool CompareTag(string t)
        {
            return go.CompareTag(t);
        }

        internal virtual string Describe()
        {
            return null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Unlike Unity, parent has no public setter here; SetParent is the only way to change it.
        /// </summary>
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            // Only the position is kept when worldPositionStays is true; Unity keeps the world
            // rotation and scale too.
            if (worldPositionStays) position = world;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localRotation * Vector3.Scale(p, localScale) + localPosition;
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null) p = parent.InverseTransformPoint(p);
            Vector3 l = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(l.x / localScale.x, l.y / localScale.y, l.z / localScale.z);
        }

        public bool IsChildOf(Transform t)
        {
            for (Transform x = this; x != null; x = x.parent)
            {
                if (x == t) return true;
            }
            return false;
        }

        internal override string Describe()
        {
            return localScale.x == 1f ? null : "scale " + localScale.x.ToString("0.00");
        }
    }

    // Anchors and pivot sit in the middle of the parent, so anchoredPosition is the local position.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
