using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// Base for the tablet and phone pave views; most members are empty virtuals so callers can hold
/// either platform view through this type.
/// </summary>
public class PaveView_Pave : MonoBehaviour
{
	/// <summary>
	/// Last awakened view wins; cleared on destroy, so callers must null-check while no view is
	/// alive.
	/// </summary>
	public static PaveView_Pave Instance;

	private PavingTypeItemModel _qdPave;
	private PavingTypeItemModel _hpPave;
	private PavingTypeItemModel _mSinglePave;
	private PavingTypeItemModel _ljPave;
	private PavingTypeItemModel _bjPave;
	private PavingTypeItemModel _yjPave;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	#region 铺贴样式模型
	/// <summary>
	/// QD铺贴样式
	/// </summary>
	public PavingTypeItemModel _QDPave
	{
		get { return _qdPave; }
		set { _qdPave = value; }
	}
	/// <summary>
	/// HP铺贴样式
	/// </summary>
	public PavingTypeItemModel _HPPave
	{
		get { return _hpPave; }
		set { _hpPave = value; }
	}
	/// <summary>
	/// 单铺样式
	/// </summary>
	public PavingTypeItemModel _SinglePave
	{
		get { return _mSinglePave; }
		set { _mSinglePave = value; }
	}
	/// <summary>
	/// LJ铺贴样式
	/// </summary>
	public PavingTypeItemModel _LJPave
	{
		get { return _ljPave; }
		set { _ljPave = value; }
	}
	/// <summary>
	/// BJ铺贴样式
	/// </summary>
	public PavingTypeItemModel _BJPave
	{
		get { return _bjPave; }
		set { _bjPave = value; }
	}
	/// <summary>
	/// YJ铺贴样式
	/// </summary>
	public PavingTypeItemModel _YJPave
	{
		get { return _yjPave; }
		set { _yjPave = value; }
	}
	#endregion
	/// <summary>
	/// 选择QD铺贴
	/// </summary>
	public virtual void SelectQDPave()
	{ }
	/// <summary>
	/// 选择HP铺贴
	/// </summary>
	public virtual void Select_HPPave()
	{ }
	/// <summary>
	/// LJ
	/// </summary>
	public virtual void Select_LJPave()
	{ }
	/// <summary>
	/// BJ
	/// </summary>
	public virtual void Select_BJPave()
	{ }
	/// <summary>
	/// YJ
	/// </summary>
	public virtual void Select_YJPave()
	{ }
	/// <summary>
	/// 没有铺贴样式
	/// </summary>
	public virtual void NoPave()
	{ }
	/// <summary>
	/// 打开全屏按钮
	/// </summary>
	public virtual void OpenFullScreen()
	{ }
	/// <summary>
	/// 关闭全屏按钮
	/// </summary>
	public virtual void CloseFullScreen()
	{ }
	/// <summary>
	/// 关闭铺贴分类
	/// </summary>
	public virtual void ClosePaveType()
	{ }
	/// <summary>
	/// 初始化QD铺贴样式
	/// </summary>
	/// <param name="paveDic"></param>
	/// <returns></returns>
	public virtual PavingTypeItemModel InstQDPave(Dictionary<string, List<PavingTypeItemModel>> paveDic)
	{
		// Base version builds nothing and always returns null; only overrides can return a model.
		return null;
	}
	/// <summary>
	/// 初始化HP铺贴样式
	/// </summary>
	/// <param name="paveDic"></param>
	public virtual void InstHpPave(Dictionary<string, List<PavingTypeItemModel>> paveDic)
	{ }
	/// <summary>
	/// 初始化单铺样式
	/// </summary>
	/// <param name="paveDic"></param>
	public virtual void InstSinglePave(Dictionary<string, List<PavingTypeItemModel>> paveDic)
	{ }
	/// <summary>
	/// 获取铺贴样式主方法
	/// </summary>
	/// <param name="productModel"></param>
	public virtual void GetPave(GoodsCommonItemModel productModel)
	{
		// Reaching the base version logs an error, so each platform view is expected to override
		// this.
		Debug.LogError("=============");
	}
	/// <summary>
	/// 关闭铺贴样式按钮组
	/// </summary>
	public virtual void ClosePaveGroup()
	{ }
}
