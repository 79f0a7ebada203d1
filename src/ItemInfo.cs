using UnityEngine;

/// <summary>
/// 列表项的基类：点击时标出选中
/// </summary>
public class ItemInfo : MonoBehaviour {
    public virtual void SetBorderColor() {
    }
}
