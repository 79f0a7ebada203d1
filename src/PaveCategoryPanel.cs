/*
 * Builds the paving category tabs for a product and applies a default paving when the product
 * changes. In the ProductPanel handler set in Start, a product with the same goods_common_use as
 * the last one only updates the current channel through PavePassPanel. A new use instead fetches
 * the first category's first paving type for CurrentPaveGroup. InstPaveCategory reuses tabs, hides
 * the extra ones or creates the missing ones, then selects the first tab.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class PaveCategoryPanel : MonoBehaviour {
	public static PaveCategoryPanel _Instance;

	[SerializeField] Transform _categoryParent;
	[SerializeField] PaveCategory _categoryPrefab;

	UIGrid _mGrid;
	UIGrid _grid{
		get{ 
			if(_mGrid == null){
				_mGrid = _categoryParent.GetComponent<UIGrid>();
			}
			return _mGrid;
		}
		set{ _mGrid = value;}
	}
	UIPanel _mPanel;
	UIPanel _panel{
		get{ 
			if(_mPanel == null){
				_mPanel = _categoryParent.parent.GetComponent<UIPanel>();
			}
			return _mPanel;
		}
		set{ _mPanel = value;}
	}
	List<PaveCategory> _categoryItem = new List<PaveCategory>();

	void Awake(){
		_Instance = this;
	}
	void OnDestroy(){
		_Instance = null;
	}

	void Start () {
		
		ProductPanel._Instance._selectProduct = (product)=>{
			// While _lastProduct is still null, the first product always takes the new-use path.
			if(_lastProduct != null){
				if(product.goods_common_use == _lastProduct.goods_common_use){
					PavePassPanel._Instance.CurrentPassInfoSet(product);
					return;
				}
			}
			//change product first
			_lastProduct = product;
			_GetFirstPave(product);
		};
	}

	public void InstPaveCategory(GoodsCommonItemModel productModel){
		ModelManager.GetPavingCategory(productModel, (list)=>{
			if(list == null || list.Count < 1){
				Debug.Log ("改产品没有铺贴样式");
				return;
			}
			// The product's goods_common_use, parsed as an integer, becomes the group id of every
			// tab; int.Parse throws if the text is not a number.
			InstPaveCategory(list, int.Parse(productModel.goods_common_use));
		});
	}

	void InstPaveCategory(List<PavingCategoryItemModel> list, int group){
		int paveNum = _categoryParent.childCount;
		int listNum = list.Count;
		// When enough tabs exist, the first listNum are refilled and shown and the rest hidden;
		// for example, 5 tabs with a 3-item list show tabs 0 to 2 and hide 3 and 4.
		if(paveNum >= listNum){
			for(int i=0;i<paveNum;i++){
				bool isListExist = i < listNum;
				_categoryItem[i].ShowVsHeid(isListExist);
				if(isListExist){
					_categoryItem[i].InfoSet(list[i], group);
				}
			}
			_categoryItem[0].Select();
			_RestListPos();
			return;
		}
		for(int i=0;i<listNum;i++){
			if(i<paveNum){
				_categoryItem[i].ShowVsHeid(true);
				_categoryItem[i].InfoSet(list[i], group);
				if(i == 0){
					_categoryItem[0].Select();
				}
				continue;
			}
			// New tabs are wired to _OnPaveCategory before the first one is selected, so selecting
			// a freshly built first tab also loads its pavings into PavePanel.
			PaveCategory paveCategory = _InstCategory();
			paveCategory.InfoSet(list[i], group);
			_categoryItem.Add(paveCategory);
			paveCategory._selectDel = (category)=>{
				_OnPaveCategory(category);
			};
			if(i == 0){
				_categoryItem[0].Select();
			}
		}
		_RestListPos();
	}

	PaveCategory _InstCategory(){
		PaveCategory item = Instantiate(_categoryPrefab) as PaveCategory;
		Transform t = item.transform;
		t.parent = _categoryParent;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
		return item;
	}

	void _RestListPos(){
		_grid.repositionNow = true;
		_panel.transform.localPosition = Vector3.zero;
		_panel.clipOffset = Vector2.zero;
	}

	GoodsCommonItemModel _lastProduct;
	/// <summary>
	/// The flag is true when the first category has several paving types, or has none while other
	/// categories exist. The first paving type, when there is one, becomes the current paving with
	/// the flag argument true.
	/// </summary>
	void _GetFirstPave(GoodsCommonItemModel productModel){
		ModelManager.GetPavingCategory(productModel, (list)=>{
			if(list == null || list.Count < 1){
				Debug.Log ("改产品没有铺贴样式");
				CurrentPaveGroup._Instance._hasMorePave = false;
				return;
			}
			ModelManager.GetPavingTypes(list[0], (pavelist)=>{
				if(pavelist == null || pavelist.Count < 1){
					Debug.Log ("第一分类没有铺贴样式");
					if(list.Count > 1){
						CurrentPaveGroup._Instance._hasMorePave = true;
					}else{
						CurrentPaveGroup._Instance._hasMorePave = false;
					}
					return;
				}
				if(pavelist.Count > 1){
					CurrentPaveGroup._Instance._hasMorePave = true;
				}else{
					CurrentPaveGroup._Instance._hasMorePave = false;
				}
				CurrentPaveGroup._Instance.CurrentPaveingSet(pavelist[0], true);
			});
		});
	}
	void _OnPaveCategory(PavingCategoryItemModel model){
		if(model == null){
			Debug.Log ("该分类数据为空");
			return;
		}
		PavePanel._Instance.InstPave(model);
	}
}
