/*
 * Shows the player actor's stats, remaining skill points and three skill point slots, with tabs
 * switching between the attribute group and the skill group. Skill point changes reach the count
 * label through the GameData event subscribed in InitView. The video button rolls a random reward,
 * shows it in a confirm popup, and grants it after the video through DoReward. UIPlayerInfoView
 * opens this view and calls PlayAnimations on its first skill tab per opening.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DOTweenAnimation = DG.Tweening.DOTweenAnimation;
using Random = UnityEngine.Random;

public class UISkillView : UIBase
{
    //玩家生命
    [UIItem("lblHpValue")] private Text lblHpValue;

    //玩家精力
    [UIItem("lblEnergyValue")] private Text lblEnergyValue;

    //玩家攻击力
    [UIItem("lblAttackValue")] private Text lblAttackValue;

    //玩家攻击速度
    [UIItem("lblAttackSpeedValue")] private Text lblAttackSpeedValue;

    //技能点数量
    [UIItem("lblSkillPointCount")] private Text lblSkillPointCount;

    [UIItem("picAnimal")] DragAnimal picAnimal; //动画

    [UIItem("btnVideo")] //观看视频
    private Button btnVideo;


    /// <summary>
    /// Filled in InitView from children SkillPoint (1) to SkillPoint (3).
    /// </summary>
    private UISkillPointItem[] skillPointItems = new UISkillPointItem[3]; //技能点容器

    //属性技能Toggle
    [UIItem("togAttribute")]
    Toggle togAttribute;

    [UIItem("togSkill")]
    Toggle togSkill;

    [UIItem("GroupAttributeView")]
    private Transform GroupAttributeView;

    [UIItem("GroupSkillView")]
    UIGroupSkillView GroupSkillView;
    [UIItem("picDragIcon")]
    DragIcon picDragIcon;
    /// <summary>
    /// Rolled in OnBtnVideoClick and kept so the amount granted after the video is the one shown in
    /// the popup.
    /// </summary>
    int reward;

    public DragIcon GetDragIcon()
    {
        return picDragIcon;
    }
    
    public UIGroupSkillView GetGroupSkillView()
    {
        return GroupSkillView;
    }

    /// <summary>
    /// Tweens replayed by PlayAnimations and reset by RewindAnimations.
    /// </summary>
    public List<DOTweenAnimation> listAnimation = new List<DOTweenAnimation>();
    
    protected override void InitView()
    {
        base.InitView();
        //获得技能点数相关组件
        for (int i = 0; i < skillPointItems.Length; i++)
        {
            skillPointItems[i] = GetChildElement<UISkillPointItem>($"SkillPoint ({i + 1})");
        }

        // The drag icon starts hidden.
        picDragIcon.gameObject.SetActive(false);
        GameTool.SetBtnFunc(btnVideo, OnBtnVideoClick);
        togAttribute.onValueChanged.AddListener(OnTogAttributeChanged);
        togSkill.onValueChanged.AddListener(OnTogSkillChanged);
        GameData.ActionOnSkillPointChange += GameDataOnActionOnSkillPointChange;
    }

    private void OnTogSkillChanged(bool isSelect)
    {
        if (isSelect)
        {
            SDKManager.LogEvent(PointName.EnterSkillView);
        }
        GroupSkillView.Show(isSelect);
    }

    private void OnTogAttributeChanged(bool isSelect)
    {
        if (isSelect)
        {
            SDKManager.LogEvent(PointName.EnterAttributeView);
        }
        GroupAttributeView.gameObject.SetActive(isSelect);
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        // Selecting the attribute tab on each open makes it the default page.
        togAttribute.isOn = true;
        UIManager.getInstance.Close<UIGamePlayView>();
        RefreshView();
        picAnimal.LoadShow(GameManager.Instance.Player.Actor.DataTemp);
        
        // If the player info panel exists but is inactive, this view closes itself right after
        // opening.
        var playerInfoView = UIManager.getInstance.GetView<UIPlayerInfoView>();
        if (playerInfoView != null)
        {
            if (!playerInfoView.gameObject.activeSelf)
            {
                Close();
            }
        }
    }

    public void PlayAnimations()
    {
        foreach (var item in listAnimation)
        {
            // DORestart replays each tween from its start.
            item.DORestart();
        }
    }

    public void RewindAnimations()
    {
        foreach (var item in listAnimation)
        {
            item.DORewind();
        }
    }
    
    public void RefreshView()
    {
        lblHpValue.text = $"生命上限 : {GameManager.Instance.Player.Actor.MaxHp}";
        lblEnergyValue.text = $"精力上限 : {GameManager.Instance.Player.Actor.MaxEnergy}";
        lblAttackValue.text = $"攻击力 : {GameManager.Instance.Player.Actor.Attack}";
        lblAttackSpeedValue.text = $"攻击速度 : {GameManager.Instance.Player.Actor.AttackSpeed}";
        lblSkillPointCount.text = $"剩余技能点数:{GameManager.Instance.GameData.SkillPoint}";
        RefrshSkillItem();
    }

    private void RefrshSkillItem()
    {
        // Fills slots in the enumeration order of dicSkillLevel, one slot per entry, so the
        // dictionary may hold at most three entries, the size of skillPointItems.
        var player = GameManager.Instance.Player.Actor as Actor_Player;
        int index = 0;
        foreach (var item in player.dicSkillLevel)
        {
            skillPointItems[index].RefreshItem(DataModuleManger.GetDataModule<SkillDataModule>().GetData(item.Key),
                item.Value); 
            index++;
        }
    }

    private void GameDataOnActionOnSkillPointChange()
    {
        lblSkillPointCount.text = $"剩余技能点数:{GameManager.Instance.GameData.SkillPoint}";
    }

    private void OnBtnVideoClick()
    {
        // With integer arguments Unity's Random.Range excludes the maximum: bounds 1 and 4 give 1,
        // 2 or 3.
        reward = Random.Range(GameConfig.VideoRewardSkillPointNum[0], GameConfig.VideoRewardSkillPointNum[1]);
        PopupBoxManager.Show(new PopupBoxData()
        {
            PopupBoxType = PopupBoxType.YesOrNo,
            title = "提示",
            num=reward,
            info = "观看视频获得技能点",
            btnNoText = "不了，谢谢",
            btnYesText = "领取",
            btnYesEvent = () =>
            {
                SDKManager.ShowVideo(ADTrigger.SkillPoint, DoReward);
            }
        });
        
    }

    private void DoReward()
    {
        // Grants the stored reward, then redraws the slot items.
        GameManager.Instance.GameData.OnAddSkillPoint(reward);
        RefrshSkillItem();
    }
}
