/*
 * Runs the more menu. Start wires its buttons, shows the stored account and lays out the screen by
 * platform and screen width, and each handler opens, hides or deletes sibling views through
 * ViewManager. On narrow screens the calculator and about views sit beside this menu, so opening
 * one deletes the other and leaving deletes both. On wide screens they replace the menu by hiding
 * it. The sync button starts ModelManager.OnSync while Update spins the icon, and the callback
 * stops the spin and deletes the scene views.
 */
using UnityEngine;
using com.sytelor;

//更多界面
public class MoreViewModel : MonoBehaviour
{
    //返回
    [SerializeField]
    GameObject _Back;
    //账户
    [SerializeField]
    UILabel _account;
    //计算器
    [SerializeField]
    GameObject _calculator;
    //同步
    [SerializeField]
    GameObject _Sync;
    //同步中
    [SerializeField]
    Transform _syncIcon;
    //全屏
    [SerializeField]
    SwitchButton _FullScreen;
    //关于
    [SerializeField]
    GameObject _About;
    //退出
    [SerializeField]
    GameObject _Quit;

    /// <summary>
    /// _startSync is true only while a sync runs; it drives the icon spin and blocks a second sync.
    /// _isSynced records that a sync was started, so leaving also removes the hot-spot view.
    /// </summary>
    private bool _startSync = false;
    private bool _isSynced = false;

	// Use this for initialization
	void Start ()
    {
        UIEventListener.Get(_Back).onClick += OnBack;
        UIEventListener.Get(_calculator).onClick += _OnCalculator;
        UIEventListener.Get(_Sync).onClick += OnSync;
        UIEventListener.Get(_About).onClick += OnAbout;
        UIEventListener.Get(_Quit).onClick += OnQuit;
        _account.text = LoginInfo.Read().Account;

        // The full-screen switch applies only to the Windows player and editor. On other platforms
        // its parent row is hidden and the about button moves to a position that depends on screen
        // width.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            _FullScreen.Value = Screen.fullScreen;
            UIEventListener.Get(_FullScreen.gameObject).onClick += OnFullScreen;
        }
        else
        {
            _FullScreen.transform.parent.gameObject.SetActive(false);

            if(ResolutionUtility.IsWideScreen)
            {
                _About.transform.localPosition = new Vector3(0, 228f, 0);
            }
            else
            {
                _About.transform.localPosition = new Vector3(-704f, 389f, 0);
            }
        }

        // On narrow screens the about view opens at once beside the menu.
        if (ResolutionUtility.IsWideScreen) return;
        ViewManager.ShowView(ViewName.AboutView);
    }
	
	void Update ()
    {
		if(_startSync)
        {
            // Turns at 660 degrees per second, scaled by frame time so the speed does not depend
            // on frame rate; at 60 fps each frame turns about 11 degrees.
            _syncIcon.Rotate(0, 0, -660f * Time.deltaTime);
        }
	}

    //返回
    private void OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.HomeView);
        ViewManager.DeleView(ViewName.MoreView);

        if (!ResolutionUtility.IsWideScreen)
        {
            ViewManager.DeleView(ViewName.CalculatorView);
            ViewManager.DeleView(ViewName.AboutView);
        }

        if(_isSynced)
        {
            ViewManager.DeleView(ViewName.SceneHotSpotView);
            _isSynced = false;
        }
    }

    //打开计算器
    private void _OnCalculator(GameObject g)
    {
        ViewManager.ShowView(ViewName.CalculatorView);

        if(ResolutionUtility.IsWideScreen)
        {
            ViewManager.HideView(ViewName.MoreView);
        }
        else
        {
            ViewManager.DeleView(ViewName.AboutView);
        }
    }

    //打开关于
    private void OnAbout(GameObject g)
    {
        ViewManager.ShowView(ViewName.AboutView);
        if (ResolutionUtility.IsWideScreen)
        {
            ViewManager.HideView(ViewName.MoreView);
        }
        else
        {
            ViewManager.DeleView(ViewName.CalculatorView);
        }
    }

    //同步
    private void OnSync(GameObject g)
    {
        if (_startSync)
            return;

        _isSynced = true;

        _startSync = true;
        ModelManager.OnSync(() =>
        {
            _startSync = false;
            // The icon is gone when the view was left during the sync.
            if (_syncIcon != null)
                _syncIcon.rotation = Quaternion.identity;
            ViewManager.DeleView(ViewName.PaveView);
            ViewManager.DeleView(ViewName.SceneView);
            ViewManager.DeleView(ViewName.SceneHotSpotView);
        });
    }

    //全屏
    private void OnFullScreen(GameObject g)
    {
        ResolutionUtility.SetResolution(_FullScreen.Value);
    }

    //退出程序
    private void OnQuit(GameObject g)
    {
        ModelManager.OnLogout(false);
    }
}
