/*
 * Drives one entry of a scene list. It shows a room or house scene's thumbnail, names, use count
 * and a state button (Download, Downloading, Update or Open), and it tracks selection and delete
 * mode across all entries. Each SceneImageInfo overload binds one model, clears the other, and
 * sets the button through _SwitchUpdate and the matching state method. While _downloading is set,
 * FixedUpdate polls download progress and switches the button to Open near completion. Selection
 * and delete mode live in static fields shared by every entry, so SelectEffct, RollEffct,
 * CancelDele and _RefreshImage act across entries rather than on one. OnLongPress enters delete
 * mode over the view model's item list, and CancelDele leaves it.
 */
using System;
using com.sytelor;
using UnityEngine;

/// <summary>
/// 场景存储模型
/// </summary>
public class SceneImage : ItemInfo
{

    //选中的roomScene
    private static SceneImage _sceneImage;

    #region image属性相关

    //截图
    [SerializeField]
    private UITexture _mainImage;

    //标题
    [SerializeField]
    private UILabel _name;

    //地址
    [SerializeField]
    private UILabel _address;

    //上部分group
    [SerializeField]
    private GameObject _topGroup;

    //使用数量
    [SerializeField]
    private UILabel _useTime;
    private UILabel _time;

    //720图标
    [SerializeField]
    private UISprite _720Tag;

    //按钮状态
    [SerializeField]
    private UISprite _stateBtnBorder;

    [SerializeField]
    private UISprite _stateBtn;
    private UILabel _mStateText;
    private UISprite _stateBorder;

    //下载进度
    [SerializeField]
    private UISprite _progress;

    //更新状态的图标
    [SerializeField]
    private GameObject _updateTag;

    //删除按钮
    [SerializeField]
    private GameObject _mDelete;
    /// <summary>
    /// Mirrors whether _updateTag is active, so _SwitchUpdate calls SetActive only when the state
    /// changes; _BtnState_Open resets the tag and this flag together.
    /// </summary>
    private bool _showUpdated;

    /// <summary>
    /// Shown only for the selected entry and toggled through _SwitchBorder.
    /// </summary>
    [SerializeField]
    private GameObject _border;
    #endregion

    #region 数据model

    /// <summary>
    /// Each SceneImageInfo overload sets its own model and nulls the other, so most methods branch
    /// on whichever model is non-null.
    /// </summary>
    private RoomSceneItemModel _roomSceneItemModel;

    private HouseSceneItemModel _houseSceneItemModel;
    #endregion

    //唯一对应的id
    private string _id;
    private Transform _bottomGroupTrans;
    /// <summary>
    /// True while FixedUpdate should poll progress; it is set by the state methods and download
    /// starts, and cleared on rebinding or once a download finishes.
    /// </summary>
    private bool _downloading;
    //被删除后不关闭下载
    private static SceneImage _refreshItem;

    public UITexture MainTexture { get { return _mainImage; } }

    public RoomSceneItemModel _RoomSceneModel { get { return _roomSceneItemModel; } }

    public HouseSceneItemModel _HouseSceneModel { get { return _houseSceneItemModel; } }

    public UILabel _SceneUseTime { get { return _useTime; } }

