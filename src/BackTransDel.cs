using UnityEngine;

/// <summary>
/// 从大图回到小图列表：按数据下标找到列表中的项
/// </summary>
public delegate Transform BackTransDel(int index);
