using UnityEngine;
using com.sytelor;

public class Paving : MonoBehaviour {
	[SerializeField] UITexture _image;
	[SerializeField] UILabel _name;
	[SerializeField] GameObject _selectTag;

	static Paving _last;

	PavingTypeItemModel _pavingModel;
	public PavingTypeItemModel _model{
		get{return _pavingModel;}
		set{ _pavingModel = value;}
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

	public System.Action<PavingTypeItemModel> _selectDel;
	void OnClick(){
		_Select();
	}

	/// <summary>
	/// Only one pattern is highlighted at a time through the static _last; the callback is invoked
	/// whenever a model is present.
	/// </summary>
	void _Select(){
		if(_last != null){_last._Rest();}
		_name.color = Manager.SelectColor;
		_selectTag.gameObject.SetActive(true);
		_last = this;
		if(_pavingModel != null)
			_selectDel(_pavingModel);
	}
	void _Rest(){
		_name.color = Manager.Color102;
		_selectTag.gameObject.SetActive(false);
		_last = null;
	}

	public void InfoSet(PavingTypeItemModel model){
		// Refilling clears any pattern highlight, because the reused items now show different
		// patterns.
		if(_last != null){_last._Rest();}
		_pavingModel = model;
		_name.text = model.name;
		// The default image shows until the thumbnail arrives; a null thumbnail keeps the default,
		// and one that arrives after the item was refilled with another model is dropped.
		_image.mainTexture = Manager.DefaultImage;
		model.GetThumbnail((tex)=>{
			if(tex != null && _pavingModel == model){
				_image.mainTexture = tex;
			}
		});
	}

	public void ShowVsHeid(bool isShow){
		if(_obj.activeSelf == isShow) return;
		_obj.SetActive(isShow);
	}
}
