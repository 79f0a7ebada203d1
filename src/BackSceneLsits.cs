/*
 * Holds one pending "go back" action that other code reads through the static _backSceneDel and
 * runs later. BackSceneList arms it for a room model and BackHotSpot for a house model, each also
 * keeping an optional usage label. When the action runs, the model closes its scene. In the close
 * callback the scene view is shown (plus the hotspot view on the house path), the interaction view
 * is faded out and _backEndDel fires. The label is refreshed with the model's usage count. Awake
 * publishes the instance, and OnDestroy clears it and the pending action.
 */
using System;
using UnityEngine;
using com.sytelor;

public class BackSceneLsits : MonoBehaviour
{
    public static BackSceneLsits _instance;
    public static Action _backEndDel;

    static Action _backSceneViewAction;
    /// <summary>
    /// Readable from anywhere, but settable only inside the class. The arm methods write the
    /// backing field directly, so each call replaces whatever action was armed before.
    /// </summary>
    public static Action _backSceneDel
    {
        get
        {
            return _backSceneViewAction;
        }
        private set
        {
            _backSceneViewAction = value;
        }
    }
    UILabel _useTime;
    RoomSceneItemModel _currentRoomModel;
    HouseSceneItemModel _currentHouseModel;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _backSceneDel = null;
        _instance = null;
    }

    public void BackSceneList(RoomSceneItemModel currentRoomModel, UILabel useTime)
    {
        _useTime = useTime;
        _currentRoomModel = currentRoomModel;
        _backSceneViewAction = _BackSceneList;
    }
    void _BackSceneList()
    {
        if (_currentRoomModel != null)
        {
            _currentRoomModel.Close(() =>
            {
                ViewManager.ShowView(ViewName.SceneView);
                ViewManager.HideViewAlpha(ViewName.InteractionView);
                if (_backEndDel != null)
                {
                    _backEndDel();
                }
            });
            // The label is written right after Close is called, not inside the close callback.
            if (_useTime != null)
            {
                _useTime.text = _currentRoomModel.use_num;
            }
        }
    }

    /// <summary>
    /// 返回的函数，空间布置中被点击 “切换场景”的返回
    /// </summary>
    /// <param name="currentHouse"></param>
    public void BackHotSpot(HouseSceneItemModel currentHouse, UILabel useTime)
    {
        _useTime = useTime;
        _currentHouseModel = currentHouse;
        _backSceneViewAction = _BackHotSpot;
    }

    void _BackHotSpot()
    {
        if (_currentHouseModel != null)
        {

            _currentHouseModel.CloseRoomScene(() => {
                ViewManager.ShowView(ViewName.SceneHotSpotView);
                ViewManager.ShowView(ViewName.SceneView);
                ViewManager.HideViewAlpha(ViewName.InteractionView);
                if (_backEndDel != null)
                {
                    _backEndDel();
                }
            });
            if (_useTime != null)
            {
                // The count comes back through a callback, so the label changes only when
                // UsageCount invokes it.
                _currentHouseModel.UsageCount((num) =>
                {
                    _useTime.text = num.ToString();
                });
            }
        }
    }
}
