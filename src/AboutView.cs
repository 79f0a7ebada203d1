/*
 * Shows the about page. On start it wires the back button, if one is assigned, and displays
 * Application.version. Going back shows MoreView first and then deletes this AboutView.
 */
using UnityEngine;



public class AboutView : MonoBehaviour {
    #region 组件配置

    [SerializeField]
    GameObject _Back;
    [SerializeField]
    UILabel _version;

    #endregion

    #region 基础方法

    void Start() {

        if(_Back != null)
            UIEventListener.Get(_Back).onClick += OnBack;
        _version.text = Application.version;

    }
    #endregion
    #region 业务方法


    /// <summary>
    /// 点击返回按钮，返回更多界面
    /// </summary>
    /// <param name="g"></param>
    void OnBack(GameObject g) {
        ViewManager.ShowView(ViewName.MoreView);
        ViewManager.DeleView(ViewName.AboutView);
    }
    #endregion
}