    void Start()
    {
        // Sets the shared selection to this entry, so the last entry to start counts as selected
        // until SelectEffct runs.
        _sceneImage = transform.GetComponent<SceneImage>();
        UIEventListener.Get(_mDelete).onClick += _OnDelete;
        // Each entry's Start overwrites this delegate, which does no harm because _RefreshImage
        // reads only the static _refreshItem, not the entry the delegate came from.
        BackSceneLsits._backEndDel = _RefreshImage;
    }
    void FixedUpdate()
    {
        if (!_downloading) return;
        var progress = 0f;
        if (_roomSceneItemModel != null)
        {
            progress = _roomSceneItemModel.GetDownloadProgress();
        }
        else if (_houseSceneItemModel != null)
        {
            progress = _houseSceneItemModel.GetDownloadProgress();
        }
        _progress.fillAmount = progress;
        // A progress of 0.97 or more counts as finished. At 0.5 the bar fills half; at 0.98 the
        // bar resets to 0, the button becomes Open and polling stops.
        if (progress >= 0.97f)
        {
            _progress.fillAmount = 0;
            _BtnState_Open();
            _downloading = false;
        }
    }
    /// <summary>
    /// 解决angencyPoint导致的空引用bug
    /// </summary>
    void OnDestroy()
    {
        // Static fields outlive entries, so clearing them keeps a later list from treating this
        // destroyed entry as selected or delete mode as open; _lastId returns to the value the
        // field starts with.
        _sceneImage = null;
        _lastId = "lif";
        _IsOpenDelete = false;
    }
    /// <summary>
    /// 初始化itemImage场景信息
    /// </summary>
    /// <param name="sceneModel"></param>
    /// <param name="index"></param>
    public void SceneImageInfo(RoomSceneItemModel sceneModel, int index)
    {
        _roomSceneItemModel = sceneModel;
        _houseSceneItemModel = null;
        // The default image goes in first, so a reused entry does not show the previous scene's
        // thumbnail while the new one loads.
        _mainImage.mainTexture = Manager.DefaultImage;
        sceneModel.GetDisplayName(name => _name.text = name);
        _address.text = sceneModel.GetName();
        _useTime.text = sceneModel.use_num;
        _id = sceneModel.id;

        // Panorama scenes show the 720 tag through alpha 1 and all others hide it with alpha 0;
        // house scenes always hide it.
        if (sceneModel.is_pano)
        {
            _720Tag.alpha = 1;
        }
        else
        {
            _720Tag.alpha = 0;
        }

        sceneModel.GetThumbnail(image =>
        {
            // A thumbnail that arrives after the item was refilled with another scene is dropped.
            if (_roomSceneItemModel != sceneModel) return;
            if (image != null)
            {
                _mainImage.mainTexture = image;
            }
            else
            {
                _mainImage.mainTexture = Manager.DefaultImage;
            }
        });
        // Cleared before _SwitchUpdate, so polling stays off unless the state method finds a
        // running download; the room model answers HasUpdate at once, unlike the house overload.
        _downloading = false;
        _SwitchUpdate(sceneModel.HasUpdate(), _RoomSceneState);
    }

    /// <summary>
    /// 三种状态更新为已经更新,已经下载,正在下载,首次下载
    /// </summary>
    public void SceneImageInfo(HouseSceneItemModel sceneModel, int index)
    {
        _houseSceneItemModel = sceneModel;
        _roomSceneItemModel = null;
        _id = sceneModel.id;
        _downloading = false;
        _address.text = sceneModel.GetName();
        sceneModel.GetDisplayName(name => _name.text = name);
        // The usage count arrives through a callback and is shown as its number string.
        sceneModel.UsageCount(num => _useTime.text = num.ToString());
        _720Tag.alpha = 0;
        sceneModel.GetThumbnail(image =>
        {
            // Same stale check as for room scenes: a thumbnail for a model no longer bound is
            // dropped.
            if (_houseSceneItemModel != sceneModel) return;
            if (image != null)
            {
                _mainImage.mainTexture = image;
            }
            else
            {
                _mainImage.mainTexture = Manager.DefaultImage;
            }
        });
        // The update check answers through a callback, so the button keeps its previous look until
        // the callback runs.
        sceneModel.HasUpdate(update => _SwitchUpdate(update, _HouseSceneState));
    }

    /// <summary>
    /// With an update pending, this shows the update tag and the Update button; otherwise it hides
    /// the tag and lets switchState choose between Open, Downloading and Download.
    /// </summary>
    private void _SwitchUpdate(bool isUpdate, Action switchState)
    {
        if (isUpdate)
        {
            if (!_showUpdated)
            {
                _updateTag.SetActive(true);
                _showUpdated = true;
            }
            _BtnState_Update();
        }
        else
        {
            if (_showUpdated)
            {
                _updateTag.SetActive(false);
                _showUpdated = false;
            }
            switchState();
        }
    }

    private void _RoomSceneState()
    {
        if (_roomSceneItemModel.IsDownloaded())
        {
            _BtnState_Open();
        }
        else if (_roomSceneItemModel.IsDownloading())
        {
            // A running download shows its current progress at once and turns polling on, so
            // FixedUpdate keeps the bar moving.
            _BtnState_Downloading();
            _progress.fillAmount = _roomSceneItemModel.GetDownloadProgress();
            _downloading = true;
        }
        else
        {
            _BtnState_Download();
        }
    }

    private void _HouseSceneState()
    {
        // Two nested callbacks decide the button. Open needs a download with no update, and a
        // running download shows progress and starts polling. Anything else, including a
        // downloaded scene that has an update, gets Download.
        _houseSceneItemModel.IsDownloaded(download =>
        {
            _houseSceneItemModel.HasUpdate(update =>
            {
                if (download && !update)
                {
                    _BtnState_Open();
                }
                else if (_houseSceneItemModel.IsDownloading())
                {
                    _BtnState_Downloading();
                    _progress.fillAmount = _houseSceneItemModel.GetDownloadProgress();
                    _downloading = true;
                }
                else
                {
                    _BtnState_Download();
                }
            });
        });
    }

