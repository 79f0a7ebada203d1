// Stand-in for NGUI (not NGUI itself): EventDelegate, UIEventListener, UICamera, NGUITools and RealTime, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback that a list holds: a method of a MonoBehaviour (kept by name, so a prefab can wire
/// it and a clone calls its own copy) or a plain delegate.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCachedCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call)
    {
        mCachedCallback = call;
        mTarget = call.Target as MonoBehaviour;
        mMethodName = call.Method.Name;
    }

    bool IsRaw { get { return ReferenceEquals(mTarget, null); } }

    public override bool Equals(object obj)
    {
        if (obj is Callback cb)
            return cb.Equals(mCachedCallback) || (cb.Target is MonoBehaviour mb && ReferenceEquals(mb, mTarget) && cb.Method.Name == mMethodName);
        if (obj is EventDelegate ed)
            return IsRaw ? ed.IsRaw && Equals(mCachedCallback, ed.mCachedCallback) : ReferenceEquals(mTarget, ed.mTarget) && mMethodName == ed.mMethodName;
        return false;
    }
    public override int GetHashCode() { return mMethodName == null ? 0 : mMethodName.GetHashCode(); }

    /// <summary>Calls the method; a destroyed target is skipped.</summary>
    public bool Execute()
    {
        if (!IsRaw && mTarget == null) return false;
        if (mCachedCallback == null && !IsRaw) mCachedCallback = Resolve();
        if (mCachedCallback == null) return false;
        mCachedCallback();
        return true;
    }

    // By name on the target's type and its base types, private ones too; a prefab that names an object
    // rather than a component gets the object's MonoBehaviour that has the method.
    Callback Resolve()
    {
        var m = FindMethod(mTarget.GetType());
        if (m == null)
            foreach (var mb in mTarget.GetComponents<MonoBehaviour>())
                if ((m = FindMethod(mb.GetType())) != null) { mTarget = mb; break; }
        if (m == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType().Name); return null; }
        var target = mTarget;
        return () => m.Invoke(target, null);
    }

    MethodInfo FindMethod(Type type)
    {
        for (var t = type; t != null; t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == mMethodName && m.GetParameters().Length == 0) return m;
        return null;
    }

    /// <summary>Runs every delegate in order; an exception in one is logged and the rest still run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; ++i)
        {
            var ed = list[i];
            if (ed == null) continue;
            try { ed.Execute(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Adds the callback unless the list already holds it (same delegate, or same target and method name).</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) { Debug.LogWarning("Attempting to add a callback to a list that's null"); return null; }
        foreach (var ed in list)
            if (ed != null && ed.Equals(callback)) return ed;
        var added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }
}

/// <summary>Turns NGUI's messages into delegate calls; each runs only while the object's collider is enabled.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public VoidDelegate onClick, onDoubleClick, onDragStart, onDragEnd;
    public BoolDelegate onPress, onSelect, onHover;
    public VectorDelegate onDrag;
    public FloatDelegate onScroll;
    public ObjectDelegate onDrop;

    bool isColliderEnabled
    {
        get { var c = GetComponent<Collider>(); return c != null && c.enabled; }
    }

    void OnClick() { if (isColliderEnabled && onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (isColliderEnabled && onDoubleClick != null) onDoubleClick(gameObject); }
    void OnPress(bool isPressed) { if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (isColliderEnabled && onSelect != null) onSelect(gameObject, selected); }
    void OnHover(bool isOver) { if (isColliderEnabled && onHover != null) onHover(gameObject, isOver); }
    void OnDragStart() { if (isColliderEnabled && onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (isColliderEnabled && onDrag != null) onDrag(gameObject, delta); }
    void OnDragEnd() { if (isColliderEnabled && onDragEnd != null) onDragEnd(gameObject); }
    void OnDrop(GameObject go) { if (isColliderEnabled && onDrop != null) onDrop(gameObject, go); }
    void OnScroll(float delta) { if (isColliderEnabled && onScroll != null) onScroll(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>The UI camera. The input itself comes from the device stand-in, which sets currentTouch and
/// sends the messages through Notify and selectedObject.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos, delta, totalDelta;
        public GameObject pressed, current;
    }

    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static GameObject hoveredObject;
    static GameObject mSelected;
    Camera mCam;

    public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

    /// <summary>Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            if (mSelected != null) Notify(mSelected, "OnSelect", false);
            mSelected = value;
            if (mSelected != null) Notify(mSelected, "OnSelect", true);
        }
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj);
    }

    void OnEnable() { if (current == null) current = this; }
    void OnDisable() { if (current == this) current = null; }
}

public static class NGUITools
{
    public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }
    public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
    public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }

    /// <summary>The component on the object or its nearest ancestor, active or not.</summary>
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (var t = trans; t != null; t = t.parent)
        {
            var c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
    public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : FindInParents<T>(go.transform); }

    /// <summary>Bounds of the enabled widgets under content (skipping inactive children), in relativeTo's space.</summary>
    internal static bool CalculateBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        bool found = false;
        var pending = new Stack<Transform>();
        pending.Push(content);
        while (pending.Count > 0)
        {
            var t = pending.Pop();
            foreach (var w in t.GetComponents<UIWidget>())
            {
                if (!w.enabled) continue;
                foreach (var corner in w.worldCorners)
                {
                    var p = relativeTo.InverseTransformPoint(corner);
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                    found = true;
                }
            }
            for (int i = t.childCount - 1; i >= 0; --i)
                if (t.GetChild(i).gameObject.activeSelf) pending.Push(t.GetChild(i));
        }
        if (!found) min = max = Vector3.zero;
        return found;
    }
}

/// <summary>NGUI's clock; time never scales here, so it is the engine's.</summary>
public class RealTime : MonoBehaviour
{
    public static float time { get { return Time.time; } }
    public static float deltaTime { get { return Time.deltaTime; } }
}
