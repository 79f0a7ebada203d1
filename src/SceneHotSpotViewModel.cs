/*
 * Enlarges a tapped scene texture from its on-screen spot to full width, then swaps in the hot
 * spot image object held by SceneViewModel. _InitImage copies the source and plays the position,
 * scale and alpha tweens forward. _BackTweenFinish fires when the position tween ends: it shows
 * the hot spot image, or leaves _SwitchHotSpotImage in SwitchHotSpotImageAction if that object is
 * absent. The back button reverses the tweens and destroys the hot spot object, and the same
 * callback then resets the texture and hides the view; _isBack tells the two directions apart.
 */
using System;
using UnityEngine;

public class SceneHotSpotViewModel : MonoBehaviour
{

    [SerializeField]
    private UITexture _mainTexture;
    [SerializeField]
    private UILabel _houseName;
    [SerializeField]
    private TweenScale _mainTexTweenScale;
    [SerializeField]
    private TweenPosition _mainTexTweenPos;
    [SerializeField]
    private int _maxWidth;
    [SerializeField]
    private TweenAlpha _topTweenA;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private Transform _hotSpotObjParent;
    private Transform _mParent;
    private GameObject _mMainTexObj;
    private GameObject _mWaiting;

    /// <summary>
    /// Set by the last instance to run Awake; any instance's OnDestroy sets it to null.
    /// </summary>
    public static SceneHotSpotViewModel Instance;
    private bool _isBack = false;
    public System.Action SwitchHotSpotImageAction;

    public Transform _HotSpotParent
    {
        get { return _hotSpotObjParent; }
    }

    private Transform _Parent
    {
        get
        {
            if (_mParent == null)
            {
                _mParent = transform.Find("SceneImagePanel");
            }
            return _mParent;
        }
    }

    private GameObject _MainTexObj
    {
        get
        {
            if (_mMainTexObj == null)
            {
                _mMainTexObj = _mainTexture.gameObject;
            }
            return _mMainTexObj;
        }
    }

    /// <summary>
    /// Looked up by name under the main texture's parent on every access rather than cached.
    /// </summary>
    private GameObject _Waiting
    {
        get
        {
            return _MainTexObj.transform.parent.Find("Waiting").gameObject;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        EventDelegate.Add(_mainTexTweenPos.onFinished, _BackTweenFinish);
    }

    /// <summary>
    /// 重置放大Tex
    /// </summary>
    /// <param name="houseModel">当前展厅预设数据模型</param>
    /// <param name="uiTex">要放大的Tex</param>
    public void _InitImage(com.sytelor.HouseSceneItemModel houseModel, UITexture uiTex)
    {
        _Waiting.SetActive(true);
        _isBack = false;
        _houseName.text = houseModel.name;
        int width = uiTex.width;
        _mainTexture.width = width;
        _mainTexture.height = uiTex.height;
        _mainTexture.mainTexture = uiTex.mainTexture;

        // The tween starts where the source texture sits, converted into SceneImagePanel's local
        // space.
        _mainTexTweenPos.from = _Parent.InverseTransformPoint(uiTex.transform.position);
        // Scale that brings the copied width to _maxWidth: with _maxWidth 1200 and a source 300
        // wide, the factor is 4. The division is in float, so a width of 0 gives an infinite
        // factor.
        float bili = _maxWidth / (float)width;
        _mainTexTweenScale.to = new Vector3(bili, bili, 1);
        _mainTexTweenPos.Play(true);
        _mainTexTweenScale.Play(true);
        _topTweenA.Play(true);
    }

    /// <summary>
    /// 返回按钮的回调
    /// </summary>
    /// <param name="g"></param>
    private void _OnBack(GameObject g)
    {
        // Set before reversing, so _BackTweenFinish takes the closing branch when the position
        // tween ends.
        _isBack = true;
        _MainTexObj.SetActive(true);
        _mainTexTweenPos.Play(false);
        _mainTexTweenScale.Play(false);
        _topTweenA.Play(false);
        if (SceneViewModel.Instance._HotSpotImageObject != null)
        {
            SceneViewModel.Instance._HotSpotImageObject.SetActive(false);
            Destroy(SceneViewModel.Instance._HotSpotImageObject);
            SceneViewModel.Instance._HotSpotImageObject = null;
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 位移动画播放结束时的回调
    /// </summary>
    private void _BackTweenFinish()
    {
        if (!_isBack)
        {
            if(SceneViewModel.Instance != null && SceneViewModel.Instance._HotSpotImageObject != null)
            {
                _MainTexObj.SetActive(false);
                _Waiting.SetActive(false);
                Debug.LogError("_Waiting " + _Waiting.activeSelf);
                SceneViewModel.Instance._HotSpotImageObject.SetActive(true);
                // No switch is left pending once the image is already shown.
                SwitchHotSpotImageAction = null;
            }
            else
            {
                // The hot spot object is not there yet, so the switch stays pending in
                // SwitchHotSpotImageAction.
                SwitchHotSpotImageAction = _SwitchHotSpotImage;
            }
        }
        else
        {
            if (_mainTexture.mainTexture != null)
            {
                _mainTexture.mainTexture = Manager.DefaultImage;
            }
            ViewManager.HideView(ViewName.SceneHotSpotView);
        }
    }

    private void _SwitchHotSpotImage()
    {
        SceneViewModel.Instance._HotSpotImageObject.SetActive(true);
        _MainTexObj.SetActive(false);
        _Waiting.SetActive(false);

        // _OnBack reactivates _MainTexObj before reversing the tweens, so copying this texture
        // makes the shrink show the hot spot image.
        _mainTexture.mainTexture = SceneViewModel.Instance._HotSpotImageObject.GetComponent<UITexture>().mainTexture;
    }
}
