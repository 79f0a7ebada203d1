/*
 * Drives one of up to four channel slots: it holds a product, writes it to the PavingManager field
 * picked by its channel type, and shows the product's picture. All slots share the static _current
 * and _currtntIndex, so selecting one resets the one selected before and records a position from 0
 * to 3. PavePassPanel opens, fills and selects the slots.
 */
using UnityEngine;
using com.sytelor;

public class PassProduct : MonoBehaviour {
	[SerializeField] UITexture _image;
	[SerializeField] GameObject _selectTag;
	/// <summary>
	/// Picks which PavingManager product field this slot writes and which index, 0 for first up to
	/// 3 for fourth, it reports when selected.
	/// </summary>
	[SerializeField] PassType _passType;//最后那个背景的通道

	GoodsCommonItemModel _productModel;
	public GoodsCommonItemModel _passProduct{
		get{return _productModel;}
	}
	enum PassType{
		first,
		second,
		third,
		fourth
	}
	/// <summary>
	/// 当前的通道列表索引
	/// </summary>
	public static int _currtntIndex{
		get;
		set;
	}
	public static PassProduct _current;

	GameObject _mObj;
	GameObject _obj{
		get{ 
			if(_mObj == null){
				_mObj = gameObject;
			}
			return _mObj;
		}
		set{ _mObj = value;}
	}
	/// <summary>
	/// Lets OpenObj and CloseObj act only on a real change, and lets InfoInit tell a first fill
	/// from a refill.
	/// </summary>
	bool _isOpen = false;

	void OnClick(){
		if(PassProduct._current == this) return;
		if(PassProduct._current != null) PassProduct._current.Rest();
		Select();
	}
	
	public void InfoInit(GoodsCommonItemModel model){
		// An open slot keeps its product when the incoming one has the same goods_common_use, so
		// reopening with a same-use product does not overwrite a channel the user changed; an open
		// slot left empty takes the product.
		if(_isOpen){
			if(_productModel != null && _productModel.goods_common_use == model.goods_common_use) return;
		}else{
			_obj.SetActive(true);
			_isOpen = true;
		}
		_productModel = model;
		_SetPassModel();
		_SetImage(model);
	}
	/// <summary>
	/// Unlike InfoInit, this always replaces the product, even with null, which clears the
	/// PavingManager field and leaves the default picture.
	/// </summary>
	public void InfoSet(GoodsCommonItemModel model){
		_productModel = model;
		_SetPassModel();
		_SetImage(model);
	}
	void _SetImage(GoodsCommonItemModel model){
		_image.mainTexture = Manager.DefaultImage;
		if(model == null) return;
		model.GetThumbnail_256 ((tex)=>{
			// A picture that arrives after the slot took another product is dropped.
			if(_productModel != model) return;
			if(tex == null){
				Debug.Log ("没有产品图");
				model.GetImage_512((image)=>{
					if(image == null){Debug.Log("大图也没有");return;}
					if(_productModel != model) return;
					_image.mainTexture = image;
				});
				return;
			}
			// Free aspect lets MakePixelPerfect size the widget to the texture's pixels; the
			// longer side is then set to 102 and the other side follows the ratio. For example, a
			// 256 by 128 thumbnail becomes 102 by 51.
			_image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_image.mainTexture = tex;
			_image.MakePixelPerfect ();
			int width = _image.width;
			int height = _image.height;
			if(width >= height){
				_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
				_image.width = 102;
			}else{
				_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				_image.height = 102;
			}
		});
	}

	public void Select(){
		if(PassProduct._current != null){PassProduct._current.Rest();}
		_selectTag.SetActive(true);
		PassProduct._current = this;
		_SetIndex();
	}
	/// <summary>
	/// Only the tag and _current are cleared; _currtntIndex keeps its value, and PavePassPanel
	/// reads it to pick the next slot.
	/// </summary>
	void Rest(){
		_selectTag.SetActive(false);
		PassProduct._current = null;
	}
	public void OpenObj(){
		if(name == "FourthPass") Debug.Log("open: "+ _isOpen);
		if(_isOpen) return;
		_isOpen = true;
		_obj.SetActive(true);
	}
	public void CloseObj(){
		if(!_isOpen) return;
		_isOpen = false;
		if(_selectTag.activeSelf){_selectTag.SetActive(false);}
		_obj.SetActive(false);
		// With the product dropped, the next InfoInit fills the slot even with a same-use product;
		// the PavingManager field keeps its old value.
		_productModel = null;
	}

	void _SetPassModel(){
		switch(_passType){
		case PassType.first:		
			_FirstPassSet();
			break;
		case PassType.second:
			_SecondPassSet();
			break;
		case PassType.third:
			_ThirdPassSet();
			break;
		case PassType.fourth:			
			_FourthPassSet();
			break;
		}
	}
	void _FirstPassSet(){
		PavingManager.ProductItem_Main = _productModel;
	}
	void _SecondPassSet(){
		PavingManager.ProductItem_Red = _productModel;
	}
	void _ThirdPassSet(){
		PavingManager.ProductItem_Green = _productModel;
	}
	void _FourthPassSet(){
		PavingManager.ProductItem_Blue = _productModel;
	}

	void _SetIndex(){
		switch(_passType){
		case PassType.first:		
			_currtntIndex = 0;
			break;
		case PassType.second:
			_currtntIndex = 1;
			break;
		case PassType.third:
			_currtntIndex = 2;
			break;
		case PassType.fourth:			
			_currtntIndex = 3;
			break;
		}
	}
}
