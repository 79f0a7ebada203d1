/*
 * Decides how many channel slots the chosen paving uses and which product goes into each.
 * PassListSet reads the paving's channel count: below 2 it closes every slot and sets only the
 * main product; otherwise it fills that many slots and sizes the background. CurrentPassInfoSet
 * puts a later product into the selected slot and moves on through PassProduct's shared static
 * index.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class PavePassPanel : MonoBehaviour {
	public static PavePassPanel _Instance;

	[SerializeField] UISprite _bgSp;
	[SerializeField] List<PassProduct> _passList = new List<PassProduct>();

	TweenScale _mBgTween;
	TweenScale _bgTween{
		get{ 
			if(_mBgTween == null){
				_mBgTween = _bgSp.transform.GetComponent<TweenScale>();
			}
			return _mBgTween;
		}
		set{ _mBgTween = value;}
	}

	int _currentPassNum = 0;
	bool _isOpenBg = false;

	void Awake(){
		_Instance = this;
	}
	void OnDestroy(){
		_Instance = null;
	}

	public void PassListSet(PavingTypeItemModel pave, GoodsCommonItemModel product, bool isNewUse = false){
		this._currentPassNum = int.Parse(pave.display_channel_number);
		PavingManager.PavingTypeItem = pave;
		string currentUse = product.goods_common_use;
		string combinedUse = String_Expand.Combine(currentUse);
		// These combined uses always open three slots and close the fourth, while the background
		// still follows the paving's channel count.
		if(combinedUse == "9" || combinedUse == "11"){//带拿头的特殊处理
			_OpenBg(int.Parse(pave.display_channel_number));
			_passList[0].OpenObj();
			_passList[1].OpenObj();
			_passList[2].OpenObj();
			_passList[3].CloseObj();
			// Use "10" or "12" goes into the third slot. The second slot is cleared when the first
			// is empty, and both are cleared when the first slot's use differs from
			// String_Expand.ReduceOne of this use.
			if(currentUse == "10" || currentUse == "12"){
				_passList[2].InfoSet(product);
				_passList[2].Select();
				if(_passList[0]._passProduct == null){
					_passList[1].InfoSet(null);
					return;
				}
				if(_passList[0]._passProduct.goods_common_use != String_Expand.ReduceOne(currentUse)){
					_passList[0].InfoSet(null);
					_passList[1].InfoSet(null);
				}
				return;
			}
			_passList[0].InfoSet(product);
			if(_passList[1]._passProduct == null || _passList[1]._passProduct.goods_common_use != currentUse){
				_passList[1].InfoSet(product);
			}
			_passList[1].Select();
			if(_passList[2]._passProduct == null || _passList[2]._passProduct.goods_common_use != String_Expand.AddOne(currentUse))
				_passList[2].InfoSet(null);
			return;
		}
		_PassListSet(_currentPassNum, product, isNewUse);
	}

	void _PassListSet(int passNum, GoodsCommonItemModel productModel, bool isNewUse){
		// With fewer than 2 channels no slot is used, and the index becomes -1 so that no slot
		// counts as selected.
		if(passNum < 2){
				for(int i=0;i<4;i++){
					_passList[i].CloseObj();
				}
				PavingManager.ProductItem_Main = productModel;
				_CloseBg();
				PassProduct._currtntIndex = -1;
			return;
		}
			for(int i=0;i<4;i++){
				if(i<passNum){
					_passList[i].InfoInit(productModel);
				}else{
					_passList[i].CloseObj();
				}
			}
			_OpenBg(passNum);
			int currentPass = 0;
			// A new use starts the selection on the second slot, otherwise on the first; if the
			// index already points there, the selection is left unchanged.
			if(isNewUse){
				currentPass = 1;
			}
			if(PassProduct._currtntIndex == currentPass)return;
			_passList[currentPass].Select();
	}

	/// <summary>
	/// 输入产品后 对当前通道的信息进行添加 
	/// 同时判断是否需要换下一个通道
	/// 这个只处理储存的值 传到别的地方
	/// </summary>
	/// <param name="product">Product.</param>
	public void CurrentPassInfoSet(GoodsCommonItemModel product){
		if(_currentPassNum < 2){
			PavingManager.ProductItem_Main = product;
			return;
		}
		string currentUse = product.goods_common_use;
		if(currentUse == "10" || currentUse == "12"){//只输出第二张拿头板
			_passList[2].InfoSet(product);
			_passList[2].Select();
			return;
		}
		if(currentUse == "9" || currentUse == "11"){//只输出整张
			if(PassProduct._currtntIndex == 1){
				_passList[1].InfoSet(product);
				_passList[0].Select();
			}else{
				_passList[0].InfoSet(product);
				_passList[1].Select();
			}
			return;
		}
		PassProduct._current.InfoSet(product);
		_TakeTurnsSelect();
	}

	void _TakeTurnsSelect(){
		// Steps to the next slot and wraps around; with 3 channels, index 2 gives 2+2 > 3 and so
		// slot 0, while index 1 gives slot 2.
		int id = PassProduct._currtntIndex + 2 > _currentPassNum ? 0 : PassProduct._currtntIndex + 1;
		_passList[id].Select();
	}

	void _OpenBg(int num){
		_SetPassBg(num);
		if(_isOpenBg) return;
		_isOpenBg = true;
		_bgTween.Play(true);
	}
	void _CloseBg(){
		if(!_isOpenBg) return;
		_isOpenBg = false;
		_bgTween.Play(false);
	}
	void _SetPassBg(int num){
		_bgSp.height = 126*num+34;
	}
}
