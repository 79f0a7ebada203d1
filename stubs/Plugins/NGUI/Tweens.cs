// Stand-in for NGUI (not NGUI itself): UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha and UIPlayTween, written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a factor from 0 to 1 (or back) over duration seconds after delay, and writes the value
/// for it. A Once tween that reaches its end turns itself off and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mDirection = 1f;

    public float tweenFactor { get { return mFactor; } }

    protected virtual void Start() { Update(); }

    void OnDisable() { mStarted = false; }

    // The first update after a (re)start only samples: it moves nothing.
    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += duration == 0f ? mDirection * 2f : mDirection / duration * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -1f; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = 1f; }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == this) return;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(new List<EventDelegate>(onFinished));
            current = before;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Cos(val * Mathf.PI * 0.5f); break;
            case Method.EaseOut: val = Mathf.Sin(val * Mathf.PI * 0.5f); break;
            case Method.EaseInOut: val = 0.5f - 0.5f * Mathf.Cos(val * Mathf.PI); break;
            case Method.BounceIn: val = 1f - Bounce(1f - val); break;
            case Method.BounceOut: val = Bounce(val); break;
        }
        OnUpdate(val, isFinished);
    }

    // Falls to 1 and bounces three times, each bounce lower.
    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Turns the tween on in that direction from its current factor; the object is at once at
    /// the value for it. A tween already at that end finishes again on the next update.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    /// <summary>Back to the start of the last played direction, at once.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace = false;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public bool updateTable = false;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (!updateTable) return;
        var table = NGUITools.FindInParents<UITable>(transform);
        if (table != null) table.repositionNow = true;
    }
}

/// <summary>from and to are Euler angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(from * (1f - factor) + to * factor); }
}

/// <summary>Tweens the alpha of the UIRect on its object, or else of the first one below it.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIRect mRect;

    UIRect rect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null)
                {
                    var below = GetComponentsInChildren<UIRect>(true);
                    if (below.Length > 0) mRect = below[0];
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : 1f; }
        set { if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

/// <summary>Plays the tweens of tweenTarget (this object if none) that are in its group.</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public bool includeChildren = false;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        var tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (var tw in tweens)
            if (tw.tweenGroup == tweenGroup) tw.Play(forward);
    }
}
