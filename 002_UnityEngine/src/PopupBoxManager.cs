/*
 * Queues confirmation popups and shows them one at a time inside a shared root view, and also
 * shows a floating text tip. Show appends the data to listData, opens PopupBoxRoot through
 * UIManager and calls ShowPopupBox. ShowPopupBox takes the oldest entry, loads the Yes or YesOrNo
 * view on first use and hands it the data. A button click calls Close, which clears isOpen and
 * hides that view; the view's close override then calls ShowPopupBox again, so the next entry
 * appears.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹出窗口管理器
/// </summary>
public class PopupBoxManager : SingleBase<PopupBoxManager>
{
    /// <summary>
    /// Set by Show and ShowTip from UIManager.Open, and null until one of them finishes its await;
    /// Close checks it for that reason.
    /// </summary>
    private PopupBoxRoot _popupBoxRoot; //弹出框根节点
    private PopupBoxYesUI _popupBoxYesUi; //确定框
    private PopupBoxYesOrNoUI _popupBoxYesOrNoUi; //确定取消弹出框
    private PopupBoxTipUI _popupBoxTips; //文字弹出框
    private PopupBoxRoot PopupBoxRoot
    {
        get
        {
            return _popupBoxRoot;
        }
    }
    
    /// <summary>
    /// 显示弹出框
    /// </summary>
    /// <param name="data"></param>
    public static async void Show(PopupBoxData data)
    {
        // Enqueued first: a call made while the root is still loading skips the block below, but
        // its data stays in the list and is shown after the earlier entries.
        PopupBoxManager.getInstance.listData.Add(data);
        if (!isInit)
        {
            // Set only for the length of the await, so overlapping calls don't each open the root;
            // a later Show reopens it, and ShowPopupBox then does nothing while a box is open.
            isInit = true;
            PopupBoxManager.getInstance._popupBoxRoot = await UIManager.getInstance.Open<PopupBoxRoot>();
            PopupBoxManager.getInstance._popupBoxRoot.transform.SetAsLastSibling();
            PopupBoxManager.getInstance.ShowPopupBox();
            isInit = false;
        }
    }

    /// <summary>
    /// 显示弹出框
    /// </summary>
    /// <param name="text"></param>
    public static async void ShowTip(string text)
    {
        PopupBoxManager.getInstance._popupBoxRoot = await UIManager.getInstance.Open<PopupBoxRoot>();
        PopupBoxManager.getInstance._popupBoxRoot.transform.SetAsLastSibling();
        PopupBoxManager.getInstance.ShowTips(text);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="type">弹出框类型</param>
    public static void Close(PopupBoxType type)
    {
        // Nothing to close if neither Show nor ShowTip has opened the root yet.
        if (PopupBoxManager.getInstance.PopupBoxRoot == null)
        {
            return;
        }

        PopupBoxManager.getInstance.ClosePopupBox(type);
    }
    
    /// <summary>
    /// 弹出消息
    /// </summary>
    /// <param name="text"></param>
    private async void ShowTips(string text)
    {
        if (_popupBoxTips == null)
        {
            // Loaded once and reused; isZero false keeps the tip prefab's own size instead of
            // zeroing sizeDelta.
            this._popupBoxTips = await UIManager.getInstance.LoadView<PopupBoxTipUI>(this.PopupBoxRoot.transform, false);
        }
        _popupBoxTips.transform.localPosition = Vector3.up*400;
        _popupBoxTips.Open(text);
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    public async void ShowPopupBox()
    {
        if (listData.Count > 0 && !isOpen)
        {
            // Marked open before any await, so a second call while the view loads dequeues
            // nothing. Example: with queue [A, B], A is shown and B waits until A's view closes.
            isOpen = true;
            PopupBoxData data =  listData[0]; 
            listData.RemoveAt(0);

            switch (data.PopupBoxType)
            {
                case PopupBoxType.Yes: //确定弹出框
                    if (_popupBoxYesUi == null)
                    { 
                        _popupBoxYesUi = await UIManager.getInstance.LoadView<PopupBoxYesUI>(this.PopupBoxRoot.transform);
                    }
                    _popupBoxYesUi.Open(data);

                    break;
                case PopupBoxType.YesOrNo: //确定取消弹出框
                    if (_popupBoxYesOrNoUi == null)
                    {
                        _popupBoxYesOrNoUi = await UIManager.getInstance.LoadView<PopupBoxYesOrNoUI>(this.PopupBoxRoot.transform);
                    }
                    _popupBoxYesOrNoUi.Open(data);
                    break;
            } 
        } 
    }

    protected List<PopupBoxData> listData = new List<PopupBoxData>(); //弹出列表
    protected static bool isInit;

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="type">弹出框类型</param>
    private void ClosePopupBox(PopupBoxType type)
    {
        // Cleared before hiding, because hiding runs PopupBoxYesUI.Close, which calls ShowPopupBox
        // for the next entry; that call would be skipped while isOpen is true.
        isOpen = false;

        switch (type)
        {
            case PopupBoxType.Yes:
                if (_popupBoxYesUi != null)
                {
                    UIManager.getInstance.Close<PopupBoxYesUI>();
                }
                break;
            case PopupBoxType.YesOrNo:
                if (_popupBoxYesOrNoUi != null)
                {
                    UIManager.getInstance.Close<PopupBoxYesOrNoUI>();
                }
                break;
        }
    }

    private bool isOpen;
}
