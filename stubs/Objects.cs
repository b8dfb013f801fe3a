// Stand-in for the Unity engine's object model: objects, components, behaviours and transforms,
// with only the members that the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Copies the whole object that holds original, with its children and components. A
        /// copied field that pointed inside the original points at the matching copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(null, copies);
            foreach (Component component in copies.Values.OfType<Component>())
                component.PointAt(copies);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        /// <summary>The game destroys only whole objects.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.doomed.Add(obj);
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        static Object Alive(Object obj) => obj is null || obj.destroyed ? null : obj;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        /// <summary>Stand-in: a prefab asset, kept out of the scene but ready to copy.</summary>
        public bool isAsset;

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes. Unity would also call OnEnable or OnDisable on the object's
            // behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>Itself first, then its children; as in Unity, inactive ones only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => !includeInactive && !activeInHierarchy ? null : GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>(includeInactive)).FirstOrDefault(c => c != null);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        /// <summary>Every behaviour on this object that has the method gets it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            // Every copy keeps its source's name, whereas Unity adds "(Clone)" to the name of the
            // instantiated root.
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Skip(1))
            {
                // MemberwiseClone shares lists and other non-Object references with the original.
                // Unity copies serialized fields by value and leaves non-serialized ones at their
                // initial values.
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform, copies);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => gameObject.GetComponentInChildren<T>(includeInactive);

        internal Component Clone() => (Component)MemberwiseClone();

        internal void PointAt(Dictionary<Object, Object> copies)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Object target && copies.TryGetValue(target, out Object copy))
                        field.SetValue(this, copy);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Engine.StartRoutine(this, methodName, (IEnumerator)method.Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine routine in Engine.routines)
                if (routine.owner == this && routine.name == methodName)
                    routine.done = true;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// World position is the parent's position plus the local offset; rotation is held as euler
    /// angles and turns nothing else.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // The localPosition is kept, so the world position shifts with the new parent.
                // Setting parent in Unity keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles => new Vector3(Wrap(rotation.eulerAngles.x), Wrap(rotation.eulerAngles.y), Wrap(rotation.eulerAngles.z));

        public void Rotate(Vector3 eulers)
        {
            rotation.eulerAngles += eulers;
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class RectTransform
    {
        readonly Transform transform;

        internal RectTransform(Transform transform)
        {
            this.transform = transform;
        }

        public Vector2 anchoredPosition
        {
            get => transform.localPosition;
            // This is just the local position, with no anchors or pivot, which Unity's
            // anchoredPosition is measured from.
            set => transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z);
        }
    }
}
