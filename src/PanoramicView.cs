/*
 * Handles the panorama player controls. The back, previous and next buttons only log; the list
 * button toggles the list panel, and the arrow button flips an up or down state. Both toggles play
 * tweens forward or in reverse from a boolean. The list toggle also sets the start points that the
 * arrow toggle uses later.
 */
using UnityEngine;
using com.sytelor;

//全景视频
public class PanoramicView : MonoBehaviour
{
    //返回
    [SerializeField]
    private GameObject _Back;
    //全景视频名称
    [SerializeField]
    private UILabel _PanoramicName;
    //上一个全景视频
    [SerializeField]
    private GameObject _LastScene;
    //下一个全景视频
    [SerializeField]
    private GameObject _NextScene;
    //显示全景视频列表
    [SerializeField]
	private UISprite _ShowList;
    //上下旋转动画
    [SerializeField]
    private TweenRotation _UpDown;
    //底部背景图片
    [SerializeField]
    private TweenPosition _BottomBg;
    //上下箭头动画
    [SerializeField]
    private TweenPosition _UpDownGroup;
    //全景视频列表动画
    [SerializeField]
    private TweenPosition _PictureGroup;

    //是否显示全景视频列表
	private bool _IsShowList = false;
    //是否是向上箭头
    private bool _IsUp = false;
    //上下箭头动画起始位置
    private Vector3 _UpDownTweenStart = Vector3.zero;

	// Use this for initialization
	void Start ()
    {
        UIEventListener.Get(_Back).onClick += OnBack;
        UIEventListener.Get(_LastScene.gameObject).onClick += OnLast;
        UIEventListener.Get(_NextScene.gameObject).onClick += OnNext;
        UIEventListener.Get(_ShowList.gameObject).onClick += OnShowList;
        UIEventListener.Get(_UpDown.gameObject).onClick += OnUpDown;
    }

    //返回
    private void OnBack(GameObject g)
    {
        Debug.Log("Back");
    }

    //上一个全景视频
    private void OnLast(GameObject g)
    {
        Debug.Log("Last");
    }

    //下一个全景视频
    private void OnNext(GameObject g)
    {
        Debug.Log("Next");
    }

    //显示或隐藏全景视频列表
    private void OnShowList(GameObject g)
    {
        this._IsShowList = !this._IsShowList;
        Debug.Log("显示列表 " + _IsShowList);
        if(_IsShowList)
        {
            _ShowList.spriteName = "Icon_ShowList01";
			// These values are only stored here. On the next arrow click the arrow group takes
			// _UpDownTweenStart as its target, and the picture group's next tween starts from the
			// new from position.
			_UpDownTweenStart = new Vector3 (0, -288, 0);
			_PictureGroup.from = new Vector3 (-815f, -288f, 0);
        }
        else
        {
            _ShowList.spriteName = "Icon_ShowList";
			_UpDownTweenStart = new Vector3 (0, -103, 0);
			_PictureGroup.from = new Vector3 (-815f, -175f, 0);
		}
		_ShowList.MakePixelPerfect();
		
		_BottomBg.Play(_IsShowList);
        _PictureGroup.Play(_IsShowList);
    }

    //上下箭头旋转
    private void OnUpDown(GameObject g)
    {
        Debug.Log("_IsUp " + _IsUp + "  --  " + _IsShowList);

        // The picture group plays with _IsUp before it is flipped below, while the arrow tweens
        // use the flipped value.
        if(_IsShowList)
        {
            _PictureGroup.Play(_IsUp);
        }

        this._IsUp = !this._IsUp;
        _UpDown.Play(_IsUp);

        _UpDownGroup.to = _UpDownTweenStart;
		_UpDownGroup.Play(_IsUp);
    }
}