    /// <summary>
    /// 房间模型的点击事件,1.点击按钮根据下载状态操作按钮事件2.点击下载进入编辑模式
    /// </summary>
    /// <param name="g"></param>
    public void _ClickRoomSceneState(GameObject g)
    {
        // Open is offered only for a downloaded scene with no update; a missing download or a
        // pending update both start a download instead.
        if (_roomSceneItemModel.IsDownloaded() && !_roomSceneItemModel.HasUpdate())
        {
            PopupsManager.ShowLoading();
            _roomSceneItemModel.Open(_ =>
            {
                // Remembered so that _RefreshImage, called later through
                // BackSceneLsits._backEndDel, reloads this entry's thumbnail.
                _refreshItem = this;
                ViewManager.ShowView(ViewName.InteractionView);
                ViewManager.HideView(ViewName.SceneView);
                if (BackSceneLsits._instance != null)
                {
                    BackSceneLsits._instance.BackSceneList(_roomSceneItemModel, _useTime);
                }
                // The loading popup shown above stays up until Open's callback has switched views.
                PopupsManager.Close();
            });
        }
        else
        {
            _BtnState_Downloading();
            _progress.fillAmount = _roomSceneItemModel.GetDownloadProgress();
            _downloading = true;
            // The download callback is empty, so completion is picked up only by FixedUpdate's
            // progress threshold.
            _roomSceneItemModel.Download(_ => { });
        }
    }

    public void DownloadHouseScene()
    {
        _BtnState_Downloading();
        _progress.fillAmount = _houseSceneItemModel.GetDownloadProgress();
        _downloading = true;
        // As for room scenes, completion is detected by FixedUpdate's polling, not by this empty
        // callback.
        _houseSceneItemModel.Download(_ => { });
    }
    #region 按钮状态
    /// <summary>
    /// 下载中
    /// </summary>
    void _BtnState_Downloading()
    {
        _SetBtnState("PureWhite", Manager.Color_Downloading);
        // The downloading sprite gets a fixed 16 by 16 size, while the other states take the
        // sprite's own size through MakePixelPerfect.
        _stateBtn.width = 16;
        _stateBtn.height = 16;
    }

    /// <summary>
    /// 下载
    /// </summary>
    void _BtnState_Download()
    {
        _SetBtnState("Icon_Download", Manager.SelectColor);
        _progress.fillAmount = 0f;
        _stateBtn.MakePixelPerfect();
    }

    /// <summary>
    /// 更新
    /// </summary>
    void _BtnState_Update()
    {
        _SetBtnState("Icon_Update", Manager.Color_Update);
        _stateBtn.MakePixelPerfect();
    }

    /// <summary>
    /// 打开
    /// </summary>
    void _BtnState_Open()
    {
        _SetBtnState("Icon_Open", Manager.Color_Open);
        // Clears the update tag and its flag together, so _SwitchUpdate's cached state stays
        // accurate.
        _updateTag.SetActive(false);
        _showUpdated = false;
        _progress.fillAmount = 0f;
        _stateBtn.MakePixelPerfect();
    }

    void _SetBtnState(string name, Color32 color)
    {
        _stateBtn.spriteName = name;
        _stateBtn.color = color;
        // The button and its border always share the state color.
        _stateBtnBorder.color = color;
    }
    #endregion

    /// <summary>
    /// 选中roomModel的特效，1.自己已经被选中则return2.存在上一个，并取消上一个的选中3.绘制边框4.被选中为上次一次保存
    /// </summary>
    public void SelectEffct()
    {
        // Clicking the already selected item, still showing the selected id, does nothing, so its
        // border is not redrawn.
        if (_sceneImage == this && _lastId == _id)
        {
            return;
        }
        if (_sceneImage != null)
        {
            // The previously selected entry loses its border before this one draws its own.
            _sceneImage._CancelSelect();
        }

        _OpenBorder();
        _sceneImage = this;

        // Recording the id lets RollEffct re-apply the border to whichever entry is later bound to
        // the same id.
        _lastId = _id;
        //当前删除项打开的时候无法进行选中效果
        CancelDele();
    }

    /// <summary>
    /// Re-applies selection after an entry's data changes: an entry whose _id equals the shared
    /// _lastId shows the border, and any other hides it.
    /// </summary>
    public void RollEffct()
    {
        //初始情况
        if (_sceneImage == null)
        {
            // _sceneImage is null only before any entry has started or after one was destroyed,
            // and then no border is changed.
            return;
        }
        if (_lastId == _id)
        {
            _OpenBorder();
        }
        else
        {
            _CancelSelect();
        }
    }

