/*
 * Runs the room's share flow in steps: a chooser between a 2D screenshot and a panorama, a naming
 * step, a progress step while the panorama is generated, and a share-to step with a QR code and
 * platform buttons. Each step is a GameObject switched on or off, with tweens played forward or
 * back. The generated PanoramaItemModel is kept in _panoramaModel for the share-to handlers. Login
 * is checked through ModelInfo.GetToken before creating or viewing, and try-out accounts take a
 * different path at several points. Button handlers are attached from Start, some of them only
 * inside a token callback.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class FullShot : MonoBehaviour
{
    public static FullShot _instance;

    [SerializeField]
    private TweenAlpha _bgTweenA;

    [Header("分享类型")]
    [SerializeField]
    private TweenPosition _tweenPos;

    [SerializeField]
    private TweenScale _tweenScale;

    [SerializeField]
    private TweenAlpha _tweenAlpha;

    [SerializeField]
    private GameObject _cancel;

    [SerializeField]
    private GameObject _share720;

    [SerializeField]
    private GameObject _share2D;

    [Header("创建全景")]
    [SerializeField]
    private GameObject _creat;

    [SerializeField]
    private UIInput _input;

    [SerializeField]
    private GameObject _cancelShare;

    [SerializeField]
    private GameObject _sureShare;


    [Header("生成进度")]
    [SerializeField]
    private GameObject _progress;

    [SerializeField]
    private UISprite _progressing;

    [SerializeField]
    private UITexture _printscreen;

    [Header("分享至")]
    [SerializeField]
    private GameObject _share;

    [SerializeField]
    private UILabel _shareTotitle;

    [SerializeField]
    private UITexture _QRCode;

    [SerializeField]
    private GameObject _gotoSee;

    [SerializeField]
    private GameObject _wechat;

    [SerializeField]
    private GameObject _friend;

    [SerializeField]
    private GameObject _QQ;

    [SerializeField]
    private GameObject _album;

    [SerializeField]
    private GameObject _closeShareTo;

    /// <summary>
    /// Set only in the QR-code callback of a finished generation; the view, album and platform
    /// share handlers all read it, so they depend on a generation having completed.
    /// </summary>
    private PanoramaItemModel _panoramaModel;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        _AddShareTypeEvent();
        _AddCreatEvent();
        _AddShareToEvent();
    }

    #region 2D/VR分类

    private void _AddShareTypeEvent()
    {
        UIEventListener.Get(_cancel).onClick += _OnCancel;
        UIEventListener.Get(_share720).onClick += _OnShare720;
        UIEventListener.Get(_share2D).onClick += _OnShare2D;
    }

    /// <summary>
    /// The position, scale and alpha tweens are rewound before playing forward, so every opening
    /// replays the full entrance; the background fade is played forward without a rewind.
    /// </summary>
    public void Open()
    {
        _bgTweenA.Play(true);

        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
        _tweenScale.ResetToBeginning();
        _tweenScale.Play(true);
        _tweenAlpha.ResetToBeginning();
        _tweenAlpha.Play(true);
    }

    /// <summary>
    /// Plays the alpha tween forward again without rewinding; _CloseCreat calls it to bring the
    /// chooser back after the naming step is cancelled.
    /// </summary>
    private void _RestOpen()
    {
        _tweenAlpha.Play(true);
    }

    private void _OnCancel(GameObject g)
    {
        _OnCancel();
    }

    /// <summary>
    /// The chooser sprite's alpha is set straight to 0 instead of reversing its tween, so it
    /// vanishes at once while the background fades. Also used after a 2D capture and before jumping
    /// to the panorama list.
    /// </summary>
    private void _OnCancel()
    {
        _bgTweenA.Play(false);
        _tweenAlpha.GetComponent<UISprite>().alpha = 0;
    }

    /// <summary>
    /// Fades only the background; the share-to step uses this on close, when the chooser is already
    /// hidden.
    /// </summary>
    private void _CloseBigBg()
    {
        _bgTweenA.Play(false);
    }

    /// <summary>
    /// After a valid token there are three outcomes: if creation is allowed the naming step opens;
    /// if not and the account is a try-out, a confirm dialog about overwriting opens naming on
    /// confirm; otherwise a dialog offers the panorama list. Without a valid token only a toast is
    /// shown.
    /// </summary>
    private void _OnShare720(GameObject g)
    {
        ModelInfo.GetToken((KeyValuePair<bool, TokenResponseModel> token) =>
        {
            if (token.Key)
            {
                ModelManager.IsAllowCreatePanorama((bool isAllow) =>
                {
                    if (isAllow)
                    {
                        _tweenAlpha.Play(false);
                        _OpenCreat();
                    }
                    else
                    {
                        //是否赠送数据
                        if (token.Value.IsTryoutAccount())
                        {
                            string _title = Manager.GetCurrentText("是否确认覆盖之前分享的全景", "Are you sure you want to \n share the panorama before overwriting?", "Si se confirma el panorama \n de cobertura antes de compartir");
                            string _enter = Manager.GetCurrentText("确认", "confirm", "Confirmar");
                            string _cancel = Manager.GetCurrentText("取消", "Cancel", "Cancelar");

                            PopupsManager.ShowConfirm(_title, _enter, _cancel, () =>
                            {
                                _tweenAlpha.Play(false);
                                _OpenCreat();
                            }, null);
                        }
                        else
                        {
                            string _title = Manager.GetCurrentText("全景仓位已满，\n 请购买仓位或删除已有全景", "Panorama is full, \n please buy a position or delete an existing panorama", "Se llena el panorama de posiciones,\n comprar o eliminar el panorama de posiciones existentes");
                            string _enter = Manager.GetCurrentText("去设置", "Go set", "Ve a poner");
                            string _cancel = Manager.GetCurrentText("取消", "Cancel", "Cancelar");

                            PopupsManager.ShowConfirm(_title, _enter, _cancel, () =>
                            {
                                // Going to the list hides the chooser, the interaction view and
                                // the room root, and hands the list _BackToRoom so its back action
                                // restores them.
                                _OnCancel();
                                ViewManager.ShowView(ViewName.FullShotListView);
                                ViewManager.HideView(ViewName.InteractionView);
                                AppConfig.RoomRoot.gameObject.SetActive(false);
                                FullShotListViewModel._instance._backDel = _BackToRoom;
                            }, () =>
                            {
                            });
                        }
                    }
                });
            }
            else
            {
                string text = Manager.GetCurrentText("分享失败，请重新登录！", "Share failed, please login again!", "¡Compartir falló, por favor entra de nuevo!");
                PopupsManager.ShowToast(text, 2);
            }
        });
    }

    private void _OnShare2D(GameObject g)
    {
        // The screen is captured without UI. When the image arrives, the chooser closes, the image
        // is stored in InteractionViewModel._printscreen, ShareView is shown and the room root is
        // switched off.
        ScreenshotUtility.CaptureScreenWithoutUI((Texture2D image) =>
        {
            _OnCancel();
            InteractionViewModel._Instance._printscreen = image;
			ViewManager.ShowView(ViewName.ShareView);
			ViewManager.HideViewAlpha(ViewName.InteractionView);
			AppConfig.RoomRoot.gameObject.SetActive(false);
        }, false);
    }

    #endregion 2D/VR分类

    #region 创建全景

    private void _AddCreatEvent()
    {
        UIEventListener.Get(_cancelShare).onClick += _CloseCreat;
        UIEventListener.Get(_sureShare).onClick += _SureCreat;
    }

    /// <summary>
    /// Shows the naming step and puts the default title into the input once ModelManager returns
    /// it. _OpenCreatAgain skips that request, so after a failed generation the title typed earlier
    /// stays.
    /// </summary>
    private void _OpenCreat()
    {
        _creat.SetActive(true);

        ModelManager.GetDefaultPanoramaTitle((text) => {

            _input.value = text;

        });
    }

    private void _OpenCreatAgain()
    {
        _creat.SetActive(true);
    }

    private void _CloseCreat(GameObject g)
    {
        _creat.SetActive(false);
        _RestOpen();
    }

    /// <summary>
    /// The panorama title is read from the input at the moment generation starts.
    /// </summary>
    private string _fullViewName
    {
        get { return _input.value; }
    }

    private void _SureCreat(GameObject g)
    {
        _creat.SetActive(false);
        _OpenProgress();
    }

    #endregion 创建全景

    #region 生成进度

    private void _OpenProgress()
    {
        _progress.SetActive(true);
        _MakeFullView();
    }

    private void _CloseProgress()
    {
        _progress.SetActive(false);
    }

    //生成失败,回到创建界面
    private void _CloseProgressToCreat()
    {
        _OpenCreatAgain();
        _progress.SetActive(false);
    }

    /// <summary>
    /// OnGeneratePanorama reports through three callbacks: a preview image, a progress value for
    /// the fill bar, and the finished PanoramaItemModel, or null on failure. The preview stays
    /// hidden until a real image arrives; a null image loads the default image but leaves alpha at
    /// 0.
    /// </summary>
    private void _MakeFullView()
    {
        _printscreen.alpha = 0;
        ModelManager.OnGeneratePanorama(_fullViewName, (Texture2D image) =>
        {
            if (image == null)
            {
                _printscreen.mainTexture = Manager.DefaultImage;
                return;
            }
            _printscreen.mainTexture = image;
            _printscreen.alpha = 1;
        }, (float progress) =>
        {
            _progressing.fillAmount = progress;

            // For example, 0.5 fills half the bar and leaves the preview up. At exactly 1 the
            // preview is hidden and reset to the default image, so the next run does not start
            // with the old one.
            if (progress == 1)
            {
                _printscreen.alpha = 0;
                _printscreen.mainTexture = Manager.DefaultImage;
            }
        }, (PanoramaItemModel fullShot) =>
        {
            // On failure a toast is shown and the user goes back to the naming step with the title
            // kept.
            if (fullShot == null)
            {
                string text = Manager.GetCurrentText("全景生成失败！", "Failed to create panorama!", "Crear un panorama de derrota!");
                PopupsManager.ShowToast(text, 2);
                _CloseProgressToCreat();
                return;
            }

            //游客
            ModelInfo.GetToken((KeyValuePair<bool, TokenResponseModel> token) =>
            {
                // Only try-out accounts get the success title; for other accounts the label keeps
                // whatever text it already holds.
                if (token.Key && token.Value.IsTryoutAccount())
                {
                    _setshareToTitle = Manager.GetCurrentText("全景已生成！", "Succeed!", "Fue un éxito!");
                }
            });

            // The share-to step opens only after the QR code arrives, and _panoramaModel is set in
            // the same callback, so the buttons on that step act on this panorama.
            fullShot.GetQRCode((Texture2D tex) =>
            {
                _CloseProgress();
                _OpenShareTo();
                _setQRCode = tex;
                _panoramaModel = fullShot;
            });
        });
    }

    #endregion 生成进度

    #region 分享至

    /// <summary>
    /// A write-only setter that skips the write when the label is not assigned; _setQRCode does the
    /// same for the QR texture.
    /// </summary>
    private string _setshareToTitle
    {
        set
        {
            if (null != _shareTotitle)
            {
                _shareTotitle.text = value;
            }
        }
    }

    private Texture2D _setQRCode
    {
        set
        {
            if (null != _QRCode)
            {
                _QRCode.mainTexture = value;
            }
        }
    }

    /// <summary>
    /// _gotoSee stays hidden until a valid token arrives. Try-out accounts get no platform
    /// handlers, and their album button moves to y 0 and z 1. Other accounts get the WeChat,
    /// Moments and QQ handlers. A failed token shows its error message as a toast.
    /// </summary>
    private void _AddShareToEvent()
    {
        UIEventListener.Get(_album).onClick += _ShareToAlbum;
        UIEventListener.Get(_closeShareTo).onClick += (GameObject g) =>
        {
            _CloseShareTo();
        };
        _gotoSee.SetActive(false);

        ModelInfo.GetToken((KeyValuePair<bool, TokenResponseModel> token) =>
        {
            if (token.Key)
            {
                _gotoSee.SetActive(true);
                UIEventListener.Get(_gotoSee).onClick += _GotoSee;
                if (token.Value.IsTryoutAccount())
                {
                    Vector3 position = _album.transform.localPosition;
                    _album.transform.localPosition = new Vector3(position.x, 0, 1);
                }
                else
                {
                    UIEventListener.Get(_wechat).onClick += _ShareToWechat;
                    UIEventListener.Get(_friend).onClick += _ShareToFriend;
                    UIEventListener.Get(_QQ).onClick += _ShareToQQ;
                }
            }
            else
            {
                PopupsManager.ShowToast(token.Value.errmsg, 2);
            }
        });
    }

    /// <summary>
    /// SetPlatformShare runs on each opening, so on Windows the platform buttons are hidden every
    /// time the step appears.
    /// </summary>
    private void _OpenShareTo()
    {
        _share.SetActive(true);
        SetPlatformShare();
    }

    private void _CloseShareTo()
    {
        _share.SetActive(false);
        _CloseBigBg();
    }

    /// <summary>
    /// A try-out account opens the new panorama in FullShotView once loading reports progress of at
    /// least 1. Its back delegate deletes that view and restores the interaction view and the room.
    /// Other accounts go to the panorama list with _BackToRoom as the back action. _CloseShareTo is
    /// called right after GetToken, whatever the token result.
    /// </summary>
    private void _GotoSee(GameObject g)
    {
        ModelInfo.GetToken((KeyValuePair<bool, TokenResponseModel> token) =>
        {
            if (token.Key)
            {
                if (token.Value.IsTryoutAccount())
                {
                    //try out account
                    Manager._currentPanorama = _panoramaModel;
                    _panoramaModel.Open((float progress) =>
                    {
                        if (progress >= 1)
                        {
                            ViewManager.ShowView(ViewName.FullShotView);
                            ViewManager.HideViewAlpha(ViewName.InteractionView);
							AppConfig.RoomRoot.gameObject.SetActive(false);
                            FullShotViewModel._instance._backDel = () =>
                            {
                                ViewManager.DeleView(ViewName.FullShotView);
                                ViewManager.ShowView(ViewName.InteractionView);
								AppConfig.RoomRoot.gameObject.SetActive(true);
                            };
                        }
                    });
                }
                else
                {
                    ViewManager.ShowView(ViewName.FullShotListView);
                    ViewManager.HideView(ViewName.InteractionView);
					AppConfig.RoomRoot.gameObject.SetActive(false);
                    FullShotListViewModel._instance._backDel = _BackToRoom;
                }
            }
            else
            {
                string text = Manager.GetCurrentText("查看失败，请重新登录！", "View failed, please login again!", "Ver el fracaso, por favor entra de nuevo!");
                PopupsManager.ShowToast(text, 2);
            }
        });

        _CloseShareTo();
        //马上查看;//打开全屏查看
        Debug.Log("马上查看");
    }

    /// <summary>
    /// Back from the gallery opened from the room: the room and its interaction view come back.
    /// </summary>
    private void _BackToRoom()
    {
        ViewManager.ShowView(ViewName.InteractionView);
        ViewManager.DeleView(ViewName.FullShotListView);
		AppConfig.RoomRoot.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each platform share acts on _panoramaModel, then closes the share-to step and the
    /// background; _ShareToFriend and _ShareToQQ follow the same pattern.
    /// </summary>
    private void _ShareToWechat(GameObject g)
    {
        //分享WeChat
        _panoramaModel.ShareToWeChat();
        _CloseShareTo();
        Debug.Log("分享微信");
    }

    private void _ShareToFriend(GameObject g)
    {
        //分享朋友圈
        _panoramaModel.ShareToWeChatMoment();
        _CloseShareTo();
        Debug.Log("分享朋友圈");
    }

    /// <summary>
    /// The step closes first; the QR code is then fetched again from _panoramaModel and passed to
    /// ShareToAlbum.
    /// </summary>
    private void _ShareToAlbum(GameObject g)
    {
        //分享到相册
        _CloseShareTo();

        _panoramaModel.GetQRCode((Texture2D tex) => {

            _panoramaModel.ShareToAlbum( tex);

        });
    }

    private void _ShareToQQ(GameObject g)
    {
        //分享QQ
        _panoramaModel.ShareToQQ();
        _CloseShareTo();
        Debug.Log("分享到qq");
    }

    /// <summary>
    /// On the Windows player or editor the WeChat, Moments and QQ buttons are hidden, and the album
    /// button moves to x 0 and z 0 while keeping its y. Other platforms are left as they are.
    /// </summary>
    void SetPlatformShare()
    {
        RuntimePlatform _runtimePlatform = Application.platform;
        if (_runtimePlatform == RuntimePlatform.WindowsPlayer || _runtimePlatform == RuntimePlatform.WindowsEditor)
        {
            _QQ.SetActive(false);
            _wechat.SetActive(false);
            _friend.SetActive(false);
            _album.transform.localPosition = new Vector3(0, _album.transform.localPosition.y, 0);
        }
    }

    #endregion 分享至
}
