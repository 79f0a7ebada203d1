// Stand-in for NGUI (not NGUI itself): UIToggle, UIProgressBar, UISlider, UIScrollBar, UIPopupList, UIColorPicker, UIButtonColor and UIButton, written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A check box; toggles in the same non-zero group are radio buttons.</summary>
public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive;
    bool mStarted;

    /// <summary>Before Start it is startsActive; a toggle in a group cannot be turned off by itself.</summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mStarted = true;
        mIsActive = startsActive;
        if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
    }

    void OnClick()
    {
        var c = GetComponent<Collider>();
        if (enabled && c != null && c.enabled) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (var other in list.ToArray())
                if (other != this && other.group == group && other.mStarted) other.Set(false);
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}

/// <summary>A value from 0 to 1. onChange runs once at Start, then on each change while active.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public int numberOfSteps = 0;
    [SerializeField] protected float mValue = 1f;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mStarted;

    public float value
    {
        get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (mStarted && before != this.value && NGUITools.GetActive(this)) Notify();
        }
    }

    protected virtual void Start()
    {
        mStarted = true;
        Notify();
    }

    void Notify()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}

/// <summary>A drag along the slider moves its value by the drag's share of the slider's width (its collider's).</summary>
public class UISlider : UIProgressBar
{
    void OnDrag(Vector2 delta) { value += delta.x / GetComponent<BoxCollider>().size.x; }
}

public class UIScrollBar : UISlider
{
    [SerializeField] protected float mSize = 1f;

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    [SerializeField] protected string mSelectedItem;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (value == null || current != null) return;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

/// <summary>A colour picker over hue (x) and brightness (y).</summary>
public class UIColorPicker : MonoBehaviour
{
    public static UIColorPicker current;

    public Color value = Color.white;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mStarted;

    void Start() { mStarted = true; }

    /// <summary>Picks the colour, runs onChange (after Start), and returns where it sits on the picker.</summary>
    public Vector2 Select(Color c)
    {
        value = c;
        if (mStarted && current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
        float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b)), min = Mathf.Min(c.r, Mathf.Min(c.g, c.b)), d = max - min;
        float hue = d == 0f ? 0f : max == c.r ? (c.g - c.b) / d : max == c.g ? 2f + (c.b - c.r) / d : 4f + (c.r - c.g) / d;
        return new Vector2(Mathf.Repeat(hue / 6f, 1f), max);
    }
}

/// <summary>The colours a button shows; the stand-in does not animate them.</summary>
public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
    public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
    public Color disabledColor = Color.grey;
    [SerializeField] Color mDefaultColor;
    [SerializeField] bool mInitDone;

    /// <summary>The target widget's colour when first asked.</summary>
    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; }
    }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        var w = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = w != null ? w.color : Color.white;
    }
}

/// <summary>Runs its onClick delegates when clicked while it and its collider are enabled.</summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        var c = GetComponent<Collider>();
        if (current != null || !enabled || c == null || !c.enabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}
