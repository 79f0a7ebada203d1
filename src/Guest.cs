/*
 * One row of the guest list. It shows the guest's details, switches their tryout on or off, and
 * can be swiped left to reveal a delete button. The static _allGuest registry lets a delete or an
 * add shift the other rows by one row height through SpringPosition and fix their indexes. The
 * static _currentGuest marks the row whose delete button is out. Dragging any row while one is out
 * forces that row shut and blocks further dragging until the drag ends. A mostly vertical first
 * move hands the whole gesture to the scroll view.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
using System;

public class Guest : MonoBehaviour {

    [SerializeField]
    private UISprite _headPortraits;
    [SerializeField]
    private UILabel _guestName;
    [SerializeField]
    private UILabel _guestPhone;
    [SerializeField]
    private UILabel _troutNum;
    [SerializeField]
    private UILabel _creatData;
    [SerializeField]
    private UISprite _invike;
    [SerializeField]
    private GameObject _delete;

    /// <summary>
    /// 客户信息
    /// </summary>
    private GuestItemModel _guestModel;

    [SerializeField]
    private int _mIndex;
    public int _index {
        get {
            return _mIndex;
        }
        set {
            _mIndex = value;
        }
    }

    private bool _isCanDrag = true;
    //最小移动距离
    private float _distance = 110f;
    private UIScrollView _scrollView;
    private SpringPosition _mSpos;
    public static Guest _currentGuest;
    private Transform _trans;
    private float _deltaX;
    private float _addX;
    private bool _dragStart;

    private bool _isRestPosing;
    private bool _end;

    /// <summary>
    /// Every row adds itself at Start and removes itself in OnDestroy, so the list holds both
    /// active and inactive rows.
    /// </summary>
    private static List<Guest> _allGuest = new List<Guest>();

    private void Start() {
        _trans = transform;
        _allGuest.Add(this);
        UIEventListener.Get(_guestPhone.gameObject).onClick += _OnCallPhone;
        UIEventListener.Get(_invike.gameObject).onClick += _OnInvike;
        if (_delete != null)
            UIEventListener.Get(_delete).onClick += _OnDelete;

        // The spring switches itself off when it arrives, so it only runs after _MoveUp or
        // _MoveDown enables it.
        _springPos.onFinished += () => {
            _springPos.enabled = false;
        };
    }

    private void OnDestroy() {
        _allGuest.Remove(this);
    }

    public void SetGuestInfo(GuestItemModel guestModel, int index) {
        _headPortraits.spriteName = _SetIcon(guestModel.IsMale());
        _guestModel = guestModel;
        _guestName.text = guestModel.guest_name;
        _guestPhone.text = guestModel.guest_mobile;
        _creatData.text = guestModel.GetCreationTime();
        _mIndex = index;
        
        if (guestModel.tryoutItem != null) {
            string TryoutName = guestModel.tryoutItem.tryout_name;
            _troutNum.text = string.IsNullOrEmpty(TryoutName) ? " - - " : TryoutName;
            _SetInvike(guestModel.tryoutItem.IsEnabled());
        }
        else {
            _troutNum.text = " - - ";
            _SetInvike(false);
        }
    }
    /// <summary>
    /// 拨打电话
    /// </summary>
    /// <param name="g"></param>
    private void _OnCallPhone(GameObject g) {
        _guestModel.CallPhone();
    }
    /// <summary>
    /// 开启/关闭体验
    /// </summary>
    /// <param name="g"></param>
    private void _OnInvike(GameObject g) {
        // A guest with no tryout item counts as switched off.
        bool isTryoutEnabled = _guestModel.tryoutItem == null ? false : _guestModel.tryoutItem.IsEnabled();
        if (isTryoutEnabled) {
            PopupsManager.ShowConfirm("取消客户 " + _guestModel.guest_name + " 的体验", "确认", "取消", () => {
                _CloseTryout();
                PopupsManager.Close();
            }, PopupsManager.Close);
        }
        else {
            ModelInfo.OnSetTryoutStatus(_guestModel.guest_id, SwitchType.On, (keyValue) => {
                TryoutStatusSetResponseModel tryoutStatusModel = keyValue.Value;
                // A failure that has a body shows the server's message. A failure without a body
                // falls through to the null check below and shows the generic toast.
                if (keyValue.Key == false && tryoutStatusModel != null) {
                    PopupsManager.ShowToast(tryoutStatusModel.errmsg, 2);
                    return;
                }
                if (tryoutStatusModel == null) {
                    Debug.LogError("tryoutStatusModel");
                }
                if (tryoutStatusModel != null && tryoutStatusModel.tryoutItem == null) {
                    Debug.LogError("tryoutStatusModel.tryoutItem");
                }
                if (tryoutStatusModel == null || tryoutStatusModel.tryoutItem == null) {
                    PopupsManager.ShowToast("申请失败，请再试一试！", 2);
                    return;
                }
                _guestModel.tryoutItem = tryoutStatusModel.tryoutItem;
                _SetInvike(true);
                _troutNum.text = tryoutStatusModel.tryoutItem.tryout_name;
            });
        }
    }


    /// <summary>
    /// 关闭体验
    /// </summary>
    private void _CloseTryout() {
        ModelInfo.OnSetTryoutStatus(_guestModel.guest_id, SwitchType.Off, (keyValue) => {
            TryoutStatusSetResponseModel tryoutStatusModel = keyValue.Value;
            if (keyValue.Key == false && tryoutStatusModel != null) {
                PopupsManager.ShowToast(tryoutStatusModel.errmsg, 2);
                return;
            }
            // This branch is only reached from the enabled state, which required a tryoutItem, so
            // it is set off locally without checking for null.
            _guestModel.tryoutItem.tryout_state = "0";
            _SetInvike(false);
        });
    }

    /// <summary>
    /// 设置 性别头像
    /// </summary>
    private string _SetIcon(bool isMan) {
        // The integer Random.Range excludes its upper bound, so the suffix is 1 to 3, for example
        // "Icon_Man2".
        string index = UnityEngine.Random.Range(1, 4).ToString();
        if (isMan) {
            index = "Icon_Man" + index;
        }
        else {
            index = "Icon_Ms" + index;
        }
        return index;
    }

    /// <summary>
    /// 设置是否开启体验
    /// </summary>
    private void _SetInvike(bool status) {
        // Enabled is shown with the select colour and a width of 62. Disabled is white with a
        // width of 58.
        if (status) {
            _invike.color = Manager.SelectColor;
            _invike.width = 62;
        }
        else {
            _invike.color = Color.white;
            _invike.width = 58;
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    private void _OnDelete(GameObject g) {
        ModelInfo.OnDeleteGuest(_guestModel.guest_id, (keyValue) => {
            if (keyValue.Key == false) {
                if (keyValue.Value != null) {
                    PopupsManager.ShowToast(keyValue.Value.errmsg, 2);
                }
                else {
                    PopupsManager.ShowToast("删除客户失败。请确认是否联网，或同步一下数据，再试试！", 2);
                }
                return;
            }
            // Rows below the deleted one slide up by one row and their index drops by one.
            // Deleting index 2 of 0 to 4 turns 3 into 2 and 4 into 3. Inactive rows are shifted
            // too.
            for (int i = 0, count = _allGuest.Count; i < count; i++) {
                if (_allGuest[i]._index > _index) {
                    _allGuest[i]._MoveUp();
                    _allGuest[i]._index -= 1;
                }
            }
            Destroy(gameObject);
            // Runs after the row is marked for destruction, so assets used only by this row can be
            // freed.
            Resources.UnloadUnusedAssets();
        });
    }

    private bool _isCanScroll {
        set {
            if (_scrollView == null) {
                // The scroll view is looked up two levels above the row and cached on first use.
                _scrollView = _trans.parent.parent.GetComponent<UIScrollView>();
            }
            _scrollView.enabled = value;
        }
    }
    private SpringPosition _springPos {
        get {
            if (_mSpos == null) {
                _mSpos = _trans.GetComponent<SpringPosition>();
            }
            return _mSpos;
        }
    }

    private void OnDragStart() {
        _dragStart = true;
        _isCanDrag = true;
    }
    private void OnDrag(Vector2 delta) {
        if (_isRestPosing) {
            return;
        }
        //当前有Item处于拖动状态，所有Item都禁止拖动，且关闭ScrollView的滑动
        if (_currentGuest != null) {
            _currentGuest._CloseDele1();
            // Ignores the rest of this drag until OnDragEnd clears the flag.
            _isRestPosing = true;
            _isCanScroll = false;
            _isCanDrag = false;
            return;
        }
        if (_dragStart) {
            // Only the first event of a drag decides the gesture. A vertical step of 2 or more
            // gives it to the scroll view. _dragStart then stays true and _isCanDrag stays false,
            // so every later event returns early.
            if (delta.y >= 2 || delta.y <= -2) {
                _isCanDrag = false;
                _isCanScroll = true;
                return;
            }
            else {
                if (!_isCanDrag) {
                    return;
                }
            }
        }
        _dragStart = false;
        _isCanDrag = true;
        _isCanScroll = false;
        _deltaX = delta.x;
        _addX += delta.x;
        // The row follows the summed horizontal movement, held between -120 (delete fully out) and
        // 0 (closed).
        _trans.localPosition = new Vector3(_addX, _trans.localPosition.y, 0);
        if (_addX <= -120) {
            _addX = -120;
            _trans.localPosition = new Vector3(-120, _trans.localPosition.y, 0);
        }
        else if (_trans.localPosition.x >= 0) {
            _addX = 0;
            _trans.localPosition = new Vector3(0, _trans.localPosition.y, 0);
        }
    }
    //拖动结束，判断状态
    private void OnDragEnd() {
        _end = true;
        _isRestPosing = false;
        //激活ScrollView滑动
        _isCanScroll = true;
        // The next drag counts from 0 again, so its first move places the row relative to the
        // closed position.
        _addX = 0;
        if (!_isCanDrag) {
            return;
        }
        // Only the last drag event's direction counts: rightward closes the button, anything else
        // opens it.
        if (_deltaX > 0) {
            _CloseDele();
        }
        else {
            //当前没有其它Item被拖动，才可以打开删除按钮
            OpenDele();
        }
    }
    //拉出删除
    public void OpenDele() {
        // Moves the row left in steps of 0.05 until it reaches -120.
        while (_deltaX <= 0 && _trans.localPosition.x > -120) {
            if (_end) {
                _trans.localPosition -= new Vector3(0.05f, 0, 0);
            }
        }
        _currentGuest = this;
    }
    //收回
    private void _CloseDele() {
        while (_deltaX > 0 && _trans.localPosition.x < 0) {
            if (_end) {
                // With x below 0, InverseLerp(x, 0, 0.5) clamps to 1, so each step is one
                // Time.deltaTime to the right until x reaches 0.
                float speed = Mathf.InverseLerp(_trans.localPosition.x, 0, 0.5f);
                speed *= Time.deltaTime;
                _trans.localPosition += new Vector3(speed, 0, 0);
            }
        }
        _currentGuest = null;
    }
    //强制收回
    private void _CloseDele1() {
        // Same stepping as _CloseDele, but it ignores the drag direction and the end flag.
        while (_trans.localPosition.x < 0) {
            float speed = Mathf.InverseLerp(_trans.localPosition.x, 0, 0.5f);
            speed *= Time.deltaTime;
            _trans.localPosition += new Vector3(speed, 0, 0);
        }
        _currentGuest = null;
    }
    /// <summary>
    /// 向上移动出现的空隙
    /// </summary>
    private void _MoveUp() {
        Vector3 pos = _trans.localPosition;
        pos += new Vector3(0, _distance, 0);
        // The spring starts from the current position, so rows already moving begin their new move
        // from wherever they are.
        _springPos.target = pos;
        _springPos.enabled = true;
    }

    /// <summary>
    /// Call this on the newly added row. Every other shown row moves down one row height and its
    /// index rises by one; rows hidden by a search are placed again when a search shows them.
    /// </summary>
    public void OnAddGuest() {
        for (int i = 0, count = _allGuest.Count; i < count; i++) {
            if (_allGuest[i] == this || !_allGuest[i].gameObject.activeSelf) {
                continue;
            }
            _allGuest[i]._MoveDown();
        }
    }

    /// <summary>
    /// 向下移动出现的空隙
    /// </summary>
    private void _MoveDown() {
        Vector3 pos = _trans.localPosition;
        pos -= new Vector3(0, _distance, 0);
        // Index rises with the move, because the new row sits above this one.
        _index++;
        _springPos.target = pos;
        _springPos.enabled = true;
    }
}
