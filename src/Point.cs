/// <summary>
/// 大图拖动的方向
/// </summary>
public enum Point {
    None,
    Left,
    Right
}
