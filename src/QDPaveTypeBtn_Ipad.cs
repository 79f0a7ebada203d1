/*
 * A column of category buttons, each in a top or bottom position with its own content list.
 * Selecting one slides the buttons between it and the previous selection up or down and swaps
 * which content list is shown. Every button adds itself in Start to a static list sorted by
 * _paveId, and Select indexes that list by id, so ids must run 0..n-1 without gaps. _lastPave
 * holds the current selection; one button needs _isInTop set in the inspector to seed it, because
 * Select reads _lastPave without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class QDPaveTypeBtn_Ipad : MonoBehaviour, IComparable
{
    [SerializeField]
    private UILabel _paveTypeName;
    [SerializeField]
    private int _paveId;
    /// <summary>
    /// Whether the button sits in the top position; set in the inspector for the start state and
    /// updated by Select.
    /// </summary>
    [SerializeField]
    private bool _isInTop;

    private TweenPosition _paveTypeBtnTween;

    /// <summary>
    /// Shared by all buttons and cleared, with _lastPave, when any button is destroyed.
    /// </summary>
    private static List<QDPaveTypeBtn_Ipad> _paveTypeList = new List<QDPaveTypeBtn_Ipad>();

    private static QDPaveTypeBtn_Ipad _lastPave = null;

    [SerializeField]
    private QDPaveTypeTween_Ipad _currentPaveList;


    void OnDestroy()
    {
        _paveTypeList.Clear();
        _lastPave = null;
    }

    void Start()
    {
        _paveTypeBtnTween = transform.GetComponent<TweenPosition>();
        _paveTypeList.Add(this);
        // Sorting after each add keeps list position equal to _paveId through CompareTo.
        _paveTypeList.Sort();

        if (_isInTop)
        {
            _lastPave = this;
            _isInTop = true;
        }
    }

    void OnClick()
    {
        Select();
    }


    /// <summary>
    /// A top button lies above the current selection, so the buttons after it down to the old
    /// selection move down; a bottom button pulls the buttons from itself back to just after the
    /// old selection up. Example: old 3, select top 1, ids 2 and 3 move down; old 1, select bottom
    /// 3, ids 3 and 2 move up.
    /// </summary>
    public void Select()
    {
        if (_lastPave == this)
            return;

        // Runs while _lastPave still names the old selection, so that button's label is the one
        // reset.
        _SelectEffect();
        if (_isInTop)
        {
            for (int i = _paveId + 1; i <= _lastPave._paveId; i++)
            {
                _paveTypeList[i]._PlayPos(false);
                _paveTypeList[i]._isInTop = false;
            }
            // The new list enters from the top offset while the old one leaves toward the bottom
            // offset.
            _currentPaveList.DownShow();
            _lastPave._currentPaveList.DownHide();
        }
        else
        {
            // The old list leaves toward the top and the new one enters from the bottom.
            _lastPave._currentPaveList.UpHide();
            _currentPaveList.UpShow();
            for (int i = _paveId; i > _lastPave._paveId; i--)
            {
                _paveTypeList[i]._PlayPos(true);
                _paveTypeList[i]._isInTop = true;
            }
        }
        _lastPave = this;
    }


    void _PlayPos(bool isUp)
    {
        _paveTypeBtnTween.Play(isUp);
    }

    void _SelectEffect()
    {
        _paveTypeName.color = Color.white;
        _lastPave._paveTypeName.color = Manager.YellowText;
    }


    /// <summary>
    /// Orders by _paveId ascending; the argument must be a QDPaveTypeBtn_Ipad, since it is cast
    /// directly.
    /// </summary>
    public int CompareTo(object obj)
    {
        QDPaveTypeBtn_Ipad data = (QDPaveTypeBtn_Ipad)obj;
        if (_paveId < data._paveId)
            return -1;
        if (_paveId > data._paveId)
            return 1;
        return 0;
    }
}
