/*
 * Keeps a color picker and four 0–255 text fields (r, g, b, a) in step through a shared singleton.
 * Picker changes are written into the r/g/b fields as truncated integers and passed on to
 * EditorColorPanel.colorPickerDel, together with the cached alpha. Field edits are parsed back
 * into the cached components and pushed into the picker with Select. SetRGBA seeds the fields and
 * caches from outside, which EditorColorPanel.GetColor relies on.
 */
using UnityEngine;

public class ChangeValue : MonoBehaviour
{

    /// <summary>
    /// Last-awakened instance; EditorColorPanel reaches the fields through it.
    /// </summary>
    public static ChangeValue _instance;
    public UIInput _r;
    public UIInput _g;
    public UIInput _b;
    public UIInput _a;

    UIColorPicker _colorPicker;

    /// <summary>
    /// Cached components in 0–1, defaulting to opaque white; _SetCurrentColor rebuilds the picker
    /// color from all four.
    /// </summary>
    float _alpha = 1;
    float _colorR = 1;
    float _colorG = 1;
    float _colorB = 1;

    void Awake()
    {
        _instance = this;
    }


    void Start()
    {
        _colorPicker = transform.GetComponent<UIColorPicker>();
        EventDelegate.Add(_colorPicker.onChange, () =>
        {
            _colorR = _colorPicker.value.r;
            _colorG = _colorPicker.value.g;
            _colorB = _colorPicker.value.b;
            // The int cast truncates, so 0.5 * 255 = 127.5 is shown as "127".
            _r.value = ((int)(_colorR * 255)).ToString();
            _g.value = ((int)(_colorG * 255)).ToString();
            _b.value = ((int)(_colorB * 255)).ToString();
            // The picker's own alpha is not used; the alpha field's cached value is sent instead.
            if (EditorColorPanel.colorPickerDel != null) EditorColorPanel.colorPickerDel(new Color(_colorR, _colorG, _colorB, _alpha));
        });
        EventDelegate.Add(_r.onChange, () =>
        {
            _colorR = _StrToFloat(_r);
            _SetCurrentColor();
        });
        EventDelegate.Add(_g.onChange, () =>
        {
            _colorG = (_StrToFloat(_g));
            _SetCurrentColor();
        });
        EventDelegate.Add(_b.onChange, () =>
        {
            _colorB = (_StrToFloat(_b));
            _SetCurrentColor();
        });
        EventDelegate.Add(_a.onChange, () =>
        {
            _alpha = (_StrToFloat(_a));
            _SetCurrentColor();
        });
    }

    void _SetCurrentColor()
    {
        // Editing one field keeps the other three components as they were last parsed or set.
        _colorPicker.Select(new Color(_colorR, _colorG, _colorB, _alpha));
    }

    /// <summary>
    /// Only writes fields and caches and does not call Select; the caller selects the picker
    /// itself.
    /// </summary>
    public void SetRGBA(Color color)
    {
        _r.value = ((int)(color.r * 255)).ToString();
        _g.value = ((int)(color.g * 255)).ToString();
        _b.value = ((int)(color.b * 255)).ToString();
        _a.value = ((int)(color.a * 255)).ToString();
        _colorR = color.r;
        _colorG = color.g;
        _colorB = color.b;
        _alpha = color.a;
    }


    /// <summary>
    /// Maps field text to 0–1. Blank or non-numeric text counts as 0, and anything above 255 is
    /// clamped and written back, so "300" becomes 255 and returns 1.
    /// </summary>
    float _StrToFloat(UIInput input)
    {
        string value = input.value;
        value = value.Trim();
        if (value == null || value == string.Empty)
        {
            value = "0";
        }

        float v;
        float.TryParse(value, out v);
        if (v > 255)
        {
            v = 255;
            input.value = v.ToString();
        }
        return v / 255;
    }
}
