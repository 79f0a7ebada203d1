/*
 * One tab in the paving category list: it shows a category name, fits its click box to the label,
 * and on selection highlights itself, resets the tab held in the shared static _last and passes
 * its category to _selectDel.
 */
using UnityEngine;
using com.sytelor;

public class PaveCategory : MonoBehaviour {
	[SerializeField] UILabel _name;
	[SerializeField] UISprite _arrow;

	int _group;//所属产品铺贴样式分组id

	BoxCollider _mBox;
	BoxCollider _box{
		get{ 
			if(_mBox == null){
				_mBox = transform.GetComponent<BoxCollider>();
			}
			return _mBox;
		}
		set{ _mBox = value;}
	}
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

	void OnClick(){
		Select();
	}
	static PaveCategory _last;
	public void Select(){
		if(_last != null){_last.Rest();}
		if(_selectDel != null){
			_selectDel(_categoryModel);
		}
		_name.color = Manager.SelectColor;
		_arrow.color = Manager.SelectColor;
		_arrow.transform.rotation = Quaternion.Euler(180, 0, 0);
		_last = this;
	}
	public void Rest(){
		_name.color = Manager.Color102;
		_arrow.color = Manager.Color102;
		_arrow.transform.rotation = Quaternion.identity;
		_last = null;
	}
	/// <summary>
	/// The highlighted tab is reset only when it belongs to another group.
	/// </summary>
	public void Rest(int group){
		if((_last != null) && (_last._group != group)){
			_last.Rest();
		}
	}

	PavingTypeItemModel _paveModel;
	public System.Action<PavingCategoryItemModel> _selectDel;
	PavingCategoryItemModel _categoryModel;
	public void InfoSet(PavingCategoryItemModel model, int group){
		_categoryModel = model;
		_name.text = model.name;
		_group = group;
		// For a 100-wide label, len is 140, the box is 188 wide and centered at x 70.
		int len = _name.width+40;
		_box.size = new Vector3(len+48, 78, 1);
		_box.center = new Vector3(len*0.5f, 7, 0);
	}

	public void ShowVsHeid(bool isShow){
		if(_obj.activeSelf == isShow) return;
		_obj.SetActive(isShow);
	}
}
