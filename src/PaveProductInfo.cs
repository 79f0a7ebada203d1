/*
 * Fills one product row of a paving list with its sort label, thumbnail, name, category, size and
 * price, and can show the row's divider line.
 */
using UnityEngine;
using com.sytelor;

//铺装列表
public class PaveProductInfo : MonoBehaviour
{
    //编号
    [SerializeField]
    private UILabel _num;
    //图片
    [SerializeField]
    private UITexture _productImage;
    //编号
    [SerializeField]
    private UILabel _productNum;
    //系列
    [SerializeField]
    private UILabel _series;
    //尺寸
    [SerializeField]
    private UILabel _size;
    //价格
    [SerializeField]
    private UILabel _price;
    //分割线
    [SerializeField]
    private GameObject _cutLine;

    //设置基本信息
    public void SetDetaildInfo(string sort, GoodsCommonItemModel productInfo)
    {
        _num.text = sort;
        productInfo.GetThumbnail((tex2D) =>
        {
            // Fits the image to the widget's original box: width is forced back to the old width
            // with the aspect ratio kept, so smaller images are enlarged, and then height is
            // capped. For example, a 200x100 box and a 300x300 image give 200x200, then 100x100.
            int width = _productImage.width;
            int height = _productImage.height;

            _productImage.mainTexture = tex2D;
            _productImage.MakePixelPerfect();
            _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _productImage.width = width;
            if (_productImage.height > height)
            {
                _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _productImage.height = height;
            }
        });
        _productNum.text = productInfo.goods_name;
        _series.text = productInfo.GetCategoryName();
        _size.text = productInfo.goods_size;
        _price.text = productInfo.goods_price;
    }

    //打开分割线
    public void OpenCutLine()
    {
        _cutLine.SetActive(true);
    }
}
