/*
 * Shows one category's paving types in a scrollable grid inside a popup. Open and close play the
 * backdrop and scale tweens forward or back, and closing also resets the category through
 * CurrentPaveGroup. InstPave fetches the types, sizes the background by row count and reuses or
 * creates Paving items. A click on an item makes its type the current paving.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class PavePanel : MonoBehaviour {
	public static PavePanel _Instance;

	[SerializeField] Transform _paveParent;
	[SerializeField] Paving _pavePrefab;
	[SerializeField] TweenAlpha _blackBgTween;
	[SerializeField] TweenScale _panelTween;
	[SerializeField] UISprite _parentBgSp;
	[SerializeField] GameObject _close;
	[SerializeField] GameObject _blackBg;

	[SerializeField] int _defautHeight = 292;
	[SerializeField] int _maxHeight = 1312;
	[SerializeField] int _maxLine = 4;

	UIGrid _mGrid;
	UIGrid _grid{
		get{ 
			if(_mGrid == null){
				_mGrid = _paveParent.GetComponent<UIGrid>();
			}
			return _mGrid;
		}
		set{ _mGrid = value;}
	}
	UIPanel _mPanel;
	UIPanel _panel{
		get{ 
			if(_mPanel == null){
				_mPanel = _paveParent.parent.GetComponent<UIPanel>();
			}
			return _mPanel;
		}
		set{ _mPanel = value;}
	}
	SpringPanel _msPanel;
	SpringPanel _sPanel{
		get{ 
			if(_msPanel == null){
				_msPanel = _paveParent.parent.GetComponent<SpringPanel>();
			}
			return _msPanel;
		}
		set{ _msPanel = value;}
	}

	List<Paving> _paveingItem = new List<Paving>();
	/// <summary>
	/// Lets each tween play only on a real change, and tells _FinishTween which way the tween ran.
	/// </summary>
	bool _isOpenedPavePanel = false;

	void Awake(){
		_Instance = this;
	}
	void OnDestroy(){
		_Instance = null;
	}

	void Start () {
		UIEventListener.Get(_blackBg).onClick += (o)=>{
			ClosePavePanel();
		};
		UIEventListener.Get(_close).onClick += (g)=>{
			ClosePavePanel ();
		};

		// The scale tween finishes in both directions; _FinishTween hides the background only
		// after a close.
		EventDelegate.Add(_panelTween.onFinished, _FinishTween);
	}

	public void OpenPavePanel(){
		if(_isOpenedPavePanel) return;
		_parentBgSp.alpha = 1f;
		_isOpenedPavePanel = true;
		_blackBgTween.Play(true);
		_panelTween.Play(true);
	}
	public void ClosePavePanel(){
		if(!_isOpenedPavePanel) return;
		_isOpenedPavePanel = false;
		_blackBgTween.Play(false);
		_panelTween.Play(false);
		CurrentPaveGroup._Instance.RestPaveCategory();
	}
	void _FinishTween(){
		if(_isOpenedPavePanel) return;
		_parentBgSp.alpha = 0f;
	}

	/// <summary>
	/// With the default values, 7 pavings at 3 per line give 3 rows, which is under the 4-line
	/// limit, so the height is 292 plus 3 cell heights; 4 or more rows use 1312.
	/// </summary>
	void _SetPaveBgSie(int paves){
		int lines = Mathf.CeilToInt((float)paves/(float)_grid.maxPerLine);
		int height = lines < _maxLine ? (int)(_defautHeight+_grid.cellHeight*lines) : _maxHeight;
		_parentBgSp.height = height;
	}

	public void InstPave(PavingCategoryItemModel paveCategory){
		ModelManager.GetPavingTypes(paveCategory, (list)=>{
			if(list == null || list.Count < 1){
				Debug.Log ("该产品没有铺贴样式");
				return;
			}
			_InstPave(list);
		});
	}

	void _InstPave(List<PavingTypeItemModel> list){
		int paveNum = _paveParent.childCount;
		int listNum = list.Count;
		_SetPaveBgSie(listNum);
		// Existing items are refilled in order and the extra ones hidden; otherwise the missing
		// items are created and wired to _ClickPave.
		if(paveNum >= listNum){
			for(int i=0;i<paveNum;i++){
				bool isListExist = i < listNum;
				_paveingItem[i].ShowVsHeid(isListExist);
				if(isListExist){
					_paveingItem[i].InfoSet(list[i]);
				}
			}
			_RestListPos();
			return;
		}
		for(int i=0;i<listNum;i++){
			if(i<paveNum){
				_paveingItem[i].ShowVsHeid(true);
				_paveingItem[i].InfoSet(list[i]);
				continue;
			}
			Paving item = _Inst();
			item.InfoSet(list[i]);
			_paveingItem.Add(item);
			item._selectDel = (pave)=>{
				_ClickPave(pave);
			};
		}
		_RestListPos();
	}

	//实例化铺贴样式
	Paving _Inst(){
		Paving item = Instantiate(_pavePrefab) as Paving;
		Transform t = item.transform;
		t.parent = _paveParent;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
		return item;
	}

	/// <summary>
	/// Zeroing the clip offset, the panel position and the SpringPanel target sends the scroll view
	/// back to its start after a refill.
	/// </summary>
	void _RestListPos(){
		_panel.clipOffset = Vector2.zero;
		_paveParent.parent.localPosition = Vector3.zero;
		_grid.repositionNow = true;
		_sPanel.target = Vector3.zero;
		_sPanel.enabled = true;
	}

	void _ClickPave(PavingTypeItemModel pave){
		Debug.Log("点击铺贴样式:"+pave.name);
		CurrentPaveGroup._Instance.CurrentPaveingSet(pave, false);
	}
}
