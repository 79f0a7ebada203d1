/*
 * Builds the share screen. Start shows the screenshot held by InteractionViewModel, lays out one
 * MaterialInfo entry per shown room scheme, and wires the back, share and share-way buttons. The
 * share button slides a share-way panel in over a fading backdrop, and cancel plays it back and
 * hides it. Each share target captures part of the screen through ScreenshotUtility, passes the
 * result to ShareManager, and shows the top bar again.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;
using System;

public class ShareViewModel : MonoBehaviour {

  #region 成员

  [SerializeField]
  [Header("_____________ ShareViewModel _____________")]
  private GameObject _TopGroup;
  [SerializeField]
  private GameObject _Back;
  [SerializeField]
  private GameObject _Share;
  [SerializeField]
  private UITexture _SceneImage;
  [SerializeField]
  private Transform _parent;
  [SerializeField]
  private MaterialInfo _materialInfo;
  [SerializeField]
  private UISprite _SchemeBg;
  [SerializeField]
  private UISprite _SchemeFg;
  [SerializeField]
  private Transform _Top;
  [SerializeField]
  private Transform _Bottom;
  [SerializeField]
  private Transform _Center;
  [SerializeField]
  private GameObject _ChildView;
  [SerializeField]
  private TweenPosition _ShareWay;
  [SerializeField]
  private Transform _DetailedInfoPanel;

  private int _Scheme_Bg_height;
  /// <summary>
  /// Direction flag for the share-way tweens. OnShare and OnCancelShare each flip it, and the new
  /// value is the direction passed to Play.
  /// </summary>
  private bool _IsForward;

  #region ShareWay

  [SerializeField]
  [Header("_____________ ShareWay _____________")]
  private Vector3 _From = new Vector3(0f, 1900f, 0f);
  [SerializeField]
  private Vector3 _To = new Vector3(0f, 2740f, 0f);
  [SerializeField]
  private GameObject _CancelShare;
  /// <summary>
  /// 分享到微信
  /// </summary>
  [SerializeField]
  private GameObject _ShareToWeChat;
  /// <summary>
  /// 分享到微信朋友圈
  /// </summary>
  [SerializeField]
  private GameObject _ShareToFriend;
  /// <summary>
  /// 分享到QQ
  /// </summary>
  [SerializeField]
  private GameObject _ShareToQQ;
  /// <summary>
  /// 分享到相册
  /// </summary>
  [SerializeField]
  private GameObject _ShareToAlbum;
  /// <summary>
  /// 分享途径表格
  /// </summary>
  [SerializeField]
  private UIGrid _SharePassGroup;
  [SerializeField]
  private SwitchButton _IsBigImage;
  [SerializeField]
  private SwitchButton _IsDetailedInfo;
  [SerializeField]
  private TweenAlpha _SharePass_Bg;
  /// <summary>
  /// The share button's collider. It is disabled while the share-way panel is open and re-enabled
  /// on cancel or capture.
  /// </summary>
  private BoxCollider _ShareBtn_Box;
  /// <summary>
  /// True while the share-way panel is open. CloseSharePassView reads it, so a panel reopened
  /// before the closing tween ends stays active.
  /// </summary>
  private bool _IsOpenShareWay = false;

  #endregion

  #endregion

  #region 方法

  #region 公开的方法

  void Start()
  {
    _SceneImage.mainTexture = InteractionViewModel._Instance._printscreen;   
    InstDetailedInfo();
    UIEventListener.Get(this._Back).onClick += this.OnBack;
    UIEventListener.Get(this._Share).onClick += this.OnShare;
    AddEvent_SharePass();
  }

  void InstDetailedInfo()
  {
    List<RoomSceneSchemeModel> list = RoomSceneInfo.Read().List;
    // A null list counts as empty: no entries are created and the foreground height becomes 0.
    int len = list == null ? 0 : list.Count;
    var realLen = len;
    for (int i = 0; i < len; i++)
    {
      if (list[i].GapModel == null || !list[i].IsShow)
      {
        // Entries without a GapModel, or with IsShow false, are skipped and not counted toward the
        // height.
        realLen--;
        continue;
      }
      var mObj = Instantiate(_materialInfo) as MaterialInfo;
      var cTran = mObj.transform;
      cTran.parent = _parent;
      cTran.localScale = Vector3.one;
      cTran.localPosition = Vector3.zero;

      mObj.InfoSet(list[i].GapModel, list[i].ProductList);
    }
    // Each shown entry adds 530 units. For example, 5 schemes with 2 skipped give realLen 3 and a
    // height of 1590.
    _SchemeFg.height = 530 * realLen;
    _parent.GetComponent<UIGrid>().repositionNow = true;
  }

  #endregion

  #region 工具方法

  /// <summary>
  /// 返回
  /// </summary>
  /// <param name="g"></param>
  private void OnBack(GameObject g)
  {
    if (this._SceneImage.mainTexture != null)
    {
      // The screenshot texture is swapped for a default image. The room root is then reactivated
      // and unused assets are unloaded and collected before InteractionView is shown and this view
      // is deleted.
      this._SceneImage.mainTexture = Manager.DefaultImage;
    }
    AppConfig.RoomRoot.gameObject.SetActive(true);
	Resources.UnloadUnusedAssets();
	System.GC.Collect();
    ViewManager.ShowView(ViewName.InteractionView, Vector3.zero);
    ViewManager.DeleView(ViewName.ShareView);
  }

  /// <summary>
  /// 分享
  /// </summary>
  /// <param name="g"></param>
  private void OnShare(GameObject g)
  {
    _ShareWay.gameObject.SetActive(true);
    _ShareWay.transform.localPosition = _From;
    this._ChildView.SetActive(true);
    _IsOpenShareWay = true;
    // Both branches pair their from and to values with the play direction set below. The first
    // open plays From to To forward with the backdrop going from 0 to 0.6. The second plays the
    // swapped values in reverse, which runs the same slide.
    if (_IsForward)
    {
      
      _ShareWay.from = this._To;
      _ShareWay.to = this._From;
      this._SharePass_Bg.from = 0.6f;
      this._SharePass_Bg.to = 0;
    }
    else 
    {
      
      _ShareWay.from = this._From;
      _ShareWay.to = this._To;
      this._SharePass_Bg.from = 0f;
      this._SharePass_Bg.to = 0.6f;
    }
    _IsForward = !_IsForward;
    _ShareWay.Play(_IsForward);
    this._SharePass_Bg.Play(_IsForward);
    _ShareBtn_Box.enabled = false;
  }

  void AddEvent_SharePass()
  {
    UIEventListener.Get(_CancelShare).onClick += this.OnCancelShare;
    UIEventListener.Get(_IsDetailedInfo.gameObject).onClick += OnClickDetailedInfo;
    UIEventListener.Get(_IsBigImage.gameObject).onClick += OnSelectShareBigImage;

    _ShareBtn_Box = _Share.GetComponent<BoxCollider>();
    UIEventListener.Get(_ShareToAlbum).onClick += ShareToAlbum;

    // In the editor, the three social buttons are hidden, the album button takes the WeChat
    // button's place, and only the album share gets a handler.
    if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
    {
      _ShareToWeChat.SetActive(false);
      _ShareToFriend.SetActive(false);
      _ShareToQQ.SetActive(false);
      _ShareToAlbum.transform.localPosition = _ShareToWeChat.transform.localPosition;
      return;
    }
    UIEventListener.Get(_ShareToWeChat).onClick += ShareToWeChat;
    UIEventListener.Get(_ShareToFriend).onClick += ShareToFriends;
    UIEventListener.Get(_ShareToQQ).onClick += ShareToQq;
  }

  void OnDestroy_ShareWay()
  {
    UIEventListener.Get(_CancelShare).onClick -= this.OnCancelShare;
    UIEventListener.Get(_IsDetailedInfo.gameObject).onClick -= OnClickDetailedInfo;
    UIEventListener.Get(_IsBigImage.gameObject).onClick -= OnSelectShareBigImage;

    UIEventListener.Get(_ShareToAlbum).onClick -= ShareToAlbum;

    if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
    {
      return;
    }
    UIEventListener.Get(_ShareToWeChat).onClick -= ShareToWeChat;
    UIEventListener.Get(_ShareToFriend).onClick -= ShareToFriends;
    UIEventListener.Get(_ShareToQQ).onClick -= ShareToQq;
  }

  private void OnCancelShare(GameObject g)
  {
    // Plays the current tweens backward and flips _IsForward, so the panel slides back toward
    // _From and the backdrop fades to 0.
    _ShareWay.Play(!this._IsForward);
    _SharePass_Bg.Play(!_IsForward);
    _ShareBtn_Box.enabled = true;
    EventDelegate.Add(this._ShareWay.onFinished, new EventDelegate.Callback(CloseSharePassView));
    _IsOpenShareWay = false;
    this._IsForward = !_IsForward;
  }

  void CloseSharePassView()
  {
    if (!_IsOpenShareWay)
    {
      _ShareWay.gameObject.SetActive(false);
    }
  }

  void OnClickDetailedInfo(GameObject g)
  {
    // Turning detailed info off also turns big image off. After a click on either switch, big
    // image is therefore never left on with detailed info off.
    if (!_IsDetailedInfo.Value)
    {
      _IsBigImage.Value = false;
    }
  }

  /// <summary>
  /// Turning big image on also turns detailed info on.
  /// </summary>
  void OnSelectShareBigImage(GameObject g)
  {
    if (_IsBigImage.Value)
    {
      _IsDetailedInfo.Value = true;
    }
  }

  /// <summary>
  /// 截图  进行分享
  /// </summary>
  void OnPrintScreen(Action<string, Texture> callback, bool isShareToOnLineStore = false)
  {
    // Clears the open state and hides the child view and top bar so they stay out of the capture;
    // each share callback shows the top bar again.
    _ShareBtn_Box.enabled = true;
    _ChildView.SetActive(false);
    _TopGroup.SetActive(false);
    _IsOpenShareWay = false;

    // The capture region runs from _Top to _Bottom when detailed info is on, otherwise only to
    // _Center. The positions are converted into the UI root's local space.
    var top = ViewManager.UIRoot.InverseTransformPoint(_Top.position);
    var center = ViewManager.UIRoot.InverseTransformPoint(_Center.position);
    var bottom = ViewManager.UIRoot.InverseTransformPoint(_Bottom.position);
    var bottomPos = Vector3.zero;
    if (_IsDetailedInfo.Value)
    {
      bottomPos = bottom;
    }
    else
    {
      bottomPos = center;
    }

    ScreenshotUtility.CaptureScreenWithUICamera(top, bottomPos, (path, texture) => {
      if (callback != null)
      {
        callback(path, texture);
      }
    }, _IsBigImage.Value);
  }

  /// <summary>
  /// 分享给微信好友
  /// </summary>
  /// <param name="g"></param>
  void ShareToWeChat(GameObject g)
  {
    OnPrintScreen((imagePath, texture) => {
      ShareManager.Instance.ShareLocalImageToWeChatFriend(imagePath);
      _TopGroup.SetActive(true);
    }); 
  }

  /// <summary>
  /// 分享到朋友圈
  /// </summary>
  /// <param name="g"></param>
  void ShareToFriends(GameObject g)
  {
    OnPrintScreen((imagePath, texture) => {
      ShareManager.Instance.ShareLocalImageToWeChatMoment(imagePath);
      _TopGroup.SetActive(true);
    });
  }

  /// <summary>
  /// 分享到QQ
  /// </summary>
  /// <param name="g"></param>
  void ShareToQq(GameObject g)
  {
    OnPrintScreen((imagePath, texture) => {
      ShareManager.Instance.ShareLocalImageToQQ(imagePath);
      _TopGroup.SetActive(true);
    }); 
  }

  void ShareToAlbum(GameObject g)
  {
    OnPrintScreen((imagePath, texture) => {
      // The album share uses the captured texture, cast to Texture2D, rather than the path.
      ShareManager.Instance.ShareImageToAlbum(texture as Texture2D, null, true);
      _TopGroup.SetActive(true);
    }); 
  }
  #endregion

  #endregion

}
