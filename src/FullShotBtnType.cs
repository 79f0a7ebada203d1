/// <summary>
/// 全景菜单的筛选类别：空间或风格
/// </summary>
public enum FullShotBtnType {
    Space,
    Style
}
