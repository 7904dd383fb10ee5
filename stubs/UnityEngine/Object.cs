// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and the attribute the scripts carry. The host side (activation,
// messages, coroutines, cloning, deferred destruction) lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        /// <summary>
        /// Equals compares references only, so a destroyed object does not equal null here, while
        /// Unity's Object.Equals, like ==, treats it as null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => Engine.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, false, position, rotation);

        /// <summary>Takes effect at the end of the frame; the object then compares equal to null.</summary>
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            this.components.Add(transform);
            Engine.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfValue) return false;
                    if (t.parent == null && t.gameObject.isAsset) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActivityChanged(this, was);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        /// <summary>
        /// This searches the object and every descendant whatever their activity, while Unity's
        /// GetComponentInChildren without includeInactive skips inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        /// <summary>Copies the state of a component of the same type into this new one, for Instantiate.</summary>
        internal protected virtual void CopyFrom(Component source, Engine.Cloner cloner) => cloner.CopyFields(source, this);
        /// <summary>Engine hooks for the built-in components (scripts use messages instead).</summary>
        internal protected virtual void EngineEnable() { }
        internal protected virtual void EngineDisable() { }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
        internal void SetEnabledSilently(bool value) => enabledValue = value;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentValue == null ? local : parentValue.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = (parentValue == null ? p : parentValue.InverseTransformPoint(p)) - localPosition;
            l = Quaternion.Inverse(localRotation) * l;
            return new Vector3(Div(l.x, localScale.x), Div(l.y, localScale.y), Div(l.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.ActivityChanged(gameObject, was);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
