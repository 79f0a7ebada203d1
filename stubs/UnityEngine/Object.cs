// Stand-in for the Unity engine (not the engine itself): the object model that the scripts use.
// Object with Unity's "fake null", GameObject, Component, Behaviour, MonoBehaviour and Instantiate.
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
        string _name = "";

        public string name
        {
            get { return this is Component c ? c.gameObject._name : _name; }
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public static bool operator ==(Object x, Object y) { return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y); }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(null, map);
            foreach (var pair in map)
                if (pair.Key is Component from) Serializer.CopyFields(from, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            if (clone.activeSelf) clone.Activate();
            return (T)map[original];
        }
        public static Object Instantiate(Object original) { return Instantiate<Object>(original); }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Host.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        /// <summary>
        /// Empty here, while Unity keeps the object alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var root in Host.Roots.ToArray())
                foreach (var go in root.Walk())
                    if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool _active = true;
        readonly Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Host.LoadingAsset) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            _transform = new Transform();
            _transform.owner = this;
            components.Add(_transform);
            if (!asset) Host.Roots.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return !destroyed && !isAsset && _active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool wasActive = activeInHierarchy;
            _active = value;
            if (!wasActive && activeInHierarchy) Activate();
            else if (wasActive && !activeInHierarchy) Deactivate();
        }

        // Awake then OnEnable, object by object, for every component that becomes active.
        internal void Activate()
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !b.destroyed) b.Wake();
            foreach (var child in _transform.children.ToArray())
                if (child.gameObject._active) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var child in _transform.children.ToArray())
                if (child.gameObject._active) child.gameObject.Deactivate();
            foreach (var c in components.ToArray())
                if (c is Behaviour b && b.enabled && b.isEnabledCalled) b.Disable();
        }

        internal IEnumerable<GameObject> Walk()
        {
            yield return this;
            foreach (var child in _transform.children.ToArray())
                foreach (var go in child.gameObject.Walk()) yield return go;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name, false);
            clone._active = _active;
            clone.layer = layer;
            clone.tag = tag;
            map[this] = clone;
            map[_transform] = clone._transform;
            clone._transform.localPosition = _transform.localPosition;
            clone._transform.localRotation = _transform.localRotation;
            clone._transform.localScale = _transform.localScale;
            if (parent != null) clone._transform.AttachTo(parent);
            foreach (var c in components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = clone;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                if (c is Collider col) ((Collider)copy).enabled = col.enabled;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in _transform.children)
                child.gameObject.CloneTree(clone._transform, map);
            return clone;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return _transform.ChildComponent<T>(); }
        public T GetComponentInParent<T>() { return _transform.ParentComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _transform.ChildComponents<T>(includeInactive); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (activeInHierarchy && c is Behaviour b) b.Wake();
            return c;
        }

        /// <summary>Stand-in: the primitive's mesh is not made (nothing is rendered); it holds its renderer and collider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            // A bare Collider here, while Unity gives a sphere primitive a SphereCollider.
            go.AddComponent<Collider>();
            return go;
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Host.Roots.ToArray())
                foreach (var go in root.Walk())
                    if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        public void SendMessage(string methodName, object value = null) { Host.SendMessage(this, methodName, value); }
        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (var go in Walk().ToArray()) if (go.activeInHierarchy) Host.SendMessage(go, methodName, value);
        }
    }

    public enum PrimitiveType { Sphere }

    public class Component : Object
    {
        internal GameObject owner;
        public Transform transform { get { return owner.transform; } }
        public GameObject gameObject { get { return owner; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, isEnabledCalled, started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (owner == null || !owner.activeInHierarchy) return;
                if (value) { if (!awoken) Wake(); else Enable(); }
                else if (isEnabledCalled) Disable();
            }
        }
        public bool isActiveAndEnabled { get { return enabledFlag && owner.activeInHierarchy; } }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Register(this);
                Host.Call(this, "Awake");
                if (destroyed || !owner.activeInHierarchy) return;
            }
            if (enabledFlag) Enable();
        }
        internal void Enable()
        {
            if (isEnabledCalled) return;
            isEnabledCalled = true;
            Host.Call(this, "OnEnable");
        }
        internal void Disable()
        {
            isEnabledCalled = false;
            Host.Call(this, "OnDisable");
            Host.StopCoroutines(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Host.CancelInvokes(this); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine : YieldInstruction { internal IEnumerator routine; internal MonoBehaviour owner; }
    public class YieldInstruction { }
    /// <summary>
    /// Always done here, while Unity reports done only when the operation finishes.
    /// </summary>
    public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }
}
