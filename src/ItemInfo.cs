using UnityEngine;

/// <summary>
/// 列表项的基类；有边框的子类重写 SetBorderColor 显示选中
/// </summary>
public class ItemInfo : MonoBehaviour
{
    public virtual void SetBorderColor()
    {
    }
}
