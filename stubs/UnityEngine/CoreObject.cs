// Stand-in for the Unity engine (UnityEngine objects and components), not the engine: objects, components, activation and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: a name, and false or equal to null once destroyed.
    /// </summary>
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a);
            bool aliveB = Alive(b);
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : false;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.DestroyLater(obj, t);
        }

        /// <summary>
        /// A copy of the original's object and its children at the given place: each component is
        /// copied field by field, and the copy's scripts wake once the whole copy is built.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = null;
            Engine.Build(() =>
            {
                copy = Copy(source, null);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            });
            return original is Component ? (T)(Object)copy.GetComponent(original.GetType()) : (T)(Object)copy;
        }

        private static GameObject Copy(GameObject source, Transform parent)
        {
            // The copy is built with no component types, so a source with a RectTransform gets a
            // plain Transform here and loses its sizeDelta. Unity keeps the RectTransform in the
            // clone.
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies each field as it is, so lists and arrays stay shared with
                // the original, and references to objects inside the copied hierarchy still point
                // at the original's. Unity gives the clone its own serialized data and remaps
                // those references to the clone's objects.
                Component made = (Component)component.MemberwiseClone();
                made.owner = copy;
                made.order = ++Component.added;
                if (made is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                copy.components.Add(made);
                Engine.Added(made);
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                Copy(child.gameObject, copy.transform);
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().Where(Alive).ToArray();
        }
    }

    /// <summary>
    /// An object in the scene: a transform, components, a tag and an active state.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub. Unity throws when you set a tag that is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // As in Unity, an object takes one Rigidbody: a second is refused with null.
            if (componentType == typeof(Rigidbody) && GetComponent<Rigidbody>() != null)
            {
                return null;
            }
            // Only the requested type is added here, and any RequireComponent attribute is
            // ignored. Unity also adds the components that attribute names.
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            component.order = ++Component.added;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(Alive).OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.Where(Alive).FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(Alive).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // This stub searches every parent, whether or not it is active. Unity's
            // GetComponentInParent without includeInactive skips inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject g in child.gameObject.Subtree())
                {
                    yield return g;
                }
            }
        }

        /// <summary>
        /// Calls the named method on every MonoBehaviour of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // This stub matches whole names only, so a name containing '/' finds nothing unless an
            // object has exactly that name. Unity's GameObject.Find treats '/' as a path through
            // the hierarchy.
            return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // In this stub, a tag that is not defined gives an empty array. Unity throws for such
            // a tag.
            return Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    /// <summary>
    /// A part of a GameObject; its name and tag are the object's.
    /// </summary>
    public class Component : Object
    {
        internal static int added;
        internal int order;
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            owner.SendMessage(methodName, value);
        }
    }

    /// <summary>
    /// A component that can be switched on and off; a MonoBehaviour gets OnEnable and OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                {
                    Engine.Call(behaviour, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && Alive(this) && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// A game script: life-cycle methods found by name, and coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(c => c.owner == this);
        }
    }
}