    //设置上一个roomModel取消选中效果1.关闭边框
    private void _CancelSelect()
    {
        _CloseBorder();
    }

    public void _OpenBorder()
    {
        _SwitchBorder(true);
    }

    public void _CloseBorder()
    {
        _SwitchBorder(false);
    }

    private void _SwitchBorder(bool isOpen)
    {
        // Skips SetActive when the border already has the wanted state.
        if (isOpen == _border.activeSelf)
        {
            return;
        }
        _border.SetActive(isOpen);
    }

    /// <summary>
    /// Works on the static _refreshItem rather than on this entry, and only when that entry holds a
    /// room model; a missing thumbnail falls back to the default image.
    /// </summary>
    private void _RefreshImage()
    {
        if (null != _refreshItem && _refreshItem._roomSceneItemModel != null)
        {
            _refreshItem._RoomSceneModel.GetThumbnail(image =>
            {
                if (image != null)
                {
                    _refreshItem._mainImage.mainTexture = image;
                }
                else
                {
                    _refreshItem._mainImage.mainTexture = Manager.DefaultImage;
                }
            });
        }
    }

    public void RefreshInfo()
    {
        // Re-reads the names from whichever model is bound; an entry with neither model returns
        // unchanged.
        if (_roomSceneItemModel != null)
        {
            _roomSceneItemModel.GetDisplayName(name => _name.text = name);
            _address.text = _roomSceneItemModel.GetName();
        }
        else
        {
            if (_houseSceneItemModel == null)
            {
                return;
            }
            _address.text = _houseSceneItemModel.GetName();
            _houseSceneItemModel.GetDisplayName(name => _name.text = name);
        }
    }

    #region 删除模块
    /// <summary>
    /// Delete mode is allowed only for the Cached list. It hides the update tag and shows the
    /// delete button on every listed entry, not just this one.
    /// </summary>
    private void OnLongPress()
    {
        if (SceneViewModel.Instance._CacheType != CacheType.Cached)
        {
            return;
        }
        for (int i = 0, m = SceneViewModel.Instance._SceneItemList.Count; i < m; i++)
        {
            if (SceneViewModel.Instance._SceneItemList[i]._updateTag.activeSelf)
            {
                SceneViewModel.Instance._SceneItemList[i]._updateTag.SetActive(false);
            }
            SceneViewModel.Instance._SceneItemList[i]._mDelete.SetActive(true);
        }
        _IsOpenDelete = true;
    }

    private void _OnDelete(GameObject g)
    {
        if (_houseSceneItemModel != null)
        {
            // House scenes close through CloseRoomScene with _RefreshImage as the callback;
            // otherwise the room model must be set, and its cached asset is removed.
            _houseSceneItemModel.CloseRoomScene(_RefreshImage);
        }
        else
        {
            _roomSceneItemModel.DeleteAssetFromCache();
        }
        SceneViewModel.Instance.InstSceneMinImageAction();
    }

    /// <summary>
    /// True while delete buttons are shown; OnLongPress sets it, and CancelDele and OnDestroy clear
    /// it.
    /// </summary>
    public static bool _IsOpenDelete { get; set; }

    /// <summary>
    /// Leaves delete mode on every entry. It restores the update tags OnLongPress hid, at once for
    /// room models and through HasUpdate's callback for house models, and hides the delete buttons.
    /// It does nothing when no SceneViewModel instance exists.
    /// </summary>
    public static void CancelDele()
    {
        if (SceneViewModel.Instance == null)
        {
            return;
        }
        for (int i = 0, m = SceneViewModel.Instance._SceneItemList.Count; i < m; i++)
        {
            var roomModel = SceneViewModel.Instance._SceneItemList[i];
            // An item with neither model set (a spare item of the list) is skipped.
            if (roomModel._roomSceneItemModel != null)
            {
                if (roomModel._roomSceneItemModel.HasUpdate())
                {
                    roomModel._updateTag.SetActive(true);
                }
            }
            else if (roomModel._houseSceneItemModel != null)
            {
                roomModel._houseSceneItemModel.HasUpdate(update =>
                {
                    if (update)
                    {
                        roomModel._updateTag.SetActive(true);
                    }
                });
            }
            SceneViewModel.Instance._SceneItemList[i]._mDelete.SetActive(false);
            _IsOpenDelete = false;
        }
    }
    #endregion
    /// <summary>
    /// Holds the _id that SelectEffct last recorded; SelectEffct and RollEffct compare entries
    /// against it.
    /// </summary>
    private static string _lastId = "lif";

}
