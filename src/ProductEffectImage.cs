/*
 * Shows one case thumbnail. InitEffectImage stores the model and index, loads that case's
 * thumbnail and fits it into a _width×_height box. Select colors its border blue and turns the
 * previous selection back to yellow through a static shared by all instances.
 */
using UnityEngine;
using com.sytelor;

public class ProductEffectImage : MonoBehaviour
{
    [SerializeField]
    private UITexture _effectImage;
    [SerializeField]
    private UISprite _border;

    [SerializeField]
    private int _width = 216;
    [SerializeField]
    private int _height = 164;

    private GoodsCommonItemModel _productModel;
    private int _index;
    /// <summary>
    /// Shared by all thumbnails; destroying any of them clears it.
    /// </summary>
    private static ProductEffectImage _lastSelect;

    public GoodsCommonItemModel _ProductModel { get { return _productModel; } }
    public int _Index { get { return _index; } set { _index = value; } }

    private void OnDestroy()
    {
        _lastSelect = null;
    }

    public void InitEffectImage(GoodsCommonItemModel productModel, int index)
    {
        _productModel = productModel;
        _index = index;

        // case_list must have an entry at index.
        productModel.GetCaseThumbnail(productModel.case_list[index], image =>
        {
            _effectImage.mainTexture = image;
            _effectImage.MakePixelPerfect();
            // The box ratio for 216×164 is about 1.32. A 400×200 image (ratio 2) is set to width
            // 216, height 108; a 300×300 image is set to height 164, width 164.
            if (_effectImage.aspectRatio > (float)_width / (float)_height)
            {
                _effectImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                _effectImage.width = _width;
            }
            else
            {
                _effectImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _effectImage.height = _height;
            }
        });
    }

    public void Select()
    {
        if (_lastSelect != null)
        {
            _lastSelect._border.color = Manager.YellowBorder;
        }
        _border.color = Manager.BlueText;
        _lastSelect = this;
    }
}
