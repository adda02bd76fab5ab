/*
 * Show opens the box with trigger, onDone and skill in that order, and Open reads them back by
 * position and sets the title. Both the video and close buttons end in OnBtnCloseClick, which
 * closes the box and runs onDone.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// Box offering a video at a moment of play (level-up, skill level-up, death); watching or closing it goes on with the game.
/// </summary>
public class UIAdTriggerBoxView : UIBase
{
    [UIItem("lblTitle")] private Text lblTitle;
    [UIItem("lblInfo")] private Text lblInfo;
    [UIItem("btnVideo")] private Button btnVideo;
    [UIItem("btnClose")] private Button btnClose;

    private ADTrigger trigger;
    private Action onDone;

    public static async void Show(ADTrigger trigger, Action onDone = null, int num = 0, SkillDataItem skillDataItem = null)
    {
        await UIManager.getInstance.Open<UIAdTriggerBoxView>(trigger, onDone, skillDataItem);
    }

    protected override void InitView()
    {
        base.InitView();
        GameTool.SetBtnFunc(btnVideo, OnBtnVideoClick);
        GameTool.SetBtnFunc(btnClose, OnBtnCloseClick);
    }

    protected override void Open(params object[] values)
    {
        trigger = (ADTrigger)values[0];
        onDone = values[1] as Action;
        var skill = values[2] as SkillDataItem;
        // Moves the box to the end of its parent so it draws over its sibling views.
        transform.SetAsLastSibling();
        switch (trigger)
        {
            case ADTrigger.LevelUp:
                lblTitle.text = "恭喜升级！";
                break;
            case ADTrigger.SkillPointLevelUp:
                // A missing skill leaves the name empty after the colon.
                lblTitle.text = "技能升级：" + skill?.DataTemp.Name;
                break;
            case ADTrigger.ActorDie:
                lblTitle.text = "你被击败了";
                break;
        }
        lblInfo.text = "观看视频继续游戏";
    }

    private void OnBtnVideoClick()
    {
        SDKManager.ShowVideo(trigger, OnBtnCloseClick);
    }

    private void OnBtnCloseClick()
    {
        Close(0);
        // onDone is cleared before it runs, so a second close does not repeat it.
        var done = onDone;
        onDone = null;
        done?.Invoke();
    }
}
