/*
 * Recycles a fixed set of child objects to show a long single row or column inside an NGUI scroll
 * view. SetItemInfo takes the data count and a fill callback; its first call collects the
 * children, hooks their clicks, subscribes WrapContent to the panel's clip movement and then fills
 * the first items. While scrolling, WrapContent moves any child that drifts more than half the
 * pool's length from the view centre to the other end and has the callback fill it for its new
 * data index. The reset methods bring items and panel back to the start, through a SpringPanel
 * when one is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 文件显示一列的内容
/// </summary>
public class ScrollList_Single : MonoBehaviour {

	
	[SerializeField]
	private UIScrollView _ScrollView;
	/// <summary>
	/// Spacing between items along the scroll axis in local units; placement and index calculation
	/// both use it.
	/// </summary>
	[SerializeField]
	private int _ItemSize = 333;	//大小
	[SerializeField]
	private bool _Horizontal; 	//方向
	/// <summary>
	/// Fill callback taking an item and a data index; SetItemInfo must set it before any filling or
	/// wrapping.
	/// </summary>
	public Action<Transform, int> _PictureListDel;
    [SerializeField]
    private MyScrollBar _myScrollBar;
    [SerializeField]
    private SpringPanel _springPanel;


    private UIPanel _Panel;

	private Transform _Trans;
    /// <summary>
    /// Number of data rows, used as the upper limit when wrapping.
    /// </summary>
    private int _AllLine = 0;

    
	private List<Transform> _mChildren = new List<Transform>();
    /// <summary>
    /// Pool size, replaced by the child count in StartInit.
    /// </summary>
    private int _AllItem = 16;

    private int _DataCount = 0;			//数据总数量
	/// <summary>
	/// With both left at 0, the range test in WrapContent passes for every index.
	/// </summary>
	private int minIndex = 0;
	private int maxIndex = 0;

    protected Transform _panelTrans;
    protected float _listLenght;
    /// <summary>
    /// How far the list reaches beyond the visible panel: list length minus panel height, passed to
    /// the scroll bar.
    /// </summary>
    protected float _exceedPanelDis = 0f;

    /// <summary>
    /// Filled on the first read of PanelRange; 0 means not read yet.
    /// </summary>
    protected float _panelRange;

    /// <summary>
    /// True until the first SetItemInfo has done the one-time setup.
    /// </summary>
    private bool _isStart = true;

    /// <summary>
    /// 控制每个ITEM
    /// </summary>
    public List<Transform> ItemList
    {
        get { return _mChildren; }
        set { _mChildren = value; }
    }

    public UIPanel Panel
    {
        get { return _Panel; }
    }

	/// <summary>
	/// Subscribes WrapContent so each clip movement of the panel repositions items.
	/// </summary>
	void _MyStart(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent)
	{
		StartInit(startOnce, clickEvent);
		if (_Panel.onClipMove != WrapContent)
		{
			_Panel.onClipMove += WrapContent;
		}
	}
	
	/// <summary>
	/// A non-null _Trans marks setup as done, so children are gathered and click handlers added
	/// once per instance. Pool order is child order, so child i first shows data index i.
	/// </summary>
	void StartInit(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent)
	{
		if (_Trans != null) 
		{
			return;
		}

		_Trans = transform;
		_AllItem = _Trans.childCount;
		// Without an assigned scroll view a parent UIScrollView, which must then exist, is taken
		// and kept.
		if (_ScrollView == null)
			_ScrollView = GetComponentInParent<UIScrollView>();
		// Setup requires a scroll view with a panel by this point; _Panel is read from it.
		_Panel = _ScrollView.panel;
		_mChildren.Clear();

		if (_mChildren.Count < 1) 
		{
			for (int i = 0; i < _AllItem; i++) 
			{
				Transform t = _Trans.GetChild(i);
				_mChildren.Add(t);
				UIEventListener.Get(t.gameObject).onClick += clickEvent;
                if (startOnce != null)
                {
                    startOnce(t.gameObject);
                }
            }
		}
	}

    /// <summary>
    /// 重置列表
    /// </summary>
    public void RestListTrans()
    {
        // With a SpringPanel, the panel springs back to zero and the items are repositioned when
        // it stops; without one, items move at once. Either way RestListTrans1 then snaps clip
        // offset and panel position to zero and schedules the scroll view reset.
        if (_springPanel != null)
        {
            if (_springPanel.onFinished != _RestItemsPos)
            {
                _springPanel.onFinished += _RestItemsPos;
            }
            _springPanel.target = Vector3.zero;
            _springPanel.enabled = true;
        }
        else
        {
            _RestItemsPos();
        }
        RestListTrans1();
    }

	public void RestItemPos()
	{
         _RestItemsPos();  
	}

    /// <summary>
    /// 将物体放到对应的位置
    /// </summary>
    void _RestItemsPos()
    {
        // Item i goes to i * _ItemSize on x, or to -i * _ItemSize on y so the column grows
        // downward; with size 333, item 2 lands at x 666 or y -666. Item contents are not refilled
        // here.
        if (_Horizontal) 
        {
            for (int i = 0; i < _AllItem; i++)
            {
                _mChildren[i].localPosition = new Vector3(i * _ItemSize, 0, 0f);
            }
        }
        else
        {
            for (int i = 0; i < _AllItem; i++)
            {
                _mChildren[i].localPosition = new Vector3(0, -i * _ItemSize, 0f);
            }
        }
    }

    /// <summary>
    /// 重设列表的Y轴
    /// </summary>
    public void RestListTrans1()
    {
        _Panel.clipOffset = Vector2.zero;
        PanelTrans.localPosition = Vector3.zero;
        RestScrollView();
    }
	/// <summary>
	/// 重置滚动条的位置
	/// </summary>
	public void RestScrollView()
	{
        // The delay is 0.2 seconds, and the target is found by its name string, so renaming
        // _InvokeRestScrollView breaks the call without a compile error.
        Invoke("_InvokeRestScrollView", 0.2f);
	}

    private void _InvokeRestScrollView()
    {
        _ScrollView.ResetPosition();
        _Panel.clipOffset = Vector2.zero;
        PanelTrans.localPosition = Vector3.zero;
    }


	public void WrapContent(UIPanel panel)
    {
        WrapContent();
    }

    public void WrapContent()
    {
		// When the data fits in the pool there is nothing to recycle.
		if (_DataCount < _AllItem)
			return;

		// Half the pool's total length: 16 items of 333 give 2664, so an item more than 2664 from
		// the view centre jumps 5328 to the opposite end.
		float halfSize = _ItemSize * _AllItem * 0.5f;
		// Converting the panel corners into this object's local space lets the centre be compared
		// directly with item localPosition.
		Vector3[] corners = _Panel.worldCorners;
		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = corners[i];
			v = _Trans.InverseTransformPoint(v);
			corners[i] = v;
		}
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        bool allWithinRange = true;

        float exceedViewLenth = halfSize * 2;

        if (_Horizontal) 
		{
			for (int i = 0; i < _AllItem; i++)
			{
				Transform t = _mChildren[i];
				float distance = t.localPosition.x - center.x;
				if (distance < -halfSize)
				{
					Vector3 pos = t.localPosition;
					pos.x += exceedViewLenth;
					distance = pos.x - center.x;
                    // The data index is the new position divided by item size: x 5328 / 333 = 16.
                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);

					if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
					{
						// Past the last row: wrapping stops, the scroll view is left restricting
						// the drag, and the return skips the bounds refresh at the end.
						if (realIndex + 1 > _AllLine) 
						{
							_ScrollView.restrictWithinPanel = true;
							return;
						}
						t.localPosition = pos;
						UpdateItem(t, realIndex, i);
					}
					else
					{
						allWithinRange = false;
					}
				}
				else if (distance > halfSize)
				{
					Vector3 pos = t.localPosition;
					pos.x -= exceedViewLenth;

					distance = pos.x - center.x;
                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);
			
					if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
					{
						// A negative index lies before the first row, so wrapping stops at the
						// start.
						if (realIndex < 0)  
						{
							_ScrollView.restrictWithinPanel = true;
							return;  
						}
						t.localPosition = pos;
						UpdateItem(t, realIndex, i); 
						
					}
					else
					{
						allWithinRange = false;
					}
				}
			}
		}
		else
		{
            // Vertical items sit at negative y, so realIndex here is 0 or negative and its
            // negation is the data index.
            if (_myScrollBar != null)
            {
                _myScrollBar.ScrollBarPos(PanelTrans.localPosition.y, _exceedPanelDis);
            }

			for (int i = 0; i < _AllItem; i++) 
			{
				Transform t = _mChildren[i];
				float distance = t.localPosition.y - center.y;
				if (distance < -halfSize)
				{
					Vector3 pos = t.localPosition;
                    pos.y += exceedViewLenth; 

					distance = pos.y - center.y;

                    // Example with 16 items of 333: an item at y -5661 below the view moves up to
                    // -333, realIndex -1, data index 1.
                    int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);

					if (minIndex == maxIndex || (minIndex <=  realIndex && realIndex <= maxIndex))
					{
						// A positive realIndex would lie above the first row.
						if (realIndex > 0)
						{
							_ScrollView.restrictWithinPanel = true;
							return;
						}
						t.localPosition = pos;
						UpdateItem(t, -realIndex, i);
					}
					else
					{
						allWithinRange = false;
					}
				}
				else if (distance > halfSize)
				{
					Vector3 pos = t.localPosition;
                    pos.y -= exceedViewLenth;

					distance = pos.y - center.y;

                    int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);
					if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
					{
						// With _AllLine 20, realIndex -20 gives 21 > 20 and stops; realIndex -19
						// gives 20, so data index 19 is filled.
						if (-realIndex+1 > _AllLine)
						{
							_ScrollView.restrictWithinPanel = true;  
							return; 
						}

						t.localPosition = pos;
						UpdateItem(t, -realIndex, i);
					}
					else
					{
						allWithinRange = false;
					}
				}
			}
		}

		// Drag is restricted only when some index fell outside min/max; InvalidateBounds makes the
		// scroll view recompute its extent from the moved items.
		_ScrollView.restrictWithinPanel = !allWithinRange;
		_ScrollView.InvalidateBounds();

	}

    /// <summary>
    /// Indexes outside 0.._DataCount-1 are dropped, so the callback only gets valid data indexes.
    /// </summary>
    private void UpdateItem(Transform item, int realIndex, int num)
	{
		if (realIndex < 0)
			return;
		
		if (realIndex >= _DataCount) 
			return;

        _PictureListDel(item, realIndex);
	}

    /// <summary>
    /// Can be called again for new data; setup happens only on the first call, and noRunInStart
    /// skips filling. Scroll bar example: 20 rows of 333 give length 6660; with a 1000-high panel
    /// the overshoot is 5660.
    /// </summary>
    public void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> listItemInfo = null, bool noRunInStart = false)
	{
		_DataCount = listLength;
        _AllLine = listLength;

		_PictureListDel = itemInfo;

		if (_isStart) 
		{
			_MyStart(listItemInfo, clickEvent);
			_isStart = false;
		}
        SetItemInfo(noRunInStart);

        if (_myScrollBar == null)
            return;

        _listLenght = _AllLine * _ItemSize;
        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    /// <summary>
    /// With less data than pool, the first _DataCount items are shown and filled and the rest
    /// hidden; otherwise all are filled with indexes 0.._AllItem-1. Positions are not reset here.
    /// </summary>
    void SetItemInfo(bool isRunInStart)
	{
        if (isRunInStart)
            return;
        if (_DataCount < _AllItem)
		{
			for (int i = 0; i < _AllItem; i++) 
			{
				if (i < _DataCount)
				{
					_mChildren[i].gameObject.SetActive(true);
					_PictureListDel(_mChildren[i], i);
				} 
				else 
				{
					_mChildren[i].gameObject.SetActive(false);
				}
			}
		}
        else
        {
            for (int i = 0; i < _AllItem; i++)
			{
				_PictureListDel(_mChildren[i], i);
                _mChildren[i].gameObject.SetActive(true);
			}
		}
	}

    /// <summary>
	/// 面板的Transform信息
	/// </summary>
	public Transform PanelTrans
	{
		// Resolves the panel from the scroll view when asked before setup, then caches its
		// transform.
		get 
		{
			if (_panelTrans == null)
			{
				if (_Panel == null)
				{
					_Panel = _ScrollView.panel;
				}
				_panelTrans = _Panel.transform;
			}
			return _panelTrans;
		}
	}


    protected float PanelRange
    {
        get
        {
            // baseClipRegion.w is the panel's clip height; a value of 0 is not kept, so it is read
            // again next time.
            if (_panelRange == 0)
            {
                _panelRange = _Panel.baseClipRegion.w;
            }
            return _panelRange;
        }
    }

}
