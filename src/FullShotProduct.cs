/*
 * Fills one material row with a product's name, category, size and price, shows
 * Manager.DefaultImage until GetThumbnail calls back, then sizes the image.
 */
using UnityEngine;
using com.sytelor;

//该类为panoView-材料列表（显示详情）实例UI展示用
public class FullShotProduct : MonoBehaviour {
	[SerializeField]
	private UITexture _image;
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UILabel _type;
	[SerializeField]
	private UILabel _size;
	[SerializeField]
	private UILabel _price;
	[SerializeField]
	private int _maxSize = 192;

	//信息初始化
	public void InfoSet(GoodsCommonItemModel product){
		_name.text = product.goods_name;
		_type.text = product.GetCategoryName();
		_size.text = product.goods_size;
		_price.text = product.goods_price;
		_image.mainTexture = Manager.DefaultImage;
		product.GetThumbnail (tex => {
			_image.mainTexture = tex;
			_image.MakePixelPerfect ();
			// Width is fixed at _maxSize and height follows the aspect ratio; if that makes the
			// image taller than _maxSize, height is capped instead, so both sides stay within
			// _maxSize.
			_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			_image.width = _maxSize;
			if(_image.height>_maxSize){
				_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				_image.height = _maxSize;
			}
		});
	}
}
