/// <summary>
/// 交互界面的按钮，即 MyButton
/// </summary>
public class CustomButton : MyButton {
}
