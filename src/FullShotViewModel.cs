/*
 * Controls the full-screen panorama view opened from the list. The back button closes
 * Manager._currentPanorama and then runs _backDel, and a toggle button slides a group of action
 * buttons for details, WeChat, QQ, QR code and VR in and out. On each enable it shows or hides
 * those buttons according to what the current panorama supports, and it sizes the group's
 * background to the number of visible buttons. The product and seam lists fetched for the panorama
 * are kept here and exposed through _materialData and _seamData.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class FullShotViewModel : MonoBehaviour
{

	public static FullShotViewModel _instance;

	[SerializeField]
	private GameObject _back;
	[SerializeField]
	private UISprite _openMenu;
	[SerializeField]
	private TweenScale _btnGroup;

	public System.Action _backDel;

	private bool _isOpenMenu = false;

	[Header("分享按钮")]
	[SerializeField]
	private GameObject _details;
	[SerializeField]
	private GameObject _wechat;
	[SerializeField]
	private GameObject _qq;
	[SerializeField]
	private GameObject _QRCode;
	[SerializeField]
	private GameObject _VR;

	[SerializeField]
	private FullShotMaterialList _materialListPanel;
	[SerializeField]
	private ShareQRCode _shareQRCode;
	/// <summary>
	/// Counts the share buttons that _BtnsShow makes visible: 2 on iPhone and Android, where WeChat
	/// and QQ are active, and 0 elsewhere.
	/// </summary>
	private int _isPossibleShare = 0;
	private bool _isStart = true;
	private List<GoodsCommonItemModel> _productList = new List<GoodsCommonItemModel> ();

	private List<SeamItemModel> _seamList = new List<SeamItemModel> ();
	public List<GoodsCommonItemModel> _materialData{ get { return _productList; } }

	public List<SeamItemModel> _seamData{ get { return _seamList; } }

	[Header("按钮背景两头距离")]
	[SerializeField]
	private int _headWidth = 25;

	void Awake ()
	{
		_instance = this;
	}

	void OnDestroy ()
	{
		_instance = null;
	}

	void Start ()
	{
		UIEventListener.Get (_back).onClick += _OnBack;
		UIEventListener.Get (_openMenu.gameObject).onClick += _OnOpenMenu;
        _AddStartEvent();
    }

    void OnEnable()
    {
        // The platform buttons are decided once, on the first enable; the per-panorama buttons are
        // worked out again on every enable.
        if (_isStart)
        {
            _BtnsShow();
            _isStart = false;
        }
        _BtnSwitch();
    }

	void _OnBack (GameObject g)
	{
		// _backDel runs inside the close callback each time it is called, with no check on
		// progress.
		Manager._currentPanorama.Close (
			(float progress) =>
			{
				if (null != _backDel)
				{
					_backDel();
				}
			});
	}

	void _OnOpenMenu (GameObject g)
	{
		_OnSwitchMenu ();
	}

	void _OnSwitchMenu ()
	{
		// Flips the menu state and plays the tween toward the new state; the icon shows an X while
		// the menu is open.
		_isOpenMenu = !_isOpenMenu;
		_btnGroup.Play (_isOpenMenu);
		if (_isOpenMenu)
		{
			_SetToCloseIcon ();
		} else
		{
			_SetToOpenIcon ();
		}
	}

	void _OnOpenMenu ()
	{
		if (_isOpenMenu) return;
		_isOpenMenu = true;
		_btnGroup.Play (true);
		_SetToCloseIcon ();
	}

	void _OnCloseMenu ()
	{
		if (!_isOpenMenu) return;
		_isOpenMenu = false;
		_btnGroup.Play (false);
		_SetToOpenIcon ();
	}

	void _SetToOpenIcon ()
	{
		_openMenu.spriteName = "Icon_OpenMenu";
	}

	void _SetToCloseIcon ()
	{
		_openMenu.spriteName = "Icon_X_45";
	}

	void _AddStartEvent ()
	{
		UIEventListener.Get (_details).onClick += _OnDetails;
		UIEventListener.Get (_wechat).onClick += _ShareToWechat;
		UIEventListener.Get (_qq).onClick += _ShareToQQ;
		UIEventListener.Get (_QRCode).onClick += _ShareQRCode;
		UIEventListener.Get (_VR).onClick += _OnVR;
	}

	UISprite _btnGroupBg
	{
		get { return _btnGroup.GetComponent<UISprite> (); }
	}

	void _BtnsShow ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			_wechat.SetActive (true);
			_qq.SetActive (true);
			_isPossibleShare = 2;
		} else
		{
			_wechat.SetActive (false);
			_qq.SetActive (false);
			_isPossibleShare = 0;
		}
	}

	UIGrid _btnGroupGrid
	{
		get { return _QRCode.transform.parent.GetComponent<UIGrid> (); }
	}

	void _BtnSwitch ()
	{
		int _hasProduct = 0;
		int _isPossibleVR = 0;
		// The VR button follows IsSupportVR of the current panorama and adds 1 to the button
		// count.
		if (Manager._currentPanorama.IsSupportVR ())
		{
			_isPossibleVR = 1;
			_VR.SetActive (true);
		} else
		{
			_isPossibleVR = 0;
			_VR.SetActive (false);
		}
		Manager._currentPanorama.GetProductList (
			(List<GoodsCommonItemModel> list) =>
			{
				_productList = list;
				// The details button shows when products or seams exist. When there are no
				// products, the background waits for the seam list before it is sized; otherwise
				// it is sized at once and the seams only fill _seamList.
				if (null == list || list.Count < 1)
				{
					Manager._currentPanorama.GetSeamList ((List<SeamItemModel> seamList) =>
                {
                    _seamList = seamList;
                    if (null == _seamList || _seamList.Count < 1)
                    {
                        _hasProduct = 0;
                        _details.SetActive(false);
                    }
                    else
                    {
                        _hasProduct = 1;
                        _details.SetActive(true);
                    }
                    // For example, on Android with VR support and seams but no products, num is 2
                    // + 1 + 1 = 4.
                    _SetBtnGroupBg(_isPossibleShare + _isPossibleVR + _hasProduct);
                    _btnGroupGrid.Reposition();
                });
                } else
				{
					_hasProduct = 1;
					_details.SetActive (true);

                    Manager._currentPanorama.GetSeamList((List<SeamItemModel> seamList) =>
                    {
                        _seamList = seamList;
                    });
                    _SetBtnGroupBg(_isPossibleShare + _isPossibleVR + _hasProduct);
                    _btnGroupGrid.Reposition();

                }
			});
		// Repositions at once; the callbacks above reposition again after they set the details
		// button.
		_btnGroupGrid.Reposition ();
	}

	void _OnDetails (GameObject g)
	{
		_materialListPanel.Open (g.transform);
	}

	void _ShareToWechat (GameObject g)
	{
		Manager._currentPanorama.ShareToWeChat ();
	}

	void _ShareToQQ (GameObject g)
	{
		Manager._currentPanorama.ShareToQQ ();
	}

	void _ShareQRCode (GameObject g)
	{
		PanoramaItemModel panorama = Manager._currentPanorama;
		panorama.GetQRCode ((Texture2D tex) =>
		{
			_shareQRCode.OnOpen (tex,
								() =>
								{
									panorama.ShareToAlbum (tex);
								}, null, g.transform);
		});
	}

	void _OnVR (GameObject g)
	{
		ViewManager.ShowView (ViewName.VRView);
		ViewManager.HideViewAlpha (ViewName.FullShotView);
		VRUtility.Enable (true, false);
		// Back from the VR view only shows this view again.
		VRView._instance._backDel = () =>
		{
			ViewManager.ShowView (ViewName.FullShotView);
		};
	}

	void _SetBtnGroupBg (int num)
	{
		if (null == _btnGroupBg)
		{
			Debug.LogError ("组件丢失了！！");
			return;
		}
		// The height is _headWidth plus 135 for each button plus one more 135. With the default of
		// 25 and num 4, that gives 25 + 540 + 135 = 700.
		_btnGroupBg.height = _headWidth + num * 135 + 135;
	}
}
