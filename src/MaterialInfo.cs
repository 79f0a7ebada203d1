/*
 * Fills a detail panel for one seam item and up to four related products. Text is set at once,
 * while every image first shows Manager.DefaultImage and is replaced when its asynchronous load
 * returns a texture. A null texture leaves the placeholder in place.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class MaterialInfo : MonoBehaviour
{
	[Header ("砖缝")]
	[SerializeField]
	private UITexture _seamBucket;
	[SerializeField]
	private UITexture _seam;
	[SerializeField]
	private UILabel _seamName;
	[SerializeField]
	private UILabel _seamCategory;

	/// <summary>
	/// _products and _productNames are indexed in parallel, and _SetProductInfo always walks slots
	/// 0 to 3, so each array needs at least four entries.
	/// </summary>
	[SerializeField]
	private UITexture[] _products;
	[SerializeField]
	private UILabel[] _productNames;

	//---------------------- 砖缝 + 产品 --图片拉取-------------------------

	public void InfoSet (SeamItemModel seam, List<GoodsCommonItemModel> products)
	{
		_SetSeamInfo (seam);
		_SetProductInfo (products);
	}

	private void _SetSeamInfo (SeamItemModel seam)
	{

		_seamName.text = seam.name;

		seam.GetCategoryName ((category) => {
			_seamCategory.text = category;
		});

		// The placeholder goes in before the request, so a slow or failed load never leaves the
		// previous seam's picture on screen.
		_seamBucket.mainTexture = Manager.DefaultImage;

		seam.GetProductThumbnail ((tex) => {
			
			if (tex == null) {
				Debug.Log ("没有加载到桶");
				return;
			}
			_seamBucket.mainTexture = tex;
		});

		_seam.mainTexture = Manager.DefaultImage;

		seam.GetSeamImage ((tex) => {
			if (tex == null) {
				Debug.Log ("没有加载到砖缝颜色图");
				return;
			}
			_seam.mainTexture = tex;
		});
	}

	private void _SetProductInfo (List<GoodsCommonItemModel> products)
	{
		// A null list counts as zero products, so all four slots are hidden.
		int _count = products == null ? 0 : products.Count;
		for (int i = 0; i < 4; i++) {

			if (i < _count) {
				_products [i].gameObject.SetActive (true);

				_productNames [i].text = products [i].goods_name;

				_products [i].mainTexture = Manager.DefaultImage;

				// The callback captures its own copy of the index. If it captured the loop
				// variable itself, every callback would see its final value, 4, and write to the
				// wrong slot.
				int _index = i;
				products [i].GetThumbnail ((tex) => {
					if (tex != null) _products [_index].mainTexture = tex;
				});
			} else {
				_products [i].gameObject.SetActive (false);
			}
		}
	}


}
