/*
 * Player actor; Json.NET serializes only its members marked JsonProperty, which here are the skill
 * levels, owned skins and equipped skin. The data constructor gives each skill in the data record
 * level 1 and grants the default skin with its attribute bonus. Skill upgrades spend skill points
 * and add the change in skill value as an attribute. Equipping a skin swaps the old skin's bonuses
 * for the new one's.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
public class Actor_Player : Actor
{
    //技能等级信息
    [JsonProperty] public Dictionary<int, int> dicSkillLevel = new Dictionary<int, int>();
    //拥有的皮肤
    [JsonProperty] public List<int> ListSkin = new List<int>();

    //使用中的皮肤 1默认皮肤
    [JsonProperty] private int EquipSkinID = 1;

    public Actor_Player(ActorDataItem dataTemp, ActorType actorType)
    {
        SetDataTemp(dataTemp, actorType);
        // SkillId is comma-separated and empty entries are skipped, so "101,102," gives skills 101
        // and 102 at level 1. A non-numeric entry makes int.Parse throw.
        string[] splits = dataTemp.SkillId.Split(',');
        for (int i = 0; i < splits.Length; i++)
        {
            if (!string.IsNullOrEmpty(splits[i]))
            {
                dicSkillLevel[int.Parse(splits[i])] = 1;
            }
        }

        // Skin 1 is the default skin and already the equipped one; its attribute bonus is applied
        // here once.
        if (!ListSkin.Contains(1))
        {
            ListSkin.Add(1);
            foreach (var item in DataModuleManger.GetDataModule<ActorSkinDataModule>().GetData(DataTemp.ID, 1).DicAddAttribute)
            {
                AddAttribute(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Runs none of the skill or skin setup; fields keep their initializers.
    /// </summary>
    public Actor_Player()
    {
        
    }

    public override void SetDataTemp(ActorDataItem dataTemp, ActorType actorType, int hpValue = -1)
    {
        base.SetDataTemp(dataTemp, actorType);
    }

    public int CurSkillLevel(int id)
    {
        // Throws KeyNotFoundException for a skill the player does not have.
        return dicSkillLevel[id];
    }

    protected override void OnLevelUp()
    {
        base.OnLevelUp();
        SingletonMono<GameManager>.Instance.GameData.OnAddSkillPoint(5);
    }

    /// <summary>
    /// 是否能技能升级
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsCanSkillLevelUp(int id)
    {
        SkillLevelInfoData data = DataModuleManger.GetDataModule<SkillDataModule>().GetData(id).GetLevelData(CurSkillLevel(id));
        if (data == null)
        {
            return false;
        }
        // A skill may be raised only while it is less than two levels above the player. At player
        // level 5, a skill at level 6 can still be upgraded and one at 7 cannot.
        bool isCanLvUpByLevel =  dicSkillLevel[id] - Level < 2;
        bool isCanLvUpByCost = SingletonMono<GameManager>.Instance.GameData.SkillPoint >= data.DataTemp.LevelUpCost;
        // Only one tip is shown, and the level limit takes precedence over missing points.
        if (!isCanLvUpByLevel)
        {
            PopupBoxManager.ShowTip("技能等级无法超过您的等级2级！");
        }
        else if (!isCanLvUpByCost)
        {
            PopupBoxManager.ShowTip("技能点数不足！");
        }
        return isCanLvUpByLevel && isCanLvUpByCost;
    }

    /// <summary>
    /// 技能升级
    /// </summary>
    public bool OnSkillLevelUp(int id)
    {
        if (!IsCanSkillLevelUp(id)) return false;
        SkillDataItem skillItem = DataModuleManger.GetDataModule<SkillDataModule>().GetData(id);
        if (!skillItem.IsCanLevelUp(CurSkillLevel(id)))
        {
            return false;
        }

        var skillData = skillItem.GetLevelData(CurSkillLevel(id));
        
        // The cost charged is that of the current level, read before the level is raised.
        SingletonMono<GameManager>.Instance.GameData.OnAddSkillPoint(-skillData.DataTemp.LevelUpCost);

        var lastV = skillData.DataTemp.SkillValue;
        //升级
        dicSkillLevel[id] += 1;
        
        var curV = skillItem.GetLevelData(CurSkillLevel(id)).DataTemp.SkillValue;
        // Only the difference is added, since the previous level's value is already applied: going
        // from SkillValue 10 to 15 adds 5.
        AddAttribute(skillItem.AttributeType, curV-lastV);
        return true;
    }

    //===============皮肤==================

    /// <summary>
    /// 是否拥有皮肤
    /// </summary>
    /// <param name="skinId"></param>
    /// <returns></returns>
    public bool IsHaveSkin(int skinId)
    {
        return ListSkin.Contains(skinId);
    }

    public event System.Action<int> ActionOnAddSkin;

    /// <summary>
    /// 获得皮肤
    /// </summary>
    /// <param name="skinId"></param>
    public void OnSkinUnlock(int skinId)
    {
        // Duplicate unlocks return early, so neither the analytics event nor ActionOnAddSkin fires
        // twice.
        if (IsHaveSkin(skinId))
        {
            return;
        }

        SDKManager.LogEvent(PointName.UnlockSkin, skinId.ToString());
        ListSkin.Add(skinId);
        ActionOnAddSkin?.Invoke(skinId);
    }

    /// <summary>
    /// Re-equipping the current skin removes and re-adds the same bonuses, a net change of zero.
    /// </summary>
    public void OnEquipSkin(ActorSkinDataItem skinData)
    {
        //卸载原先的加成(不去判断条件了)
        foreach (var item in DataModuleManger.GetDataModule<ActorSkinDataModule>().GetData(DataTemp.ID, EquipSkinID).DicAddAttribute)
        {
            AddAttribute(item.Key, -item.Value);
        }
        //添加新的加成
        foreach (var item in skinData.DicAddAttribute)
        {
            AddAttribute(item.Key, item.Value);
        }

        this.EquipSkinID = skinData.DataTemp.ID;
    }

    public int GetEquipSkinId => EquipSkinID;
}
