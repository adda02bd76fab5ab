/*
 * Single-button popup that fills the title, info text, count, icon and button label from a
 * PopupBoxData and closes through PopupBoxManager. Open queues the data and displays it unless an
 * entry is already showing. Closing clears isShowing and asks the manager for its next entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹出框窗口
/// </summary>
public class PopupBoxYesUI : PopupBoxUIBase
{
    /// <summary>
    /// Open enqueues one entry per call and Show dequeues one per call.
    /// </summary>
    private Queue<PopupBoxData> listQueue = new Queue<PopupBoxData>(); //窗口列表
    protected Image picIcon;
    protected Button btnYes;
    protected Text lblTitle;
    protected Text lblNum;
    protected Text lblInfo;
    protected Text lblBtnYesText;
    protected RawImage picRawIcon;
    private bool isShowing;

    protected override void InitView()
    {
        base.InitView();
        this._popupBoxType = PopupBoxType.Yes;
        this.picIcon = GetChildElement<Image>("picIcon");
        this.btnYes = GetChildElement<Button>("btnYes");
        this.lblInfo = GetChildElement<Text>("lblInfo");
        this.lblNum = GetChildElement<Text>("lblNum");
        this.lblTitle = GetChildElement<Text>("lblTitle"); 
        this.lblBtnYesText =GetChildElement<Text>("lblBtnYesText");
        this.picRawIcon = GetChildElement<RawImage>("picRawIcon");
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="data"></param>
    public override void Open(PopupBoxData data)
    { 
        base.Open(data);
        this.listQueue.Enqueue(data);
        if (!isShowing)
        {
            Show();
        }
    }

    private async void Show()
    {
        this.Show(true);
        isShowing = true;
        PopupBoxData data = this.listQueue.Dequeue();
        this.lblInfo.text = data.info; 
        // The count label appears only for positive counts: num 3 shows "X3", and 0 or less hides
        // it.
        this.lblNum.gameObject.SetActive(data.num > 0);
        if (data.num > 0)
        {
            this.lblNum.text = "X" + data.num;
        }

        this.lblTitle.text = data.title;
        if (string.IsNullOrEmpty(data.btnYesText))
        {
            lblBtnYesText.text = "确定";
        }
        else
        {
            lblBtnYesText.text = data.btnYesText;
        }
        // Icon rules: a raw texture hides the sprite image. Otherwise the sprite image shows the
        // given sprite, or else the sprite named iconName from the item atlas, or it is hidden
        // when neither is set.
        if (data.icon)
        {
            this.picIcon.gameObject.SetActive(!data.isRawIcon);
        }

        this.picRawIcon.gameObject.SetActive(data.isRawIcon);
        if (data.isRawIcon)
        {
            this.picRawIcon.texture = data.rawIcon;
        }
        else
        {
            this.picIcon.gameObject.SetActive(true);
            if (data.icon == null)
            {
                if (string.IsNullOrEmpty(data.iconName))
                {
                    this.picIcon.gameObject.SetActive(false);
                }
                else
                {
                    // This is awaited, so the rest of Show, including wiring the yes button, runs
                    // only after the atlas loads.
                    var atlas = await ResourcesManager.GetSpriteAtlas("Prefabs/GameItem/");
                    picIcon.sprite = atlas.GetSprite(data.iconName);
                }
            }
            else
            {
                picIcon.sprite = data.icon;
            }
        }
        //yes
        GameTool.SetBtnFunc(btnYes, () =>
        {
            // Runs the caller's callback before closing, the reverse of the cancel button's order.
            if (data.btnYesEvent != null)
            {
                data.btnYesEvent();
            }

            PopupBoxManager.Close(this._popupBoxType);
        });
    }
    
    protected override void Close(float time)
    { 
        // Cleared before ShowPopupBox runs, so a queued entry that reopens this same view is
        // displayed at once instead of being left in listQueue.
        this.isShowing = false;
        base.Close(time);
        PopupBoxManager.getInstance.ShowPopupBox();
    }
}
