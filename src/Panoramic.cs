/*
 * Represents one item in the panorama list. SetPanoramicVideoInfo loads its image, name and list
 * index, ClickItem marks it selected and opens its URL, and RollingItem recolors a recycled item
 * as it scrolls into view. The selection lives in two statics, the last clicked instance and its
 * index, so the highlight follows the data index rather than the reused object.
 */
using UnityEngine;
using com.sytelor;

//全景视频
public class Panoramic : MonoBehaviour
{
    //全景视频制作图片
    [SerializeField]
    private UITexture _panoramicImage;
    //全景视频制作名字
    [SerializeField]
    private UILabel _panoramicName;
    //全景视频制作边框
    [SerializeField]
    private UISprite _panoramicBorder;

    //全景视频信息
    private CompanyPanoramaItemModel _panoramicVideo;
    private int _index = 0;
    //最后点击全景视频
    private static Panoramic lastPanoramicVideo = null;
    //最后点击的全景视频序号
    private static int lastPanoramicVideoID = -1;

    void OnDestroy()
    {
        // Destroying any item clears the shared selection, not only destroying the selected one.
        lastPanoramicVideo = null;
        lastPanoramicVideoID = -1;
    }
    
    //全景视频基本信息
    public void SetPanoramicVideoInfo(CompanyPanoramaItemModel panoramicVideo, int index)
    {
        panoramicVideo.GetImage((image) =>
        {
            if (image == null)
            {
                Debug.LogError("智能家居视频图片没有！");
                return;
            }

            int width = _panoramicImage.width;
            int height = _panoramicImage.height;
            _panoramicImage.mainTexture = image;
            _panoramicImage.MakePixelPerfect();
            // Shrinks the pixel-perfect image back into the original widget box while keeping its
            // aspect ratio: width first, then height if it is still too tall. For example, a
            // 400x200 box and an 800x600 image become 400x300, then 267x200.
            if (_panoramicImage.width > width)
            {
                _panoramicImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                _panoramicImage.width = width;
            }
            if (_panoramicImage.height > height)
            {
                _panoramicImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _panoramicImage.height = height;
            }
        });
        _panoramicName.text = panoramicVideo.name;
        _panoramicVideo = panoramicVideo;
        this._index = index;
    }

    //点击项目
    public void ClickItem()
    {
        if (this == lastPanoramicVideo)
            return;
        if (lastPanoramicVideo != null)
        {
            _RestSelect(lastPanoramicVideo);
        }

        _Select();

        lastPanoramicVideo = this;
        lastPanoramicVideoID = this._index;
        _panoramicVideo.OpenURL();
    }

    //滚动项目
    public void RollingItem()
    {
        if (lastPanoramicVideo != null)
        {
            // Indices are compared instead of instances because the list reuses item objects for
            // different rows.
            if (_index == lastPanoramicVideoID)
            {
                _Select();
            }
            else
            {
                _RestSelect(this);
            }
        }
    }

    //选中和恢复项目
    private void _Select()
    {
        _ShowEffect(this, Manager.BlueText,  Manager.BlueText);
    }
    private void _RestSelect(Panoramic video)
    {
        _ShowEffect(video, Manager.YellowText, Manager.YellowText);
    }

    //显示效果
    private void _ShowEffect(Panoramic video, Color32 textColor, Color32 borderColor)
    {
        if (video == null)
            return;
        video._panoramicName.color = textColor;
        video._panoramicBorder.color = borderColor;
    }
}
