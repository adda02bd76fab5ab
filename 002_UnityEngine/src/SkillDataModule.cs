using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// 技能数据模块: attribute skills raised with skill points. Skill_LevelInfo has no skill column,
/// so its ID is skill id * 100 + Level.
/// </summary>
public class SkillDataModule : DataModuleBase<SkillDataModule, Skill_Item, SkillDataItem>
{
    public SkillDataModule() : base(DataModuleManger.localModelManager.GetSkill_ItemModelInstance().GetAllElements())
    {
        for (int i = 0; i < listData.Count; i++)
        {
            this.dicData[listData[i].DataTemp.ID] = listData[i];
        }
        foreach (Skill_LevelInfo row in DataModuleManger.localModelManager.GetSkill_LevelInfoModelInstance().GetAllElements())
        {
            this.dicData[row.ID / 100].dicLevelData[row.Level] = new SkillLevelInfoData(row);
        }
    }

    public SkillDataItem GetData(int id)
    {
        this.dicData.TryGetValue(id, out SkillDataItem item);
        return item;
    }
}

/// <summary>
/// 技能数据: SkillType holds the AttributeType the skill raises.
/// </summary>
public class SkillDataItem : DataItemBase<Skill_Item>
{
    public Dictionary<int, SkillLevelInfoData> dicLevelData = new Dictionary<int, SkillLevelInfoData>();

    public AttributeType AttributeType => (AttributeType)DataTemp.SkillType;

    public SkillDataItem(Skill_Item temp) : base(temp)
    {
    }

    /// <summary>
    /// Null when the skill has no such level.
    /// </summary>
    public SkillLevelInfoData GetLevelData(int level)
    {
        dicLevelData.TryGetValue(level, out SkillLevelInfoData data);
        return data;
    }

    public bool IsCanLevelUp(int level)
    {
        return dicLevelData.ContainsKey(level + 1);
    }
}

/// <summary>
/// 技能等级数据: SkillValue is the total bonus at that level (0..100), LevelUpCost the points to
/// leave it.
/// </summary>
public class SkillLevelInfoData : DataItemBase<Skill_LevelInfo>
{
    public SkillLevelInfoData(Skill_LevelInfo temp) : base(temp)
    {
    }
}
