/*
 * Extends the single-button popup with a cancel button whose label and callback come from the same
 * PopupBoxData.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 带取消的确认窗口
/// </summary>
public class PopupBoxYesOrNoUI : PopupBoxYesUI
{
    protected Text lblBtnNoText;
    protected Button btnNo;
    
    protected override void InitView()
    {
        base.InitView();
        this.lblBtnNoText = GetChildElement<Text>("lblBtnNoText");
        this.btnNo = GetChildElement<Button>("btnNo");
        // Set after base.InitView, which sets Yes, so both buttons close the YesOrNo view.
        this._popupBoxType = PopupBoxType.YesOrNo;
    }
    
    /// <summary>
    /// 打开
    /// </summary>
    /// <param name="data"></param>
    public override void Open(PopupBoxData data)
    {
        base.Open(data);
        if (string.IsNullOrEmpty(data.btnNoText))
        {
            lblBtnNoText.text = "取消";
        }
        else
        {
            lblBtnNoText.text = data.btnNoText;
        }
       
        // Closes the popup first and then runs the caller's cancel callback, if any.
        GameTool.SetBtnFunc(btnNo, () =>
        { 
            PopupBoxManager.Close(_popupBoxType); 
            if (data.btnNoEvent != null)
            {
                data.btnNoEvent();
            }
        });
    }
}
