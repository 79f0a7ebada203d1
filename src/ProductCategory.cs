/*
 * A product series entry that shows its name, shows an arrow only when the series has children,
 * and highlights its border when selected. The static _lasts list keeps the selected entry of each
 * group, so a selection resets the earlier entry of the same group and leaves other groups alone.
 * Callbacks come from SetSelectEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

/// <summary>
/// 产品系列
/// </summary>
public class ProductCategory : MonoBehaviour {

	[SerializeField] UILabel _name;
	[SerializeField] UISprite _border;
	[SerializeField] UISprite _arrow;
	[SerializeField] int _group;

	GameObject _mObj;
	public GameObject _object{
		get{ 
			if(_mObj == null){
				_mObj = gameObject;
			}
			return _mObj;
		}
		set{ _mObj = value;}
	}

	GoodsClassItemModel _mProductSeries;
	public GoodsClassItemModel _productSeries{
		get{return _mProductSeries;}
	}

	bool _isStart = true;

	System.Action _mSelectDel;
	public System.Action _selectDel{
		get{ 
			return _mSelectDel;
		}
		set{ _mSelectDel = value;}
	}
	System.Action _mRestDel;
	public System.Action _restDel{
		get{ 
			return _mRestDel;
		}
		set{ _mRestDel = value;}
	}
	static List<ProductCategory> _lasts = new List<ProductCategory>();

	void OnDestroy(){
		if(_lasts != null){
			_lasts.Clear();
		}
	}

	void OnClick(){
		Select();
	}

	public void InfoSet(GoodsClassItemModel model, int group){
		_mProductSeries = model;
		_group = group;
		_name.text = model.stc_name;
		// With no children the arrow is hidden and the name centered; with children the name moves
		// 6 to the left.
		if (model.stc_children == null || model.stc_children.Count < 1) {
			_arrow.alpha = 0;
			_name.transform.localPosition = Vector3.zero;
			return;
		}
		_arrow.alpha = 1;
		_name.transform.localPosition = new Vector3 (-6, 0, 0);
	}

	/// <summary>
	/// 当选择了该系列 把该系列加入到上一个被选择的系列里面
	/// 最后把自己加入到上一个被选择的系列里面
	/// 并且 让当前被选择的是自己
	/// </summary>
	public GoodsClassItemModel Select(bool isSelect = true){
		_Rest();
		if(isSelect){
			_border.color = Manager.SelectColor;
		}
		// The callback runs and the entry joins _lasts even when isSelect is false, which leaves
		// only the border unhighlighted.
		_mSelectDel();
		_lasts.Add(this);
		return _mProductSeries;
	}
	public void Select1(){
		_Rest();
		_border.color = Manager.SelectColor;
		_lasts.Add(this);
	}

	public void RestSelf(){
		_border.color = Manager.Color178;
		_lasts.Remove(this);
	}
	/// <summary>
	/// 首先把上一个被选择的显示为未选择状态
	/// 再把当前的显示为未被选择
	/// </summary>
	void _Rest(){
		// Only the first match is reset, since every add to _lasts removes the one before it in
		// the same group.
		if(_lasts != null && _lasts.Count > 0){
			for(int i=0; i<_lasts.Count;i++){
				if(_lasts[i]._group == _group){
					_lasts[i]._border.color = Manager.Color178;
					_lasts.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void ShowVsHeid(bool isShow){
		if(_object.activeSelf == isShow) return;
		_object.SetActive(isShow);
	}

	public void SetSelectEvent(System.Action select, System.Action rest){
		// Only the first call sets the callbacks; later calls are ignored.
		if(_isStart){
			_mSelectDel = select;
			_mRestDel = rest;
			_isStart = false;
		}
	}
}
