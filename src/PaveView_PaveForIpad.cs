/*
 * Tablet variant of PaveView_Pave: full-screen open and close drive one tween in reverse and
 * forward, and closing the pave group delegates to the shared PaveViewModel_PaveInOut and
 * PaveView_PaveAll singletons, so both must exist first.
 */
using UnityEngine;
using com.sytelor;

public class PaveView_PaveForIpad : PaveView_Pave
{
	[SerializeField]
	private TweenPosition _paveFullTween;

	public override void SelectQDPave()
	{
	}

	public override void Select_HPPave()
	{}
	
    public override void OpenFullScreen()
    {
        _paveFullTween.Play(false);
    }

    public override void CloseFullScreen()
    {
        _paveFullTween.Play(true);
    }

	/// <summary>
	/// 关闭铺贴样式按钮组
	/// </summary>
	public override void ClosePaveGroup()
	{
            Debug.LogError("这里若来就是Bug");
            PaveViewModel_PaveInOut._Instance.ClosePaveSeries();
            PaveView_PaveAll._Instance.ClosePaveGroup();
	}
}
