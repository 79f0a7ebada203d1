// Stand-in for NGUI (not NGUI itself): UIInput, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>A text field. Its label shows the value (masked for passwords), or the default text while empty
/// and not selected. onChange runs on every change, unless another input's onChange is running
/// (UIInput.current is set).</summary>
public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public bool selectAllTextOnFocus = true;
    public Color activeTextColor = Color.white;
    /// <summary>
    /// Caret and selection colours are kept but nothing draws them in this stub, unlike NGUI's
    /// UIInput, which shows a blinking caret and highlights the selected text while the field is
    /// selected.
    /// </summary>
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public Color selectionColor = new Color(1f, 0.875f, 0.55f, 0.5f);
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    // null until known: the label's own text is then taken as the default text.
    [SerializeField] protected string mDefaultText;
    [SerializeField] protected Color mDefaultColor = Color.white;
    [SerializeField] protected bool mDoInit = true;
    protected static int mDrawStart = 0;
    protected static string mLastIME = "";
    protected int mSelectionStart = 0;
    protected int mSelectionEnd = 0;
    protected UITexture mCaret = null;
    protected float mNextBlink = 0f;
    protected float mLastAlpha = 0f;
    protected int mSelectMe = -1;
    protected int mSelectTime = -1;

    public string defaultText
    {
        get { if (mDoInit) Init(); return mDefaultText ?? ""; }
        set { if (mDoInit) Init(); mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public Color defaultColor
    {
        get { if (mDoInit) Init(); return mDefaultColor; }
        set { if (mDoInit) Init(); mDefaultColor = value; UpdateLabel(); }
    }

    public string value
    {
        get { if (mDoInit) Init(); return mValue; }
        set { Set(value, true); }
    }

    /// <summary>Selecting goes through UICamera.selectedObject, which sends OnSelect.</summary>
    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) UICamera.selectedObject = gameObject;
            else if (isSelected) UICamera.selectedObject = null;
        }
    }

    /// <summary>Takes the label's text and colour as the defaults, once the label is known.</summary>
    protected void Init()
    {
        if (!mDoInit || label == null) return;
        mDoInit = false;
        if (mDefaultText == null) mDefaultText = label.text;
        mDefaultColor = label.color;
    }

    public void Set(string value, bool notify = true)
    {
        if (mDoInit) Init();
        if (value == this.value) return;
        value = Validate(value);
        if (mValue == value) return;
        mValue = value;
        mSelectionStart = mSelectionEnd = value.Length;
        UpdateLabel();
        if (notify) ExecuteOnChange();
    }

    protected string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        var sb = new StringBuilder(val.Length);
        foreach (char ch in val)
        {
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            char c = Validate(sb.ToString(), sb.Length, ch);
            if (c != 0) sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>The character to insert at pos, or 0 to refuse it.</summary>
    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                return char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")) ? ch : (char)0;
            case Validation.Float:
                return char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")) || (ch == '.' && !text.Contains(".")) ? ch : (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) ? ch : (char)0;
            case Validation.Username:
                return char.IsLetterOrDigit(ch) ? char.ToLowerInvariant(ch) : (char)0;
            case Validation.Name:
                // In this stub, Name keeps each letter as typed, unlike NGUI's Name validation,
                // which also capitalises the first letter of each word.
                return char.IsLetter(ch) || (ch == ' ' && pos > 0 && text[pos - 1] != ' ') ? ch : (char)0;
            case Validation.Filename:
                return "\\/:*?\"<>|".IndexOf(ch) < 0 ? ch : (char)0;
        }
        return ch;
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        if (mDoInit) Init();
        bool selected = isSelected;
        bool empty = string.IsNullOrEmpty(mValue);
        label.color = empty && !selected ? mDefaultColor : activeTextColor;
        if (empty) label.text = selected ? "" : mDefaultText;
        else label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        mLastAlpha = label.finalAlpha;
    }

    /// <summary>Replaces the selected text with text, character by character through validation and the
    /// character limit, then runs onChange.</summary>
    protected virtual void Insert(string text)
    {
        string val = mValue ?? "";
        int start = Mathf.Clamp(Mathf.Min(mSelectionStart, mSelectionEnd), 0, val.Length);
        int end = Mathf.Clamp(Mathf.Max(mSelectionStart, mSelectionEnd), 0, val.Length);
        string right = val.Substring(end);
        var sb = new StringBuilder(val.Substring(0, start));
        foreach (char ch in text)
        {
            if (characterLimit > 0 && sb.Length + right.Length >= characterLimit) break;
            char c = Validate(sb.ToString(), sb.Length, ch);
            if (c != 0) sb.Append(c);
        }
        mSelectionStart = mSelectionEnd = sb.Length;
        mValue = sb.Append(right).ToString();
        UpdateLabel();
        ExecuteOnChange();
    }

    protected void ExecuteOnChange()
    {
        if (current != null || onChange == null || onChange.Count == 0) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }

    protected virtual void Start()
    {
        if (mDoInit) Init();
        UpdateLabel();
    }

    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected)
        {
            selection = this;
            if (mDoInit) Init();
            mSelectMe = mSelectTime = Time.frameCount;
        }
        else
        {
            if (selection == this) selection = null;
            mSelectMe = -1;
            Input.imeCompositionMode = IMECompositionMode.Auto;
        }
        UpdateLabel();
    }

    /// <summary>While selected, from the frame after selection: the characters typed this frame
    /// (Input.inputString) go in; backspace removes the one before the caret.</summary>
    protected virtual void Update()
    {
        if (!isSelected || mSelectTime == Time.frameCount) return;
        if (mDoInit) Init();
        if (mSelectMe != -1 && mSelectMe != Time.frameCount)
        {
            mSelectMe = -1;
            mSelectionEnd = string.IsNullOrEmpty(mValue) ? 0 : mValue.Length;
            mSelectionStart = selectAllTextOnFocus ? 0 : mSelectionEnd;
            UpdateLabel();
        }
        // Only typed characters and backspace are handled in this stub, unlike NGUI's UIInput,
        // which also handles the arrow, Home, End and Delete keys and copy and paste, and submits
        // on Enter.
        foreach (char ch in Input.inputString ?? "")
        {
            if (ch == '\b')
            {
                if (mSelectionStart == mSelectionEnd && mSelectionStart > 0) --mSelectionStart;
                Insert("");
            }
            else if (ch >= ' ') Insert(ch.ToString());
        }
    }
}
