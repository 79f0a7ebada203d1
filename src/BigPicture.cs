/*
 * Lets a picture inside a clipped NGUI panel be dragged: a mostly horizontal drag scrolls the
 * whole panel and, on release, pages its SpringPanel by one panel width, while a mostly vertical
 * drag moves only this picture and springs it back once an edge passes the panel's top or bottom.
 * The static _Point carries the drag direction from OnDrag to OnDragEnd and is shared by every
 * instance. SetTextureSize resizes the picture and pushes the right-hand neighbour so the two do
 * not overlap.
 */
using com.sytelor;
using UnityEngine;

public class BigPicture : MonoBehaviour
{
    [SerializeField]
    private UITexture _Texture;
    [SerializeField]
    private int _Index;
    [SerializeField]
    private UIPanel _Panel;
    [SerializeField]
    private SpringPosition _SpringPos;

    private SpringPanel _SpringPanel;
    private Transform _PanelTrans;

    private Vector3 _PanelStartTrans;
    private BoxCollider _Box;
    [SerializeField]
    private BigPicture _LeftPicture;
    [SerializeField]
    private BigPicture _RightPicture;
    /// <summary>
    /// Set by OnDrag and cleared by OnDragEnd after one use; OnDestroy resets it so a later
    /// instance starts with no direction.
    /// </summary>
    public static Point _Point;
    [SerializeField]
    private Vector3 _FirstPos = Vector3.zero;

    private Transform _Trans;

    public int PictureWidth
    {
        get { return _Texture.width; }
    }

    public Transform Trans
    {
        get { return _Trans; }
    }

    private void OnDestroy()
    {
        _Point = Point.None;
    }

    // Use this for initialization
    private void Start()
    {
        Debug.LogError("在这里有 BigPicture 的引用  " + this);
        _Trans = transform;
        _PanelTrans = _Panel.transform;
        // Captured once here; PanelRight and PanelLeft use this starting x rather than the current
        // one, so the horizontal limits stay fixed while drags move the panel.
        _PanelStartTrans = _PanelTrans.localPosition;
        _SpringPanel = _PanelTrans.GetComponent<SpringPanel>();
        _Box = _Trans.GetComponent<BoxCollider>();

        Debug.Log(BottomBorder + "   PanelBottom  " + PanelBottom);
    }

    private void OnDrag(Vector2 delte)
    {
        if (Mathf.Abs(delte.x) > Mathf.Abs(delte.y))
        {
            if (delte.x < 0)
            {
                _Point = Point.Left;
            }
            else if (delte.x > 0)
            {
                _Point = Point.Right;
            }
            // Moving the panel by dx and its clipOffset by -dx keeps the clip window still on
            // screen while the content scrolls under it.
            _PanelTrans.localPosition += new Vector3(delte.x, 0);
            _Panel.clipOffset -= new Vector2(delte.x, 0);
        }
        else
        {
            // Turned off so a spring-back still running does not fight the drag; RestBorder turns
            // it on again.
            _SpringPos.enabled = false;
            {
                _Trans.localPosition += new Vector3(0, delte.y, 0);
                Debug.Log(delte.y);
                // Dragging up with the bottom edge at or above the panel bottom targets the y that
                // puts the bottom edge exactly on PanelBottom; the top case mirrors it for
                // downward drags.
                if (BottomBorder >= PanelBottom && delte.y >= 0)
                {
                    RestBorder(_Trans.localPosition.x, GetPosYFromBottom, 0);
                }
                else if (TopBorder < PanelTop && delte.y <= 0)
                {
                    RestBorder(_Trans.localPosition.x, GetPosYFromTop, 0);
                }
            }
        }
    }


