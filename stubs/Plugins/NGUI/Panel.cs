// Stand-in for NGUI (not NGUI itself): UIPanel, UIScrollView, UIDragScrollView, SpringPanel, SpringPosition and UICenterOnChild, written from the scripts' calls.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Clipping mClipping = Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    /// <summary>Moving the clip fires onClipMove at once.</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) <= 0.001f && Mathf.Abs(mClipOffset.y - value.y) <= 0.001f) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    /// <summary>x, y: centre; z, w: size.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set
        {
            if (mClipRange == value) return;
            mClipRange = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public float width { get { return mClipping != Clipping.None ? mClipRange.z : Screen.width; } }
    public float height { get { return mClipping != Clipping.None ? mClipRange.w : Screen.height; } }

    /// <summary>The visible area in the panel's own space: centre and size.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            return mClipping != Clipping.None
                ? new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w)
                : new Vector4(0f, 0f, Screen.width, Screen.height);
        }
    }

    /// <summary>Bottom-left, top-left, top-right, bottom-right of the visible area, in world space.</summary>
    public override Vector3[] worldCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
            var t = transform;
            return new[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
        }
    }
}

/// <summary>Scrolls a clipped panel: a drag moves the panel one way and its clip the other, so the view stays
/// and the content moves.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public UICenterOnChild centerOnChild;
    UIPanel mPanel;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    void Awake() { mPanel = GetComponent<UIPanel>(); }
    void Start() { UpdateScrollbars(); }

    /// <summary>Bounds are measured afresh on every use, so there is nothing to forget.</summary>
    public void InvalidateBounds() { }

    // Per axis: how far the content must move so the view stays inside it; content smaller than the
    // view goes to its top-left corner.
    Vector3 ConstrainOffset(bool topLeftOnly)
    {
        if (!NGUITools.CalculateBounds(transform, transform, out Vector3 min, out Vector3 max)) return Vector3.zero;
        Vector4 r = panel.finalClipRegion;
        float vx0 = r.x - r.z * 0.5f, vx1 = r.x + r.z * 0.5f, vy0 = r.y - r.w * 0.5f, vy1 = r.y + r.w * 0.5f;
        Vector3 offset = Vector3.zero;
        if (canMoveHorizontally)
            offset.x = topLeftOnly || max.x - min.x <= r.z || min.x > vx0 ? vx0 - min.x : max.x < vx1 ? vx1 - max.x : 0f;
        if (canMoveVertically)
            offset.y = topLeftOnly || max.y - min.y <= r.w || max.y < vy1 ? vy1 - max.y : min.y > vy0 ? vy0 - min.y : 0f;
        return offset;
    }

    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        var spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
        MoveRelative(ConstrainOffset(true));
    }

    public bool RestrictWithinBounds(bool instant)
    {
        if (panel == null || panel.clipping == UIPanel.Clipping.None) return false;
        Vector3 offset = ConstrainOffset(false);
        if (offset.sqrMagnitude <= 0.1f) return false;
        if (instant) MoveRelative(offset);
        else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        return true;
    }

    /// <summary>Moves the content by relative, keeping the view where it is.</summary>
    public void MoveRelative(Vector3 relative)
    {
        if (relative.x == 0f && relative.y == 0f) { UpdateScrollbars(); return; }
        transform.localPosition += new Vector3(relative.x, relative.y, 0f);
        Vector2 co = panel.clipOffset;
        panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
        UpdateScrollbars();
    }

    /// <summary>
    /// This stub keeps no momentum: the content stops as soon as the drags stop. On release,
    /// dragEffect only picks between an instant move and a spring. NGUI's UIScrollView keeps the
    /// content moving by the drag's momentum after release when dragEffect asks for it.
    /// </summary>
    public void Press(bool pressed)
    {
        if (!NGUITools.GetActive(this)) return;
        if (pressed)
        {
            var sp = GetComponent<SpringPanel>();
            if (sp != null) sp.enabled = false;
        }
        else if (centerOnChild != null) centerOnChild.Recenter();
        else if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
    }

    /// <summary>Moves by the current touch's delta (screen pixels), along the allowed axes.</summary>
    public void Drag()
    {
        if (!NGUITools.GetActive(this) || UICamera.currentTouch == null) return;
        Vector2 delta = UICamera.currentTouch.delta;
        Camera cam = UICamera.current != null ? UICamera.current.cachedCamera : null;
        Vector3 w0 = cam != null ? cam.ScreenToWorldPoint(Vector3.zero) : Vector3.zero;
        Vector3 w1 = cam != null ? cam.ScreenToWorldPoint(delta) : (Vector3)delta;
        Transform parent = transform.parent;
        Vector3 offset = parent != null ? parent.InverseTransformPoint(w1) - parent.InverseTransformPoint(w0) : w1 - w0;
        if (!canMoveHorizontally) offset.x = 0f;
        if (!canMoveVertically) offset.y = 0f;
        MoveRelative(offset);
    }

    /// <summary>Bar size = visible share of the content; value = how far it is scrolled (left / top = 0).</summary>
    internal void UpdateScrollbars()
    {
        if (horizontalScrollBar == null && verticalScrollBar == null) return;
        NGUITools.CalculateBounds(transform, transform, out Vector3 min, out Vector3 max);
        Vector4 r = panel.finalClipRegion;
        SetBar(horizontalScrollBar, r.z, max.x - min.x, r.x - r.z * 0.5f - min.x);
        SetBar(verticalScrollBar, r.w, max.y - min.y, max.y - (r.y + r.w * 0.5f));
    }

    static void SetBar(UIProgressBar bar, float view, float content, float scrolled)
    {
        if (bar == null) return;
        bool fits = content <= view;
        if (bar is UIScrollBar sb) sb.barSize = fits ? 1f : view / content;
        bar.value = fits ? 0f : scrolled / (content - view);
    }
}

