/*
 * Shows the company introduction text and picture from ModelInfo.GetCompanyInfo. It also fades a
 * "more content" hint in while the scroll view has content below the visible area, and fades it
 * out once the bottom is reached.
 */
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;

//// 企业资料-CompanyProfile（公司简介）
public class CompanyProfileViewModel : MonoBehaviour {

    [SerializeField]
    private UILabel _ProfileContent;// 简介内容

    [SerializeField]
    private UITexture _CompanyPicture;// 公司简介图片

    [SerializeField]
    private UIPanel _Panel;

    [SerializeField]
    private TweenAlpha _MoreContent;
    [SerializeField]
    private UIScrollBar _ScrollBar;


    private void Start()
    {
        _SetContent();

        // A bar size close to 1 means the content fits the panel; below 0.972 the hint is faded
        // in.
        if (_ScrollBar.barSize < 0.972f)
        {
            // Plays only when the alpha sits at the opposite end, so a hint that is already shown
            // or hidden is not replayed.
            if (_MoreContent.value == 0) _MoreContent.Play(true);
        }
        else
        {
            if (_MoreContent.value == 1) _MoreContent.Play(false);
        }
        _Panel.onClipMove = SwitchMore;
    }

    private void SwitchMore(UIPanel panel)
    {
        // At 0.99 or more, the view counts as scrolled to the bottom.
        if (_ScrollBar.value >= 0.99f)
        {
            if (_MoreContent.value == 1) _MoreContent.Play(false);
        }
        else if (_MoreContent.value == 0) _MoreContent.Play(true);
    }

    private void _SetContent()
    {
        ModelInfo.GetCompanyInfo(result => {
            if (!result.Key || result.Value == null) return;
            _ProfileContent.text = result.Value.intro;
            result.Value.GetImage(image => {
                // The widget's original size is saved so the picture can be scaled back into that
                // box after MakePixelPerfect resizes it to the texture.
                int _Width = _CompanyPicture.width;
                int _Height = _CompanyPicture.height;
                _CompanyPicture.mainTexture = image;
                _CompanyPicture.MakePixelPerfect();
                _CompanyPicture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                // With width-based aspect, setting the width recomputes the height from the
                // texture ratio; if that height is too tall, the height is fixed instead. For
                // example, a 600x400 box with a 1000x1000 texture gives 600x600, then 400x400.
                _CompanyPicture.width = _Width;
                if (_CompanyPicture.width > _Width)
                {
                    _CompanyPicture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                    _CompanyPicture.width = _Width;
                }
                if (_CompanyPicture.height > _Height)
                {
                    _CompanyPicture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    _CompanyPicture.height = _Height;
                }
            });
        });
    }

    private void _InvokeRestPanel()
    {
        SpringPanel sp = _Panel.GetComponent<SpringPanel>();
        if (sp == null) sp = _Panel.gameObject.AddComponent<SpringPanel>();
        sp.target = _Panel.transform.localPosition + new Vector3(0, 55, 0);
        sp.enabled = true;
    }

}
