/*
 * Full-screen viewer shell around FullScreenBigImageZoom. SetMainTexture gives the zoom the
 * thumbnail, the loader and the callbacks for the background fade and the loading hint, then fades
 * the background in. The hint appears when a load starts. Its text changes on success or failure,
 * and it hides 0.6 s later. The give-up button hides it at once. Clicking the background starts
 * closing the image.
 */
using UnityEngine;
using com.sytelor;
using System;

public class FullScreenBigImageView : MonoBehaviour
{
    [SerializeField]
    UITexture _mainTexture;
    [SerializeField]
    GameObject _backGroup;

    [SerializeField]
    FullScreenBigImageZoom _bigImageZoom;

    [SerializeField]
    Vector2 _PanelRegion;
    public FullScreenBigImageZoom bigImageZoom { get { return _bigImageZoom; } }
    TweenAlpha _backgroupAlphaTween;

    UISprite _bg;
    public UISprite backgroud
    {
        get
        {
            // The sprite is fetched lazily, since the property can be read before any other setup.
            if (_bg == null)
            {
                _bg = _backGroup.GetComponent<UISprite>();
            }
            return _bg;
        }
        set {
            _bg = value;
        }
    }

    // 提示
    [SerializeField]
    GameObject _loading;

    [SerializeField]
    UILabel _prompt;

    [SerializeField]
    GameObject _giveUpLoad;

    void Start()
    {
        _backgroupAlphaTween = _backGroup.GetComponent<TweenAlpha>();

        UIEventListener.Get(_giveUpLoad).onClick += _GiveUp;

        UIEventListener.Get(_backGroup).onClick += (g) =>
        {
            _bigImageZoom.StartCloseImage();
        };
    }

    void OnDisable()
    {
        // Puts the aspect mode back to Free, so the next image does not inherit a locked ratio.
        _mainTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
    }    

    public void SetMainTexture(UITexture minTex, Action<Action<Texture2D>> loadImage)
    {
        _bigImageZoom.InitBigImage(minTex, _BackgroupTween, loadImage, _StartLoadBigImage, _LoadSuccess, _LoadFail);
        _BackgroupTween(true);
    }

    void _StartLoadBigImage()
    {
        // A close still pending from the previous load would hide this one's indicator.
        CancelInvoke();
        _loading.SetActive(true);
        _prompt.text = "正在加载大图，请稍后……";
    }

    void _LoadSuccess(string loadSuccess)
    {
        _prompt.text = loadSuccess;
        _CloseLoading();
    }

    void _LoadFail()
    {
        _prompt.text = "已经是最高清的图了！";
        _CloseLoading();
    }

    void _CloseLoading()
    {
        // The result text stays readable for 0.6 s before the hint hides.
        Invoke("_InvokeClose", 0.6f);
    }

    void _InvokeClose()
    {
        _loading.SetActive(false);
    }

    void _GiveUp(GameObject g)
    {
        _loading.SetActive(false);
    }

    void _BackgroupTween(bool play)
    {
        // Fetched here as well as in Start, because SetMainTexture can run before Start has cached
        // the tween.
        if(_backgroupAlphaTween == null)
        {
            _backgroupAlphaTween = _backGroup.GetComponent<TweenAlpha>();
        }
        _backgroupAlphaTween.Play(play);
    }

}
