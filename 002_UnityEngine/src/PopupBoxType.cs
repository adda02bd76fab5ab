/// <summary>
/// 弹窗类型
/// </summary>
public enum PopupBoxType
{
    /// <summary>
    /// Yes is 0, so a default PopupBoxData opens as a Yes box.
    /// </summary>
    Yes,
    YesOrNo,
}
