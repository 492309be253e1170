// Stand-in for the Unity engine (not rebuilt, not available here): the object model. Object,
// GameObject, Component, Behaviour, MonoBehaviour, Transform and the script attributes, doing
// their plain real work; the life cycle itself is driven by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models objects: a GameObject holds its Transform first and then its added components,
    /// registers with Engine when made and wakes it when activated or given a component; Transform
    /// composes local position and rotation through its parents, and Instantiate copies component
    /// fields by reflection.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Active().Where(type.IsInstanceOfType).ToArray();

        /// <summary>Copies the object and its components' fields; the copy is active.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer, active = false };
            // Only the object's own components are copied, as shallow field values, and its
            // children are not; Unity clones the whole hierarchy and points references inside it
            // at the copies.
            foreach (var c in source.components.Skip(1))
            {
                var d = copy.GetComponent(c.GetType()) ?? copy.AddComponent(c.GetType());
                for (var t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(d, f.GetValue(c));
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The copy ends active even when the original is inactive, unlike Unity, which keeps
            // the original's active state.
            copy.SetActive(true);
            return copy as T;
        }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, keep;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) Engine.Sleep(this);
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components that RequireComponent names first, as Unity does.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in r.types)
                    if (!needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // The name is copied once, so renaming the object later leaves it behind, whereas a
            // Unity component's name is always its object's name.
            c.name = name;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        /// <summary>
        /// The whole name is compared, so a path such as "A/B" matches nothing, unlike Unity, which
        /// walks paths.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the method of that name, public or not, on every behaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<Behaviour>().ToList()) Engine.Send(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awake, live, started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield at once; Engine resumes it each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    /// <summary>Position and rotation are kept local and composed through the parents; scale stays local.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public override string ToString() =>
            $"position {position} rotation {rotation.eulerAngles} scale {localScale} parent {(parent == null ? "none" : parent.name)}";
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type type) { types = new[] { type }; }
        public RequireComponent(Type type, Type type2) { types = new[] { type, type2 }; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
