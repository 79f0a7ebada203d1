/*
 * Pop-up panel that lists the seams and materials held by FullShotViewModel._instance. Start
 * caches the transform and both UIGrids and hooks the close button, so Open must not run before
 * Start. Open plays scale, alpha and position tweens from the caller's point, then fills the seam
 * list after 0.1 s and the material list after 0.2 s. Each fill reuses existing child rows, hides
 * surplus ones and instantiates prefabs only for the shortfall. _isOpen stops repeated open or
 * close calls from replaying the tweens.
 */
using UnityEngine;
using com.sytelor;

public class FullShotMaterialList : MonoBehaviour {
	//控制打开关闭的组件
	[SerializeField]
	private TweenAlpha _tweenA;
	[SerializeField]
	private TweenScale _tweenS;
	[SerializeField]
	private TweenPosition _tweenPos;
	//关闭按钮
	[SerializeField]
	private GameObject _close;
	[SerializeField]
	private UITable _listTable;
	[SerializeField]
	private UIPanel _panel;
	private Transform _trans;
	//是否已打开
	private bool _isOpen = false;

	//实例化砖缝列表组件
	[Header("实例化材料砖缝列表")]
	[SerializeField]
	private FullShotSeam _seamPrefab;
	//父级位置
	[SerializeField]
	private Transform _seamParent;
	[SerializeField]
	private GameObject _seamListParent;
	private UIGrid _seamGrid;
	//实例化产品块组件
	[Header("实例化材料产品列表")]
	[SerializeField]
	private FullShotProduct _productPrefab;
	//父级位置
	[SerializeField]
	private Transform _parent;
	[SerializeField]
	private GameObject _productListParnt;
	private UIGrid _grid;

	void Start () {
		_trans = transform;
		_GetSeamCompoment ();
        _GetCompoment ();
		UIEventListener.Get (_close).onClick += (GameObject g) => {
			_OnClose();
		};
	}

	//打开列表
	public void Open(Transform trans = null){
		if (_isOpen) return;
		_isOpen = true;
		_trans.localScale = Vector3.one*0.1f;
		_tweenS.from = Vector3.one*0.1f;
		_tweenS.Play (true);
		_tweenA.ResetToBeginning ();
		_tweenA.Play (true);
		Vector3 v3 = Vector3.zero;
		if (null != trans) {
			// The tween starts where the given transform is, converted into the parent's local
			// space because TweenPosition works in local coordinates; with no transform it starts
			// at the parent's origin.
			v3 = _trans.parent.InverseTransformPoint (trans.position);
		}
		_tweenPos.from = v3;
		_tweenPos.ResetToBeginning ();
		_tweenPos.Play (true);
		// Invoke finds these methods by their string names, so renaming them breaks the refresh
		// without a compile error.
		Invoke ("_InitSeamList", 0.1f);
		Invoke ("_InitList", 0.2f);
	}

	//关闭列表
	void _OnClose(){
		if (!_isOpen) return;
		_isOpen = false;
		// Closing plays the scale tween backwards toward a start of 0.6 rather than the 0.1 used
		// on open.
		_tweenS.from = Vector3.one * 0.6f;
		_tweenS.Play (false);
		_tweenA.Play (false);
	}
	void _GetSeamCompoment()
    {
		_seamGrid = _seamParent.GetComponent<UIGrid> ();
	}

	//砖缝视图初始化
	void _InitSeamList(){
		var seamList = FullShotViewModel._instance._seamData;
		if (seamList == null || seamList.Count < 1) {
			_seamListParent.SetActive (false);
			return;
		}
		_seamListParent.SetActive (true);
		int length = seamList.Count;//砖缝数量
		int childCount = _seamParent.childCount;
		// Example: with 5 rows and 3 seams, rows 0–2 are shown and filled and rows 3–4 are hidden;
		// with 2 rows and 3 seams, both rows are refilled and one more is instantiated.
		if (childCount >= length) {
			for (int i = 0; i < childCount; i++) {
				if (i < length) {
					_seamParent.GetChild (i).gameObject.SetActive (true);
                    _seamParent.GetChild (i).GetComponent<FullShotSeam>().InfoSet(seamList[i]);
                }
                else{
					_seamParent.GetChild (i).gameObject.SetActive (false);
				}
			}
		}
        else{
			for (int i = 0; i < length; i++) {
				if (i < childCount) {
					_seamParent.GetChild (i).gameObject.SetActive (true);
                    _seamParent.GetChild (i).GetComponent<FullShotSeam>().InfoSet(seamList[i]);
				}
                else{
                    InstSeam().InfoSet(seamList[i]);
				}
			}
		}
		// After the rows change, the grid and the outer table are laid out again and the clipped
		// panel is scrolled back to its top.
		_seamGrid.Reposition ();
		_panel.clipOffset = Vector2.zero;
		_panel.transform.localPosition = Vector3.zero;
		_listTable.Reposition ();
	}

	FullShotSeam InstSeam(){
		FullShotSeam fs = Instantiate (_seamPrefab) as FullShotSeam;
		Transform ptrans = fs.transform;
		// Setting parent keeps the world transform, so scale and position are reset into the
		// grid's local space before Reposition places the row.
		ptrans.parent = _seamParent;
		ptrans.localScale = Vector3.one;
		ptrans.localPosition = Vector3.zero;
		return fs;
	}

	void _GetCompoment()
    {
		_grid = _parent.GetComponent<UIGrid> ();
	}
	//材料块视图初始化
	void _InitList(){
		var materialList = FullShotViewModel._instance._materialData;
		if (materialList == null || materialList.Count < 1) {
			_productListParnt.SetActive (false);
			return;
		}
		_productListParnt.SetActive (true);
		int length = materialList.Count;//材料数量
		int childCount = _parent.childCount;
		if (childCount >= length) {
			for (int i = 0; i < childCount; i++) {
				if (i < length) {
					_parent.GetChild (i).gameObject.SetActive (true);
                    _parent.GetChild (i).GetComponent<FullShotProduct>().InfoSet(materialList[i]);
                }
                else{
					_parent.GetChild (i).gameObject.SetActive (false);
				}
			}
		}
        else{
			for (int i = 0; i < length; i++) {
				if (i < childCount) {
					_parent.GetChild (i).gameObject.SetActive (true);
                    _parent.GetChild (i).GetComponent<FullShotProduct>().InfoSet(materialList[i]);
				}
                else{
                    Inst().InfoSet(materialList[i]);
				}
			}
		}
		_grid.Reposition ();
		_panel.clipOffset = Vector2.zero;
		_panel.transform.localPosition = Vector3.zero;
		_listTable.Reposition ();
	}

	FullShotProduct Inst(){
		FullShotProduct fs = Instantiate (_productPrefab) as FullShotProduct;
		Transform ptrans = fs.transform;
		ptrans.parent = _parent;
		ptrans.localScale = Vector3.one;
		ptrans.localPosition = Vector3.zero;
		return fs;
	}
}