/// <summary>Put on an item inside a scroll view: its press and drag scroll the view.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView target { get { return scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(transform); } }

    void OnPress(bool pressed)
    {
        var sv = target;
        if (sv != null && enabled && NGUITools.GetActive(gameObject)) sv.Press(pressed);
    }

    /// <summary>
    /// This stub has no OnScroll handler, so a scroll-wheel message over the item moves nothing,
    /// unlike NGUI's UIDragScrollView, which passes the wheel delta on to its scroll view.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        var sv = target;
        if (sv != null && NGUITools.GetActive(this)) sv.Drag();
    }
}

/// <summary>Springs a scroll panel to target, moving its clip the other way, then turns itself off.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return from + (to - from) * (1f - Mathf.Exp(-strength * deltaTime));
    }

    void Update()
    {
        var t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = SpringLerp(before, target, strength, RealTime.deltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        t.localPosition = after;
        var panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        }
        var sv = GetComponent<UIScrollView>();
        if (sv != null) sv.UpdateScrollbars();
        if (!done) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>Springs an object's position to target, then calls onFinished and turns itself off.</summary>
public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public OnFinished onFinished;
    float mThreshold;

    void OnEnable() { mThreshold = 0f; }

    void Update()
    {
        var t = transform;
        Vector3 pos = worldSpace ? t.position : t.localPosition;
        if (mThreshold == 0f) mThreshold = (target - pos).sqrMagnitude * 0.00001f;
        pos = SpringLerp(pos);
        bool done = mThreshold >= (target - pos).sqrMagnitude;
        if (done) pos = target;
        if (worldSpace) t.position = pos; else t.localPosition = pos;
        if (!done) return;
        if (onFinished != null) onFinished();
        enabled = false;
    }

    Vector3 SpringLerp(Vector3 pos) { return SpringPanel.SpringLerp(pos, target, strength, RealTime.deltaTime); }
}

/// <summary>Springs the scroll view so that the active child nearest the view's centre is centred.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    UIScrollView mScrollView;
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void Start() { Recenter(); }
    void OnEnable() { if (mScrollView != null) Recenter(); }

    public void Recenter()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(transform);
            if (mScrollView == null) { Debug.LogWarning(GetType().Name + " requires a UIScrollView in its parents"); return; }
            mScrollView.centerOnChild = this;
        }
        UIPanel panel = mScrollView.panel;
        if (panel == null) return;
        Vector3[] corners = panel.worldCorners;
        Vector3 center = (corners[0] + corners[2]) * 0.5f;
        Transform closest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            var child = transform.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            float d = (child.position - center).sqrMagnitude;
            if (d < best) { best = d; closest = child; }
        }
        if (closest == null) return;

        Transform pt = panel.transform;
        Vector3 offset = pt.InverseTransformPoint(closest.position) - pt.InverseTransformPoint(center);
        if (mScrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        if (mScrollView.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
        offset.z = 0f;
        mCenteredObject = closest.gameObject;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
        if (onCenter != null) onCenter(mCenteredObject);
    }
}
