// Stand-in for NGUI (not NGUI itself): UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas and UIRoot, written from the scripts' calls.
using UnityEngine;

/// <summary>Anything with an alpha: widgets and panels. The alpha seen on screen is the product up the chain
/// of rects above it.</summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// The alpha here is always 1, and a value that is set is dropped. In NGUI, UIRect leaves alpha
    /// abstract, and each subclass stores its own.
    /// </summary>
    public virtual float alpha { get { return 1f; } set { } }

    public float finalAlpha { get { var p = parentRect; return alpha * (p != null ? p.finalAlpha : 1f); } }

    protected virtual UIRect parentRect
    {
        get { return transform.parent == null ? null : NGUITools.FindInParents<UIRect>(transform.parent); }
    }

    public virtual Vector3[] worldCorners
    {
        // All four corners are the transform's position, so the rectangle has no size. In NGUI,
        // UIRect leaves worldCorners abstract for each subclass to supply.
        get { var p = transform.position; return new[] { p, p, p, p }; }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;
    public bool autoResizeBoxCollider = false;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }
    /// <summary>
    /// The texture is always null here. In NGUI, the base widget takes mainTexture from its
    /// material.
    /// </summary>
    public virtual Texture mainTexture { get { return null; } set { } }

    // A widget on a panel's own object belongs to that panel.
    protected override UIRect parentRect
    {
        get { var panel = GetComponent<UIPanel>(); return panel != null ? panel : base.parentRect; }
    }

    /// <summary>Ignored while the height drives the width; otherwise the height follows the aspect rule.</summary>
    public int width
    {
        get { return mWidth; }
        set
        {
            if (value < minWidth) value = minWidth;
            if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (value < minHeight) value = minHeight;
            if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
        }
    }

    public void SetDimensions(int w, int h)
    {
        if (mWidth == w && mHeight == h) return;
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        else aspectRatio = mWidth / (float)mHeight;
        if (autoResizeBoxCollider) ResizeCollider();
    }

    void ResizeCollider()
    {
        var box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector2 po = pivotOffset;
        box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    /// <summary>Where the pivot sits in the rectangle: (0,0) bottom-left, (1,1) top-right.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f);
        }
    }

    /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
    public override Vector3[] worldCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            var t = transform;
            return new[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
        }
    }

    public virtual void MakePixelPerfect()
    {
        var t = transform;
        Vector3 pos = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 scale = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;
    public bool applyGradient = false;

    public Type type { get { return mType; } set { mType = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] bool mApplyGradient = false;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    /// <summary>The texture's size, each side rounded up to even, written through width and height, so
    /// the aspect rule in force applies.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex == null || (mType != Type.Simple && mType != Type.Filled)) return;
        int w = tex.width, h = tex.height;
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}

/// <summary>The root of the interface; the stand-in does no scaling.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
