/*
 * A skill-level row. RefreshItem shows the skill name, its level, a fill bar from the level's
 * SkillValue and the upgrade cost, colouring the cost and showing a red point by whether the
 * player has enough skill points. The button asks the player actor to level the skill. On success
 * it refreshes the player info view, the skill view, this row and an ad trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillPointItem : UIBase
{
    /// <summary>
    /// 技能名称
    /// </summary>
    [UIItem("lblSkillName")]
    private Text lblSkillName;
    
    /// <summary>
    /// 技能Sprite
    /// </summary>
    [UIItem("picSkillValueSlider")]
    private Image picSkillValueSlider;
        
    /// <summary>
    /// Lv.2
    /// </summary>
    [UIItem("lblSkillLevel")]
    private Text lblSkillLevel;

    /// <summary>
    /// 增加技能等级
    /// </summary>
    [UIItem("btnSkillLevelUp")]
    private Button btnSkillLevelUp;

    /// <summary>
    /// 升级所需Cost
    /// </summary>
    [UIItem("lblLevelUpCost")]
    private Text lblLevelUpCost;

    Actor_Player player;
    /// <summary>
    /// 当前技能数据
    /// </summary>
    private SkillDataItem skillDataItem;

    /// <summary>
    /// 当前的等级
    /// </summary>
    private int level;
    
    protected override void InitView()
    {
        base.InitView();
        GameTool.SetBtnFunc(btnSkillLevelUp, OnBtnSkillLevelUpClick);
        player = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player;
    }

    [UIItem("RedPoint")]
    private Transform RedPoint;

    public void RefreshItem(SkillDataItem skillDataItem, int level)
    {
        this.skillDataItem = skillDataItem;
        this.level = level;
        lblSkillName.text = skillDataItem.DataTemp.Name;
        lblSkillLevel.text = string.Format($"Lv.{level}");

        // SkillValue is read as a percent, so 40 gives a fill of 0.4; dividing by 100f avoids
        // integer division.
        picSkillValueSlider.fillAmount = skillDataItem.GetLevelData(level).DataTemp.SkillValue/100f;
        int cost = skillDataItem.GetLevelData(level).DataTemp.LevelUpCost;
        // Points equal to the cost count as enough, showing the cost in white and the red point.
        if (SingletonMono<GameManager>.Instance.GameData.SkillPoint >= cost)
        {
            lblLevelUpCost.text = string.Format($"升级所需点数:<color=white>{cost}</color>");
            RedPoint.gameObject.SetActive(true);
        }
        else
        {
            lblLevelUpCost.text = string.Format($"升级所需点数:<color=red>{cost}</color>");
            RedPoint.gameObject.SetActive(false);
        }
    }

    private void OnBtnSkillLevelUpClick()
    {
        if (player.OnSkillLevelUp(skillDataItem.DataTemp.ID))
        {
            UIManager.getInstance.GetView<UIPlayerInfoView>().RefreshView();
            SingleBase<UIManager>.getInstance.GetView<UISkillView>().RefreshView();
            // Redraws with the level last passed to RefreshItem.
            RefreshItem(skillDataItem, level);
            UIAdTriggerBoxView.Show(ADTrigger.SkillPointLevelUp, null, 0, skillDataItem);
        }
    }
}
