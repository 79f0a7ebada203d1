/// <summary>
/// 面板相对中间的位置
/// </summary>
public enum TweenPosEnum {
    Left,
    Center,
    Right
}
