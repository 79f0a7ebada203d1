/*
 * Drives the home menu. Start wires each of six on/off icon buttons to a handler, fades in the
 * foreground and logo, and after 0.3 seconds scales the buttons in one after another. Each handler
 * swaps HomeView for another view through ViewManager. The buttons share MyButton_OnOffIcon's
 * static selection, so clicking one deselects the one clicked before.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeViewModel : MonoBehaviour {

  #region 字段
  #region Inspector
  [SerializeField]
  private MyButton_OnOffIcon _intoCompanyContent;
  [SerializeField]
  private MyButton_OnOffIcon _productCenter;
  [SerializeField]
  private MyButton_OnOffIcon _interaction;
  [SerializeField]
  private MyButton_OnOffIcon _fullShot;
  [SerializeField]
  private MyButton_OnOffIcon _myClient;
  [SerializeField]
  private MyButton_OnOffIcon _more;
  [SerializeField]
  private TweenAlpha _fgTween;
  [SerializeField]
  private TweenAlpha _logoTween;
  #endregion

  #region 成员
  /// <summary>
  /// Filled once by _InitBtnPos with each button's TweenScale, in the order the six fields are
  /// declared; that order sets the stagger.
  /// </summary>
  private List<TweenScale> _btnTweenList = new List<TweenScale>();
  #endregion
  #endregion

  #region 方法

  #region 事件函数
  void Start()
  {
    _AddEvent();
    _fgTween.Play(true);
    _logoTween.Play(true);

    // The buttons begin scaling in 0.3 seconds after the two fades start.
    Invoke("_InitBtnPos", 0.3f);
  }
  #endregion

  #region 功能函数
  void _AddEvent()
  {
    _intoCompanyContent._SelectAction += OnIntoCompanyContent;
    _productCenter._SelectAction += OnProduct;
    _interaction._SelectAction += OnInteraction;
    _fullShot._SelectAction += OnFullShot;
    _myClient._SelectAction += _OnMyClient;
    _more._SelectAction += OnMore;
  }

  void OnIntoCompanyContent()
  {
    ViewManager.HideView(ViewName.HomeView);
    ViewManager.ShowView(ViewName.ChildMenuView, Vector3.zero);
    // The company profile's Control_ChildView is stored in the static LastView right after that
    // view is shown.
    Control_ChildView.LastView = ViewManager.ShowView(ViewName.CompanyProfileView).GetComponent<Control_ChildView>();
  }

  void OnProduct()
  { //这里是产品类型
    ViewManager.HideView(ViewName.HomeView);
    ViewManager.ShowView(ViewName.ProductContainerView);
  }

  void OnInteraction()
  { //这里是风格方案
    ViewManager.HideView(ViewName.HomeView);
    ViewManager.ShowView(ViewName.SceneView);
  }

  void OnFullShot()
  {
    //这里是样板间
    ViewManager.HideView(ViewName.HomeView);
    ViewManager.ShowView(ViewName.FullShotListView);
    // The back delegate is set on the list view's static instance after the view is shown. Going
    // back restores HomeView and deletes both the list view and the detail view.
    FullShotListViewModel._instance._backDel = () => {
      ViewManager.ShowView(ViewName.HomeView);
      ViewManager.DeleView(ViewName.FullShotListView);
      ViewManager.DeleView(ViewName.FullShotView);
    };
  }

  void _OnMyClient()
  {
    ViewManager.ShowView(ViewName.CustomerView);
    ViewManager.HideView(ViewName.HomeView);
  }

  void OnMore()
  {
    ViewManager.ShowView(ViewName.MoreView);
    ViewManager.HideView(ViewName.HomeView);
  }

  void _InitBtnPos()
  {
    _btnTweenList.Add(_intoCompanyContent.GetComponent<TweenScale>());
    _btnTweenList.Add(_productCenter.GetComponent<TweenScale>());
    _btnTweenList.Add(_interaction.GetComponent<TweenScale>());
    _btnTweenList.Add(_fullShot.GetComponent<TweenScale>());
    _btnTweenList.Add(_myClient.GetComponent<TweenScale>());
    _btnTweenList.Add(_more.GetComponent<TweenScale>());
    for (int i = 0, len = _btnTweenList.Count; i < len; i++)
    {
      _btnTweenList[i].duration = 0.2f;
      // Each button plays for 0.2 s and starts 0.2 s after the one before it, so the sixth (i = 5)
      // starts at 1.0 s and finishes 1.2 s after this method runs.
      _btnTweenList[i].delay = i * 0.2f;
      _btnTweenList[i].Play(true);
    }
  }

  #endregion

  #endregion

}
