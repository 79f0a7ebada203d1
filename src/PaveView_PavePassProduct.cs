/*
 * Shows one product thumbnail slot with a selection marker; the static _lastSelected holds the one
 * selected slot across all instances. SelectPavePass moves the marker, and SetPavePassInfo loads a
 * thumbnail and scales it to fit _maxSize on its longer side.
 */
using UnityEngine;
using com.sytelor;

public class PaveView_PavePassProduct : MonoBehaviour
{
	[SerializeField]
	private UITexture _productImage;
	[SerializeField]
	private GameObject _pavePassSelect;

	private GoodsCommonItemModel _productModel;
	public GoodsCommonItemModel _ProductModel
	{
		get { return _productModel; }
		set { _productModel = value; }
	}

	/// <summary>
	/// Shared by every instance, so LastSelectPass on any slot reads and writes the same selection.
	/// </summary>
	private static PaveView_PavePassProduct _lastSelected;
    public PaveView_PavePassProduct LastSelectPass { get { return _lastSelected; } set { _lastSelected = value; } }
	[SerializeField]
	private int _index;
	public int _Index
	{
		get { return _index; }
		set { _index = value; }
	}

    [SerializeField]
    private int _maxSize = 93;

	void OnDestroy()
	{
        // Only the selected instance clears the shared selection when it is destroyed.
        if (_lastSelected == this)
            _lastSelected = null;
	}

	public void SelectPavePass()
	{
		if (_lastSelected == this)
		{
			return;
		}

		if (_lastSelected != null)
		{
			_lastSelected._pavePassSelect.SetActive(false);
		}
		_pavePassSelect.SetActive(true);
		_lastSelected = this;
	}

	public void SetPavePassInfo(GoodsCommonItemModel productModel)
	{
		_productModel = productModel;

        // The callback may arrive after the slot has been given another product, hence the
        // identity check below.
        productModel.GetThumbnail(image => {
			// A picture that arrives after the slot took another product is dropped.
			if (_productModel != productModel) return;
			_productImage.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_productImage.mainTexture = image;
			_productImage.MakePixelPerfect();
            // Fits the longer side to _maxSize and lets the other follow the ratio: a 200x100
            // texture has ratio 2, so width becomes 93 and height about 46.
            if (_productImage.aspectRatio > 1)
            {
                _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                _productImage.width = _maxSize;
            }
            else
            {
                _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _productImage.height = _maxSize;
            }
		});
	}

	/// <summary>
	/// Hides the slot and drops its texture and product.
	/// </summary>
	public void ClosePass()
	{
		gameObject.SetActive(false);
		_productImage.mainTexture = null;
		_productModel = null;
	}

    public void OpenPass()
    {
        gameObject.SetActive(true);
    }

	/// <summary>
	/// Leaves the slot visible but shows Manager.DefaultImage in place of the product image.
	/// </summary>
	public void ClearPass()
	{
		_productModel = null;
		_productImage.mainTexture = Manager.DefaultImage;
	}
}
