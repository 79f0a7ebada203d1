/*
 * Creates, shows, hides and destroys UI views loaded as prefabs from Resources, keeping at most
 * one live instance per ViewName in _ViewContainer. Prefabs come from a 16:9 or 4:3 folder chosen
 * by screen width, and each view is parented under a UI Root instantiated on first use. Every view
 * except LoginView subscribes a handler to ModelManager.onLogoutEvent that deletes it. DeleView
 * removes that same handler before destroying the object and unloading unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 页面管理类
/// </summary>
public class ViewManager : Singleton<ViewManager> {

    #region 辅助字段
    private static string _ViewPath;
    private static Transform _ViewParent;
    private static Dictionary<ViewName, GameObject> _ViewContainer = new Dictionary<ViewName, GameObject>();
    // The logout handler each view subscribed, so that deleting the view can take the same one off.
    private static Dictionary<ViewName, System.Action> _LogoutHandlers = new Dictionary<ViewName, System.Action>();
    #endregion

    #region 扩展属性
    /// <summary>
    /// 页面资源路径，根据屏幕比例区分
    /// </summary>
    public static string ViewPath {
        get {
            // The folder is chosen once, on the first read, from ResolutionUtility.IsWideScreen.
            if(_ViewPath == null || _ViewPath.Length == 0) {
                if(ResolutionUtility.IsWideScreen) {
                    _ViewPath = "View/16-9/";
                }
                else {
                    _ViewPath = "View/4-3/";
                }
            }
            return _ViewPath;
        }
    }

    /// <summary>
    /// 页面的父对象
    /// </summary>
    public static Transform UIRoot {
        get {
            if(_ViewParent == null) {
                // Created on first access, so the first view request builds the root from the same
                // resolution folder.
                _ViewParent = Object.Instantiate<Transform>(Resources.Load<Transform>(ViewPath + "UI Root"));
                _ViewParent.localPosition = new Vector3(220f, 0f, 0f);
                _ViewParent.localScale = Vector3.one;
                _ViewParent.name = "UI Root";
            }
            return _ViewParent;
        }
    }

    public static ViewName CurrentChildView { get; set; }
    #endregion

    #region 业务方法
    private static Transform CreatView(string viewName, Vector3 pos = default(Vector3)) {
        Transform prefab = Resources.Load<Transform>(ViewPath + viewName);
        // Returns null when no prefab exists at that path; the ViewName overload logs this case.
        if(prefab == null)
            return null;
        Transform view = Object.Instantiate<Transform>(prefab);
        view.parent = UIRoot;
        view.localPosition = pos;
        view.localScale = Vector3.one;
        return view;
    }

    private static Transform CreatView(ViewName viewName, Vector3 pos = default(Vector3)) {
        Transform view = CreatView(viewName.ToString(), pos);
        if(view == null) {
            Debug.LogError("没有对应的页面 " + viewName.ToString());
            return null;
        }
        // Dictionary.Add throws on a duplicate key, so callers check _ViewContainer before
        // creating a view.
        _ViewContainer.Add(viewName, view.gameObject);
        if(viewName != ViewName.LoginView) {
            // The lambda captures viewName and is stored, so that DeleView can unsubscribe the
            // exact delegate instance.
            _LogoutHandlers[viewName] = () => {
                DeleView(viewName);
            };
            ModelManager.onLogoutEvent += _LogoutHandlers[viewName];
        }
        return view;
    }

    /// <summary>
    /// 展示页面，不存在时创建
    /// </summary>
    public static Transform ShowView(ViewName viewName, Vector3 pos = default(Vector3)) {
        if(_ViewContainer.ContainsKey(viewName)) {
            GameObject view = _ViewContainer[viewName];
            // Unity's == reports a destroyed object as null, so a view destroyed elsewhere is
            // dropped and recreated.
            if(view == null) {
                Debug.LogError(view + " is Null !!");
                _ViewContainer.Remove(viewName);
                view = CreatView(viewName).gameObject;
            }
            if(!view.activeSelf)
                view.SetActive(true);
            UIPanel panel = view.transform.GetComponent<UIPanel>();
            // Undoes HideViewAlpha, which hides a view by zeroing its panel alpha while leaving it
            // active.
            if(null != panel && panel.alpha == 0f)
                view.transform.GetComponent<UIPanel>().alpha = 1f;
            _ViewContainer[viewName].transform.localPosition = pos;
            return _ViewContainer[viewName].transform;
        }
        return CreatView(viewName, pos);
    }

    /// <summary>
    /// 创建页面但不显示
    /// </summary>
    public static Transform CreatButHide(ViewName viewName, Vector3 pos = default(Vector3)) {
        if(_ViewContainer.ContainsKey(viewName)) {
            GameObject view = _ViewContainer[viewName];
            if(view.activeSelf)
                view.SetActive(false);
            return view.transform;
        }
        Transform newView = CreatView(viewName, pos);
        newView.gameObject.SetActive(false);
        return newView;
    }

    public static void HideView(ViewName viewName) {
        if(_ViewContainer.ContainsKey(viewName))
            _ViewContainer[viewName].SetActive(false);
    }

    /// <summary>
    /// Unlike HideView, this leaves the object active with its scripts still running. It needs a
    /// UIPanel on the view root.
    /// </summary>
    public static void HideViewAlpha(ViewName viewName) {
        if(_ViewContainer.ContainsKey(viewName))
            _ViewContainer[viewName].transform.GetComponent<UIPanel>().alpha = 0f;
    }

    /// <summary>
    /// 删除页面
    /// </summary>
    public static void DeleView(ViewName viewName) {
        if(_ViewContainer.ContainsKey(viewName)) {
            if(viewName != ViewName.LoginView) {
                ModelManager.onLogoutEvent -= _LogoutHandlers[viewName];
            }
            Object.Destroy(_ViewContainer[viewName]);
            _ViewContainer.Remove(viewName);
            // Runs after Destroy so that assets used only by the removed view can be freed.
            Resources.UnloadUnusedAssets();
        }
    }
    #endregion
}
