/// <summary>
/// 弹窗界面基础类
/// </summary>
public class PopupBoxUIBase : UIBase
{
    /// <summary>
    /// 弹窗类型
    /// </summary>
    protected PopupBoxType _popupBoxType;

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="data"></param>
    public virtual void Open(PopupBoxData data)
    {
        // Activates the view and runs UIBase.Open. The data is left for subclasses to fill in.
        this.Show(true);
        base.Open();
    }
}
