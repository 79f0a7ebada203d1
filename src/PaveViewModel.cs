/*
 * Drives a paving screen's UI in three parts. The first is a set of channel slots, each holding a
 * chosen product and mirroring it into PavingManager's Main/Red/Green/Blue product fields. The
 * second is a scrolling product list with search and favorites. The third is one slider panel that
 * edits tile gap width, gap color, tiled scale or light intensity through ShaderUtility. Clicking
 * a product stores it as the current product and passes SetPave to PaveView_PaveAll.GetPaveSeries.
 * SetPave picks a handler by use code in GetPave and caches it until that code changes.
 * _Start_Setting fills the tween and collider fields the slider panel reads, so it must run before
 * that panel opens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.sytelor;

public class PaveViewModel : MonoBehaviour
{
	#region 铺贴通道 PaveViewModel_PavePass

	[Header("_______ 铺贴通道 PaveViewModel_PavePass ______")]
	[SerializeField] TweenScale _passTween;
	[SerializeField] UISprite _pavePassBg;
	/// <summary>
	/// Slot views in index order. The code reads indexes 0 to 3 directly, so the array needs at
	/// least four entries.
	/// </summary>
	[SerializeField] PaveView_PavePassProduct[] _pavePassProduct;
	[SerializeField] UILabel _paveSeriesPrefab;

	/// <summary>
	/// Paving type last applied with two or more channels. It stays null until then, which sends
	/// InitPavePass and InitPavePass1 down their first-time fill branch.
	/// </summary>
	PavingTypeItemModel _currentPaveModel;
	bool _isOpened;
	int _passNum;

	/// <summary>
	/// Slot that receives the next product written by SetPavePassInfo or SetZhuZhuanPassInfo.
	/// Clicking a slot also sets it.
	/// </summary>
	int _currentIndex;

	/// <summary>
	/// Handler for products that arrive while the use code is unchanged. GetPave replaces it each
	/// time the combined use code differs from _lastProductUse.
	/// </summary>
	Action<GoodsCommonItemModel> _SetPassProduct;

	public void SetPave(GoodsCommonItemModel productModel)
	{
		GetPave(productModel);
	}

	/// <summary>
	/// Compares the combined use code with the one cached from the last call. When they match, the
	/// current slot handler is reused and nothing is rebuilt. _lastProductUse starts at "-1", so
	/// the first call always builds a handler. Codes "12"/"10" open the three-slot layout through
	/// InitJiaoZhuanPassInfo, codes "9"/"11" through InitZhuZhuanPassInfo, and every other code
	/// uses the generic channel setup.
	/// </summary>
	void GetPave(GoodsCommonItemModel productModel)
	{
		string productUse = productModel.goods_common_use;
		string combinedUse = String_Expand.Combine(productUse);

		if (_lastProductUse == combinedUse)
		{
				if (_SetPassProduct != null)
					_SetPassProduct(productModel);

				return;
		}

		_lastProductUse = combinedUse;
		PaveView_Pave.Instance.SelectQDPave();

		if (productModel.goods_common_use == "12" || productModel.goods_common_use == "10")
		{
			InitJiaoZhuanPassInfo(productModel);

			// The lambda captures combinedUse from this call. A later product whose raw use equals
			// it goes to the ZhuZhuan slots and any other product goes to slot 2.
			_SetPassProduct = (product) =>
			{
				if (product.goods_common_use == combinedUse)
				{
					SetZhuZhuanPassInfo(product);
				}
				else
				{
					SetJiaoZhuanPassInfo(product);
				}
			};
		}
		else if (productModel.goods_common_use == "9" || productModel.goods_common_use == "11")
		{
			InitZhuZhuanPassInfo(productModel);

			_SetPassProduct = (product) =>
			{
				if (product.goods_common_use == combinedUse)
				{
					SetZhuZhuanPassInfo(product);
				}
				else
				{
					SetJiaoZhuanPassInfo(product);
				}
			};
		}
		else
		{
			// The paving type is applied first so that _passNum is current before InitPavePassInfo
			// fills or clears slots by it.
			InitPavePass1(PavingManager.PavingTypeItem);
			InitPavePassInfo(productModel);
			_SetPassProduct = (product) =>
			{
				SetPavePassInfo(product);
				PaveView_Pave.Instance.SelectQDPave();
			};

		}
	}

	/// <summary>
	/// Maps "10" to "9" and "12" to "11". Every other code is returned unchanged.
	/// </summary>
	string _ProductUseConverter(string productUse)
	{
		if (productUse == "10")
			return "9";
		else if (productUse == "12")
			return "11";
		else
			return productUse;
	}

	/// <summary>
	/// The argument is not read. Only the handler is swapped, so later products go to
	/// _SetNoPaveProduct.
	/// </summary>
	void _InitNoPassPaveProduct(GoodsCommonItemModel productModel)
	{
		_SetPassProduct = _SetNoPaveProduct;
	}

	void _SetNoPaveProduct(GoodsCommonItemModel productModel)
	{
		PaveView_Pave.Instance.Select_HPPave();
		PavingManager.ProductItem_Main = productModel;
	}

	void Start_PavePass()
	{
		for (int i = _pavePassProduct.Length - 1; i >= 0; i--)
		{
			// This copy is made inside the loop so that each click closure keeps its own slot
			// rather than a shared loop variable.
			var pavePass = _pavePassProduct[i];
			UIEventListener.Get(pavePass.gameObject).onClick += (g) =>
			{
				Debug.LogError("1");
				pavePass.SelectPavePass();
				_currentIndex = pavePass._Index;
			};
		}
	}

	public void OpenPavePassMenu()
	{
		// The guard stops the open tween from replaying when the menu is already shown.
		if (_isOpened)
			return;

		_passTween.Play(true);
		_isOpened = true;
	}

	/// <summary>
	/// Returns true only when the menu was open and its close tween was started.
	/// </summary>
	public bool ClosePavePassMenu()
	{
		if (_isOpened)
		{
			_passTween.Play(false);
			_isOpened = false;

			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 弹出铺贴通道
	/// </summary>
	/// <param name="paveModel"></param>
	public void InitPavePass(PavingTypeItemModel paveModel)
	{
		if (paveModel == null)
		{
			Debug.Log("______ 铺贴样式为空 ");
			return;
		}
		PavingManager.PavingTypeItem = paveModel;

		// int.Parse throws on a non-numeric channel count. The loops below also index
		// _pavePassProduct up to _passNum - 1, so the count must not exceed the array length.
		_passNum = int.Parse(paveModel.display_channel_number);

		if (_passNum >= 2)
		{
			// First-time fill: an open slot that is empty, or whose product use differs from the
			// type's product_type_id, gets the current product. Each filled slot is also mirrored
			// into PavingManager.
			if (_currentPaveModel == null)
			{
				_currentIndex = 0;
				for (int i = _passNum - 1; i >= 0; i--)
				{
					if (_pavePassProduct[i]._ProductModel == null || _pavePassProduct[i]._ProductModel.goods_common_use != paveModel.product_type_id)
					{
						_pavePassProduct[i].SetPavePassInfo(_CurrentProduct);
						_SwitchSetPassProduct(i, _CurrentProduct);
					}
				}
			}
			else if (paveModel.product_type_id != _currentPaveModel.product_type_id)
			{
				// When the paving type changes, every slot is refilled, including slots that are
				// closed just below.
				for (int i = _pavePassProduct.Length - 1; i >= 0; i--)
				{
					_pavePassProduct[i].SetPavePassInfo(_CurrentProduct);
					_SwitchSetPassProduct(i, _CurrentProduct);
				}
			}

			OpenPavePassMenu();
			_SetPassBg(_passNum);
			_currentPaveModel = paveModel;
			_pavePassProduct[0].SelectPavePass();
			_currentIndex = 0;

			// Slots at or beyond _passNum are hidden and their PavingManager entry is nulled. Open
			// slots get the current product only when their own product's use differs from it.
			for (var i = _pavePassProduct.Length - 1; i >= 0; i--)
			{
				if (i > _passNum - 1)
				{
					_pavePassProduct[i].ClosePass();
					_SwitchSetPassProduct(i, null);
				}
				else
				{
					_pavePassProduct[i].OpenPass();
					_AddFullProductPass(i);
				}
			}
		}
		else
		{
			// With fewer than two channels there is no slot menu, and the current product becomes
			// the main product directly.
			PavingManager.ProductItem_Main = _CurrentProduct;
			ClosePavePassMenu();
		}
	}

	/// <summary>
	/// 弹出铺贴通道
	/// </summary>
	/// <param name="paveModel"></param>
	public void InitPavePass1(PavingTypeItemModel paveModel)
	{
		// Unlike InitPavePass, a null type closes the menu. A count below two leaves the menu
		// state as it is.
		if (paveModel == null)
		{
			ClosePavePassMenu();
			return;
		}

		PavingManager.PavingTypeItem = paveModel;
		_passNum = int.Parse(paveModel.display_channel_number);

		if (_passNum >= 2)
		{
			if (_currentPaveModel == null)
			{
				_pavePassProduct[0].SelectPavePass();
				_currentIndex = 0;
				for (int i = _passNum - 1; i >= 0; i--)
				{
					if (_pavePassProduct[i]._ProductModel == null || _pavePassProduct[i]._ProductModel.goods_common_use != paveModel.product_type_id)
					{
						_pavePassProduct[i].SetPavePassInfo(_CurrentProduct);
						_SwitchSetPassProduct(i, _CurrentProduct);
					}
				}
			}
			else if (paveModel.product_type_id != _currentPaveModel.product_type_id)
			{
				for (int i = _pavePassProduct.Length - 1; i >= 0; i--)
				{
					_pavePassProduct[i].SetPavePassInfo(_CurrentProduct);
					_SwitchSetPassProduct(i, _CurrentProduct);
					_pavePassProduct[0].SelectPavePass();
					_currentIndex = 0;
				}
			}

			_SetPassBg(_passNum);
			_currentPaveModel = paveModel;
			OpenPavePassMenu();

			// Open slots keep their products here; only the slots beyond _passNum are cleared.
			for (var i = _pavePassProduct.Length - 1; i >= 0; i--)
			{
				if (i > _passNum - 1)
				{
					_pavePassProduct[i].ClosePass();
					_pavePassProduct[0].SelectPavePass();
					_currentIndex = 0;
					_SwitchSetPassProduct(i, null);
				}
				else
				{
					_pavePassProduct[i].OpenPass();
				}
			}
		}
		else
		{
			PavingManager.ProductItem_Main = _CurrentProduct;
		}
	}

	void _SetPassBg(int passNum)
	{
		// Each channel row adds 136 units of height, plus 10 of padding. For example, 3 channels
		// give 3*136+10 = 418.
		_pavePassBg.height = passNum * 136 + 10;
	}

	/// <summary>
	/// 给铺贴通道赋值
	/// </summary>
	/// <param name="productModel">瓷砖产品属性.</param>
	public void SetPavePassInfo(GoodsCommonItemModel productModel)
	{
		// Without a multi-channel type, the product goes straight to slot 0 and the main product,
		// and the menu closes.
		if (PavingManager.PavingTypeItem == null || _passNum < 2)
		{
			PavingManager.ProductItem_Main = productModel;
			_pavePassProduct[0].SetPavePassInfo(productModel);
			ClosePavePassMenu();
			return;
		}

		OpenPavePassMenu();

		// Writes the product into the current slot, then selects the next slot, wrapping to 0. For
		// example, with _passNum 3 and _currentIndex 2, slot 2 is written and slot 0 is
		// highlighted. _currentIndex becomes 3 and is reset to 0 on the next call.
		int lastPassIndex = _passNum - 1;
		if (_currentIndex > lastPassIndex)
			_currentIndex = 0;
		
		_pavePassProduct[_currentIndex].SetPavePassInfo(productModel);
		_SwitchSetPassProduct(_currentIndex, productModel);

		int newIndex = _currentIndex + 1;
		if (newIndex > lastPassIndex)
		{
			newIndex = 0;
		}

		_pavePassProduct[newIndex].SelectPavePass();

		_currentIndex++;
	}

	/// <summary>
	/// Fills the slot with the current product only if the slot is empty or holds a product of
	/// another use. PavingManager is not updated here.
	/// </summary>
	void _AddFullProductPass(int passIndex)
	{
		if (_pavePassProduct[passIndex]._ProductModel == null || _pavePassProduct[passIndex]._ProductModel.goods_common_use != _CurrentProduct.goods_common_use)
		{
			_pavePassProduct[passIndex].SetPavePassInfo(_CurrentProduct);
		}
	}

	public void InitPavePassInfo(GoodsCommonItemModel productModel)
	{
		// For example, with _passNum 2 and four slots, slots 3 and 2 are cleared and nulled, and
		// slots 1 and 0 get productModel.
		for (int i = _pavePassProduct.Length - 1; i >= 0; i--)
		{
			if (i > _passNum - 1)
			{
				_pavePassProduct[i].ClearPass();
				_SwitchSetPassProduct(i, null);
				continue;
			}
			_pavePassProduct[i].SetPavePassInfo(productModel);
			_SwitchSetPassProduct(i, productModel);
		}

		// With zero channels every slot has just been cleared and Main nulled, so Main is restored
		// to the current product.
		if (_passNum == 0)
		{
			PavingManager.ProductItem_Main = _CurrentProduct;
		}

		_pavePassProduct[0].SelectPavePass();
	}

	/// <summary>
	/// Lays out three slots and puts the product in slot 2 (Green). Slots 0 and 1, with Main and
	/// Red, are dropped when slot 0's use no longer equals String_Expand.ReduceOne of the new
	/// product's use.
	/// </summary>
	public void InitJiaoZhuanPassInfo(GoodsCommonItemModel productModel)
	{
		_OpenJiaoZhuanPass();

		_pavePassProduct[2].SelectPavePass();
		_pavePassProduct[2].SetPavePassInfo(productModel);
		PavingManager.ProductItem_Green = productModel;

		if (_pavePassProduct[0]._ProductModel == null)
			return;

		if (_pavePassProduct[0]._ProductModel != null && _pavePassProduct[0]._ProductModel.goods_common_use !=
			String_Expand.ReduceOne(productModel.goods_common_use))
		{
			_pavePassProduct[0].ClearPass();
			_pavePassProduct[1].ClearPass();
			PavingManager.ProductItem_Main = null;
			PavingManager.ProductItem_Red = null;
		}
	}

	/// <summary>
	/// Same slot 2 update and consistency check as InitJiaoZhuanPassInfo, without resizing the
	/// layout.
	/// </summary>
	public void SetJiaoZhuanPassInfo(GoodsCommonItemModel productModel)
	{
		_pavePassProduct[2].SelectPavePass();
		_pavePassProduct[2].SetPavePassInfo(productModel);
		PavingManager.ProductItem_Green = productModel;

		if (_pavePassProduct[0]._ProductModel == null)
			return;

		if (_pavePassProduct[0]._ProductModel != null && _pavePassProduct[0]._ProductModel.goods_common_use !=
			String_Expand.ReduceOne(productModel.goods_common_use))
		{
			_pavePassProduct[0].ClearPass();
			_pavePassProduct[1].ClearPass();
			PavingManager.ProductItem_Main = null;
			PavingManager.ProductItem_Red = null;
		}
	}

	/// <summary>
	/// Puts the product into slots 0 and 1 (Main and Red) and nulls Blue. Slot 2 and Green are
	/// cleared when slot 2's use differs from String_Expand.AddOne of the new product's use.
	/// </summary>
	public void InitZhuZhuanPassInfo(GoodsCommonItemModel productModel)
	{
		_OpenJiaoZhuanPass();

		_pavePassProduct[0].SelectPavePass();
		_pavePassProduct[0].SetPavePassInfo(productModel);
		_pavePassProduct[1].SetPavePassInfo(productModel);
		PavingManager.ProductItem_Main = productModel;
		PavingManager.ProductItem_Red = productModel;
		PavingManager.ProductItem_Blue = null;

		if (_pavePassProduct[2]._ProductModel != null && _pavePassProduct[2]._ProductModel.goods_common_use !=
			String_Expand.AddOne(productModel.goods_common_use))
		{
			_pavePassProduct[2].ClearPass();
			PavingManager.ProductItem_Green = null;
		}
	}

	/// <summary>
	/// Routes by the parity of the numeric use code. "12" is even and goes to SetJiaoZhuanPassInfo,
	/// while "11" is odd and goes to SetZhuZhuanPassInfo. A non-numeric code throws in int.Parse.
	/// </summary>
	void _SetJiaoZhuanProduct(GoodsCommonItemModel productModel)
	{
		Debug.LogError("再次点击角砖");
		PaveView_Pave.Instance.Select_HPPave();
		if (int.Parse(productModel.goods_common_use) % 2 == 0)
		{
			SetJiaoZhuanPassInfo(productModel);
		}
		else
		{
			SetZhuZhuanPassInfo(productModel);
		}
	}

	public void SetZhuZhuanPassInfo(GoodsCommonItemModel productModel)
	{
		// A product of a new use fills both slots 0 and 1 and resets the cycle to slot 0. The same
		// use alternates between slots 0 and 1 only.
		if (_pavePassProduct[0]._ProductModel == null || _pavePassProduct[0]._ProductModel.goods_common_use !=
			productModel.goods_common_use)
		{
			_pavePassProduct[0].SelectPavePass();
			_pavePassProduct[0].SetPavePassInfo(productModel);
			_pavePassProduct[1].SetPavePassInfo(productModel);
			PavingManager.ProductItem_Main = productModel;
			PavingManager.ProductItem_Red = productModel;
			_currentIndex = 0;
		}
		else
		{
			// For example, with _currentIndex 1, slot 1 is written, slot 0 is selected and the
			// index becomes 2. The next call resets the index to 0.
			if (_currentIndex > 1)
			{
				_currentIndex = 0;
			}
			_pavePassProduct[_currentIndex].SetPavePassInfo(productModel);

			int newIndex = (_currentIndex + 1) > 1 ? 0 : (_currentIndex + 1);
			_pavePassProduct[newIndex].SelectPavePass();
			_SwitchSetPassProduct(_currentIndex, productModel);

			_currentIndex++;
		}
	}

	/// <summary>
	/// Fixed three-row layout: slots 0 to 2 are shown and slot 3 is hidden, with the background
	/// sized for 3 rows.
	/// </summary>
	void _OpenJiaoZhuanPass()
	{
		_SetPassBg(3);
		_pavePassProduct[0].OpenPass();
		_pavePassProduct[1].OpenPass();
		_pavePassProduct[2].OpenPass();
		_pavePassProduct[3].ClosePass();
	}

	/// <summary>
	/// Keeps the slot index tied to its PavingManager field: 0 is Main, 1 is Red, 2 is Green and 3
	/// is Blue. Any other index is ignored.
	/// </summary>
	void _SwitchSetPassProduct(int i, GoodsCommonItemModel product)
	{
		switch (i)
		{
			case 0:
				PavingManager.ProductItem_Main = product;
				break;
			case 1:
				PavingManager.ProductItem_Red = product;
				break;
			case 2:
				PavingManager.ProductItem_Green = product;
				break;
			case 3:
				PavingManager.ProductItem_Blue = product;
				break;
		}
	}
	#endregion

	#region 产品和花型[PaveViewModel_Product]

	[Header("_________ 产品 PaveViewModel_Product _________")]
	[SerializeField] WrapContent _ProductList;
	[SerializeField] UIInput _search;
	[SerializeField] GameObject _favorites;
	/// <summary>
	/// Read-only view of _currentProduct, which _ClickProduct and _DefaultSelectProduct set.
	/// </summary>
	public GoodsCommonItemModel _CurrentProduct { get { return _currentProduct; } }
	public WrapContent ProductList { get { return _ProductList; } }

	public GoodsCommonItemModel _currentProduct;
	protected Product _currentProductItem;
	List<GoodsCommonItemModel> productDataList = new List<GoodsCommonItemModel>();
	protected Dictionary<GameObject, Product> _productItemList = new Dictionary<GameObject, Product>();
	Action _cleaSaerchAction;//清楚收索的个数缓存 防止多次触发清楚操作
	bool _isClearSearch;
	Action restFavoriteAction;
	/// <summary>
	/// Combined use code seen by the last GetPave call. The "-1" start value forces the first
	/// handler to be built.
	/// </summary>
	string _lastProductUse = "-1";

	protected void _Start_Product()
	{
		EventDelegate.Add(_search.onChange, _OnSearch);
		UIEventListener.Get(_search.gameObject).onClick += (g) =>
		{
			RestFavoriteColor();
		};
		UIEventListener.Get(_favorites).onClick += _InitFavoritesProduct;
	}

	/// <summary>
	/// A null or empty list gives a count of 0. The wrap list is rebound with this class's fill,
	/// click and component-register callbacks, and the previous item's selection effect is cleared
	/// before the list is scrolled back to its start.
	/// </summary>
	public void InstProduct(List<GoodsCommonItemModel> productList)
	{
		int count = 0;
		productDataList = productList;
		count = (productDataList == null || productDataList.Count < 1) ? 0 : productDataList.Count;
		_ProductList.SetItemInfo(count, ProductInfo, _ClickProduct, _AddProductComponent);
		if (_currentProductItem != null)
		{
			_currentProductItem.RestSelectEffct2();
			_currentProductItem = null;
		}

		_ProductList.RestItemPos();
		_ProductList.RestListTrans();
	}

	public void ProductInfo(Transform t, int i)
	{
		// The dictionary indexer throws if this object was never registered through
		// _AddProductComponent. The null check only covers an object registered without a Product
		// component.
		Product item = _productItemList[t.gameObject];
		if (item == null)
		{
			Debug.LogError("没有添加 ItemInfo 组件");
			return;
		}
		item.SetProductInfo(productDataList[i], i);
		item.RollEffct1(false);
	}

	void _AddProductComponent(GameObject g)
	{
		// Dictionary.Add throws if the same item object is registered twice.
		_productItemList.Add(g, g.GetComponent<Product>());
	}

	/// <summary>
	/// Records the clicked item and its product as current and closes any open series panel. It
	/// then hands SetPave and ClosePaveGroup to GetPaveSeries as callbacks.
	/// </summary>
	public virtual void _ClickProduct(GameObject g)
	{
		Product item = _productItemList[g];
		_currentProductItem = item;
		item.SelectEffct2();
		if (PaveView_SeriesControl.Instance._CloseSeriesAction != null)
		{
			PaveView_SeriesControl.Instance._CloseSeriesAction();
		}

		_currentProduct = item.ProductModel;
		PaveView_PaveAll._Instance.GetPaveSeries(item.ProductModel, SetPave, PaveView_Pave.Instance.ClosePaveGroup);
		Debug.LogError("这里应该不会还来吧");

		if (MyButton.LastButton != null)
		{
			MyButton.LastButton.RestSelect();
		}
	}

	/// <summary>
	/// Selects an item without the series lookup and applies its product through SetPave
	/// immediately.
	/// </summary>
	public void _DefaultSelectProduct(GameObject g)
	{
		Product item = _productItemList[g];
		item.SelectEffct2();

		Debug.Log("产品用途 ： " + item.ProductModel.goods_common_use);
		_currentProduct = item.ProductModel;
		SetPave(item.ProductModel);
	}

	void _OnSearch()
	{
		// Set while ClearSearch empties the input, so the change event that emptying raises does
		// not start a new search.
		if (_isClearSearch)
			return;

		Debug.Log("产品收索在这里! " + _search.value);
		// Registers _ClearSearch as the pending clear action, so ClearSearch does work only after
		// a search has happened.
		if (_ClearSearch != _cleaSaerchAction)
		{
			_cleaSaerchAction = _ClearSearch;
		}

		ModelManager.GetSearchInAllProducts(_search.value, (productList) =>
		{
			InstProduct(productList);
		});
	}

	void _InitFavoritesProduct(GameObject g)
	{
		// Any active search is cleared first so the favorites list is not replaced by search
		// results.
		ClearSearch();

		Debug.Log("产品收藏夹！");
		var color = new Color32(51, 139, 133, 255);
		_favorites.GetComponentInChildren<UILabel>().color = color;
		_favorites.GetComponentInChildren<UISprite>().color = color;
		restFavoriteAction = _RestFavorite;

		ModelManager.GetFavoriteProducts((List<GoodsCommonItemModel> list) =>
		{
			Debug.Log("已经得到数据");
			// A null result leaves the current product list unchanged.
			if (list == null)
			{
				Debug.Log("收藏夹没有产品");
				return;
			}

			InstProduct(list);
		});
	}

	public void CancelSearchAndFavorite()
	{
		ClearSearch();
		RestFavoriteColor();
	}

	/// <summary>
	/// The flag is raised before the pending action empties the input, and the action is dropped
	/// afterwards so repeated calls do nothing.
	/// </summary>
	public void ClearSearch()
	{
		if (_cleaSaerchAction != null)
		{
			_isClearSearch = true;
			_cleaSaerchAction();
			_cleaSaerchAction = null;
		}
	}

	void _ClearSearch()
	{
		_search.value = string.Empty;
		_isClearSearch = false;
	}

	/// <summary>
	/// Runs the pending color reset at most once per favorites highlight.
	/// </summary>
	public void RestFavoriteColor()
	{
		if (restFavoriteAction != null)
		{
			restFavoriteAction();
			restFavoriteAction = null;
		}
	}

	void _RestFavorite()
	{
		_favorites.GetComponentInChildren<UILabel>().color = Manager.Color51; 
		_favorites.GetComponentInChildren<UISprite>().color = Manager.Color51;
	}
	#endregion

	#region 砖缝和亮度调节PaveViewModel_Setting

	[Header("------- 砖缝、亮度调节[PaveViewModel_Setting] -------")]
	[SerializeField] GameObject _adjustGroup;
	[SerializeField] Vector3 _adjustGroupStartPos;
	[SerializeField] GameObject _adjustGroupBg;
	[SerializeField] GameObject _adjustRoot;

	TweenAlpha _adjustAlphaTween;
	TweenScale _adjustScaleTween;
	TweenPosition _adjustPosTween;

	[SerializeField] GameObject _switchBtn;
	BoxCollider _switchBtnBox;
	[SerializeField] UISprite _switchBtnIcon;
	[SerializeField] UILabel _switchBtnText;
	TweenPosition _switchBtnTween;
	GameObject _switchBtnIconGo;

	[SerializeField] UITexture _brickGapWidthAndLightFg;
	[SerializeField] UISprite _brickGapColorThumb;
	/// <summary>
	/// Ten palette entries map to the gap color slider's steps 0 to 9, each step being 1/9 of its
	/// range.
	/// </summary>
	Color32[] _brickGapColors = new Color32[10]{
		new Color32(28, 22, 24, 255),
		new Color32(158, 161, 160, 255),
		new Color32(190, 195, 191, 255),
		new Color32(222, 34, 32, 255),
		new Color32(234, 154, 162, 255),
		new Color32(1, 148, 208, 255),
		new Color32(119, 195, 240, 255),
		new Color32(181, 220, 125, 255),
		new Color32(254, 248, 116, 255),
		new Color32(255, 255, 255, 255),
	};
	[SerializeField] UISlider _brickGapWidthAndLightSlider;
	[SerializeField] UISlider _brickGapColorSlider;
	[SerializeField] TweenPosition _switchBrickGapWidthAndColor;
	Transform _switchTweenTrans;
	float _stepsValue = 1f;
	Renderer _cacheRender;
	/// <summary>
	/// Action for the width/color toggle button. It swaps between _BrickGapColor and _BrickGapWidth
	/// on each press.
	/// </summary>
	Action _brickBtnAction;
	bool _isOpenAdjust = false;
	bool _isOpenLightSetting = false;
	/// <summary>
	/// Set while the panel is in color mode, so the next gap setup can switch it back to width mode
	/// first.
	/// </summary>
	Action _backBrickGapWidth;
	/// <summary>
	/// Target of the main slider. It is set to the width, scale or light handler depending on which
	/// mode opened the panel.
	/// </summary>
	Action<float> _changeSliderEvent;

	void _Start_Setting()
	{
		// Step size for the ten-entry palette: 1/9, so the slider range 0 to 1 covers indexes 0 to
		// 9.
		_stepsValue = 1f / 9;
		UIEventListener.Get(_adjustGroupBg).onClick += _HideAdjest;
		_adjustAlphaTween = _adjustGroup.GetComponent<TweenAlpha>();
		_adjustScaleTween = _adjustGroup.GetComponent<TweenScale>();
		_adjustPosTween = _adjustGroup.GetComponent<TweenPosition>();
		_switchBtnTween = _switchBtnIcon.GetComponent<TweenPosition>();
		_switchBtnBox = _switchBtn.GetComponent<BoxCollider>();
		_switchBtnIconGo = _switchBtnIcon.gameObject;
		_switchTweenTrans = _switchBrickGapWidthAndColor.transform;
		_brickBtnAction = _BrickGapColor;

		EventDelegate.Add(_adjustAlphaTween.onFinished, _CloseAdject);
		UIEventListener.Get(_switchBtn).onClick += _ClickBrickGapBtn;

		EventDelegate.Add(_switchBtnTween.onFinished, () =>
			{
				_switchBtnIcon.depth = 4;
			});

		EventDelegate.Add(_brickGapWidthAndLightSlider.onChange, _ChangeSliderEvent);
		EventDelegate.Add(_brickGapColorSlider.onChange, _BrickColorEvent);

		// Each area-setting event caches the renderer the sliders edit. If both features are
		// enabled, the scale setup runs last, and its slider mode is the one left active.
		PavingManager.Instance.onAreaSettingEvent += (render) =>
		{
			_cacheRender = render;
			if (AppConfig.IsEnableTileGap)
			{
				_InitBrickGap();
			}

			if (AppConfig.IsEnableTileScale)
			{
				_InitSetTiledZoom();
			}
		};
	}

	void _OpenAdjust()
	{
		_isOpenAdjust = true;
		_adjustRoot.SetActive(true);
		_adjustAlphaTween.Play(true);
		_adjustScaleTween.Play(true);
		_adjustPosTween.Play(true);
	}

	/// <summary>
	/// Only alpha and scale are reversed here. Position and deactivation are handled by
	/// _CloseAdject when the alpha tween finishes.
	/// </summary>
	void _HideAdjest(GameObject g)
	{
		_isOpenAdjust = false;
		_adjustAlphaTween.Play(false);
		_adjustScaleTween.Play(false);
		PavingManager.Instance.OnAdjustEnded();

		if (_isOpenLightSetting && MyButton.LastButton != null)
		{
			MyButton.LastButton.RestSelect();
		}
	}

	void _CloseAdject()
	{
		// The alpha tween also finishes after opening, and this guard limits the reset to the
		// closing direction.
		if (_isOpenAdjust)
			return;

		_adjustPosTween.ResetToBeginning();
		_adjustRoot.SetActive(false);
		_adjustGroup.transform.localPosition = _adjustGroupStartPos;
		_adjustGroup.transform.localScale = Vector3.one * 0.8f;
	}

	void _InitBrickGap()
	{
		_OpenAdjust();
		_InitSetBrickGap();
	}

	void _InitSetBrickGap()
	{
		// Returns a panel left in color mode to width mode before the controls are reset below.
		if (_backBrickGapWidth != null)
		{
			_backBrickGapWidth();
			_backBrickGapWidth = null;
		}

		_isOpenLightSetting = false;
		_changeSliderEvent = _BrickWidthEvent;

		_switchBtnBox.enabled = true;
		_switchBtnIconGo.SetActive(true);
		_switchBrickGapWidthAndColor.ResetToBeginning();
		_switchBtnTween.ResetToBeginning();
		_switchBtnIconGo.transform.localPosition = new Vector3(-44, 0, 0);
		_switchTweenTrans.localPosition = Vector3.zero;
		_switchBtnText.pivot = UIWidget.Pivot.Right;
		_switchBtnText.text = "宽度";

		// The slider and fill bar start from the renderer's current gap width.
		_brickGapWidthAndLightSlider.value = ShaderUtility.GetGapWidth(_cacheRender);
		_brickGapWidthAndLightFg.fillAmount = ShaderUtility.GetGapWidth(_cacheRender);
	}

	void _InitSetTiledZoom()
	{
		_isOpenLightSetting = true;

		float scale = ShaderUtility.GetGlobalScale(_cacheRender);
		Debug.Log("平铺值 ： " + scale);
		_brickGapWidthAndLightSlider.value = scale;
		_brickGapWidthAndLightFg.fillAmount = scale;
		_changeSliderEvent = _ZoomTiledEvent;

		_switchBtnBox.enabled = false;
		_switchBtnIconGo.SetActive(false);
		_switchBtnText.pivot = UIWidget.Pivot.Center;
		_switchBtnText.text = "缩放";
		_switchTweenTrans.localPosition = Vector3.zero;

		_OpenAdjust();
	}

	void _InitLight()
	{
		_isOpenLightSetting = true;
		_brickGapWidthAndLightSlider.value = ShaderUtility.GlobalLightIntensity;
		_brickGapWidthAndLightFg.fillAmount = ShaderUtility.GlobalLightIntensity;
		_changeSliderEvent = _LightEvent;

		_switchBtnBox.enabled = false;
		_switchBtnIconGo.SetActive(false);
		_switchBtnText.pivot = UIWidget.Pivot.Center;
		_switchBtnText.text = "亮度";
		_switchTweenTrans.localPosition = Vector3.zero;

		_OpenAdjust();
	}

	void _ClickBrickGapBtn(GameObject g)
	{
		_brickBtnAction();
	}

	void _BrickGapWidth()
	{
		// The icon is raised to depth 30 while it moves, and the tween's finish handler lowers it
		// to 4 again.
		_switchBtnIcon.depth = 30;
		_switchBtnTween.Play(false);
		_switchBtnText.pivot = UIWidget.Pivot.Right;
		_switchBtnText.text = "宽度";
		_backBrickGapWidth = null;
		_brickBtnAction = _BrickGapColor;
		_switchBrickGapWidthAndColor.Play(false);
	}

	void _BrickGapColor()
	{
		_switchBtnIcon.depth = 30;
		_switchBtnTween.Play(true);
		_switchBtnText.pivot = UIWidget.Pivot.Left;
		_switchBtnText.text = "颜色";
		_brickBtnAction = _BrickGapWidth;
		_backBrickGapWidth = _BrickGapWidth;
		_switchBrickGapWidthAndColor.Play(true);

		// The slider is moved to the palette entry matching the renderer's current gap color.
		Color32 color = ShaderUtility.GetGapColor(_cacheRender);
		_brickGapColorSlider.value = _ColorToFloat(color);
	}

	void _ZoomTiledEvent(float value)
	{
		ShaderUtility.SetGlobalScale(_cacheRender, value);
		_brickGapWidthAndLightFg.fillAmount = value;
	}

	void _LightEvent(float value)
	{
		ShaderUtility.GlobalLightIntensity = value;
		_brickGapWidthAndLightFg.fillAmount = value;
	}

	void _BrickWidthEvent(float value)
	{
		_brickGapWidthAndLightFg.fillAmount = value;
		_SetBrickWidth(value);
	}

	void _SetBrickWidth(float value)
	{
		if (_cacheRender != null)
		{
			ShaderUtility.SetGapWidth(_cacheRender, value);
		}
	}

	void _ChangeSliderEvent()
	{
		if (_changeSliderEvent != null)
		{
			_changeSliderEvent(_brickGapWidthAndLightSlider.value);
		}
	}

	void _BrickColorEvent()
	{
		// Turns the slider value into a palette index. For example, a value of 0.3 divided by 1/9
		// is 2.7, which rounds to index 3.
		int brickColorIndex = Mathf.RoundToInt(_brickGapColorSlider.value / _stepsValue);
		_brickGapColorThumb.color = _brickGapColors[brickColorIndex];
		_SetBrickColor(_brickGapColors[brickColorIndex]);
	}

	void _SetBrickColor(Color32 color)
	{
		// The color is applied only after one of the setup methods has chosen a slider mode and
		// cached a renderer.
		if (_changeSliderEvent != null)
		{
			ShaderUtility.SetGapColor(_cacheRender, color);
		}
	}

	/// <summary>
	/// Matches on RGB only, ignoring alpha. For example, entry 3 returns 3/9 ≈ 0.333, and a color
	/// outside the palette returns 0, the first entry's position.
	/// </summary>
	float _ColorToFloat(Color32 color)
	{
		for (int i = 0, l = _brickGapColors.Length; i < l; i++)
		{
			if (_brickGapColors[i].r == color.r && _brickGapColors[i].g == color.g && _brickGapColors[i].b == color.b)
			{
				return i * _stepsValue;
			}
		}

		return 0;
	}

	#endregion
}