    private void OnDragEnd()
    {
        Debug.Log(_Texture.width);
        if (_Point == Point.Left)
        {
            _Point = Point.None;

            // A picture wider than the panel pages left only once its right edge is inside the
            // panel and GetPosX is at or left of PanelLeft; a narrower one needs only the GetPosX
            // test.
            if (_Texture.width > _Panel.width)
            {
                if (RightBorder <= PanelRight && GetPosX <= PanelLeft)
                {
                    _SpringPanel.target -= new Vector3(_Panel.width, 0);
                    _SpringPanel.enabled = true;
                }
            }
            else
            {
                Debug.Log(GetPosX + "   " + PanelLeft);
                if (GetPosX <= PanelLeft)
                {
                    _SpringPanel.target -= new Vector3(_Panel.width, 0);
                    _SpringPanel.enabled = true;
                }
            }

        }
        else if (_Point == Point.Right)
        {
            _Point = Point.None;
            Debug.Log("Right");
            if (_Texture.width > _Panel.width)
            {

                if (LeftBorder >= PanelLeft && GetPosX >= PanelRight)
                {
                    _SpringPanel.target += new Vector3(_Panel.width, 0);
                    _SpringPanel.enabled = true;
                }
            }
            else
            {
                Debug.Log("Name " + _Trans.name);
                Debug.Log(GetPosX + "  xxx  " + PanelRight);

                if (GetPosX >= PanelRight)
                {
                    _SpringPanel.target += new Vector3(_Panel.width, 0);
                    _SpringPanel.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Setting adds value to the current width rather than replacing it, e.g. width 800 and value
    /// 50 gives 850; the box collider grows by the same amount on each axis where the texture
    /// exceeds the panel, and _RightPicture must be assigned.
    /// </summary>
    public int SetTextureSize
    {
        get { return _Texture.width; }
        set
        {
            _Texture.width += value;
            if (_Texture.width > _Panel.width)
            {
                _Box.size += new Vector3(value, 0, 0);
            }
            if (_Texture.height > _Panel.height)
            {
                _Box.size += new Vector3(0, value, 0);
            }

            // When this right edge reaches the neighbour's left edge, the neighbour moves by the
            // same delta; when shrinking leaves a gap, gap is negative and RestPos pulls the
            // neighbour back by it.
            if (RightBorder >= _RightPicture.LeftBorder)
            {
                _RightPicture.SetPosX(value);
            }
            else if (value < 0)
            {
                float gap = RightBorder - _RightPicture.LeftBorder;
                _RightPicture.RestPos(gap);
            }
        }
    }

    public Vector3 FirstPos
    {
        get { return _FirstPos; }
        set { _FirstPos = value; }
    }

    public float LeftBorder
    {
        get
        {
            // Horizontal edges are the picture x minus the panel x, half a texture width either
            // side; e.g. picture 500, panel -300 and width 400 give 600 and 1000.
            return _Trans.localPosition.x - _PanelTrans.localPosition.x - _Texture.width * 0.5f;
        }
    }

    public float RightBorder
    {
        get
        {
            return _Trans.localPosition.x - _PanelTrans.localPosition.x + _Texture.width * 0.5f;
        }
    }

    public float TopBorder
    {
        get
        {
            return _Trans.localPosition.y + _PanelTrans.localPosition.y + _Texture.height * 0.5f;
        }
    }

    public float BottomBorder
    {
        get
        {
            return _Trans.localPosition.y + _PanelTrans.localPosition.y - _Texture.height * 0.5f;
        }
    }

    public float GetPosYFromTop
    {
        // Solves TopBorder == PanelTop for the picture's local y: PanelTop 300, height 400 and
        // panel y 0 give 100.
        get { return PanelTop - _Texture.height * 0.5f - _PanelTrans.localPosition.y; }
    }

    public float GetPosYFromBottom
    {
        // Solves BottomBorder == PanelBottom the same way, placing the bottom edge on the panel's
        // lower clip edge.
        get { return PanelBottom + _Texture.height * 0.5f - _PanelTrans.localPosition.y; }
    }

    public float GetPosX
    {
        get { return _PanelTrans.localPosition.x - _Texture.width * 0.5f; }
    }

    public float PanelBottom
    {
        get
        {
            // baseClipRegion.w is the clip height and .z the clip width, so these four properties
            // give the clip edges around the panel.
            return _PanelTrans.localPosition.y - _Panel.baseClipRegion.w * 0.5f;
        }
    }

    public float PanelTop
    {
        get { return PanelBottom + _Panel.baseClipRegion.w; }
    }

    public float PanelRight
    {
        get { return _PanelStartTrans.x + _Panel.baseClipRegion.z * 0.5f; }
    }

    public float PanelLeft
    {
        get { return PanelRight - _Panel.baseClipRegion.z; }
    }
    public void RestBorder(Vector3 v3)
    {
        _SpringPos.target = v3;
        _SpringPos.enabled = true;
    }

    public void RestBorder(float x, float y, float z)
    {
        _SpringPos.target = new Vector3(x, y, z);
        _SpringPos.enabled = true;
    }

    public void SetPosX(float x)
    {
        _Trans.localPosition += new Vector3(x, 0, 0);
    }

    public void RestPos(float x)
    {
        if ((_Trans.localPosition.x > 0 && _Trans.localPosition.x - FirstPos.x >= 2) ||
           (_Trans.localPosition.x < 0 && _Trans.localPosition.x - FirstPos.x >= -2))
            _Trans.localPosition += new Vector3(x, 0, 0);
    }
}
