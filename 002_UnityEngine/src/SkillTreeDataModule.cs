/*
 * Wraps every SkillTree_Item row in a SkillTreeDataItem, indexes the items by ID and answers
 * lookups by id or by skill type.
 */
using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// 技能树数据模块: the castable skills (attack, assist, special).
/// </summary>
public class SkillTreeDataModule : DataModuleBase<SkillTreeDataModule, SkillTree_Item, SkillTreeDataItem>
{
    public SkillTreeDataModule() : base(DataModuleManger.localModelManager.GetSkillTree_ItemModelInstance().GetAllElements())
    {
        for (int i = 0; i < listData.Count; i++)
        {
            // A later row with the same ID overwrites the earlier one in the dictionary, while
            // listData still holds both.
            this.dicData[listData[i].DataTemp.ID] = listData[i];
        }
    }

    public SkillTreeDataItem[] GetAllItem()
    {
        return GetDataAll();
    }

    public List<SkillTreeDataItem> GetItemsByType(SkillType type)
    {
        // FindAll returns a new list in listData order, which is empty when no item has that type.
        return listData.FindAll(x => x.Type == type);
    }

    /// <summary>
    /// Null for an unknown id (empty slots ask for 0 or -1).
    /// </summary>
    public SkillTreeDataItem GetItemDataById(int id)
    {
        this.dicData.TryGetValue(id, out SkillTreeDataItem item);
        return item;
    }

    public SkillTreeDataItem GetData(int id)
    {
        return GetItemDataById(id);
    }
}

/// <summary>
/// 技能树数据
/// </summary>
public class SkillTreeDataItem : DataItemBase<SkillTree_Item>
{
    /// <summary>
    /// The SkillType number is cast as it stands, so a value with no named member still yields a
    /// SkillType.
    /// </summary>
    public SkillType Type => (SkillType)DataTemp.SkillType;

    public SkillTreeDataItem(SkillTree_Item temp) : base(temp)
    {
    }
}

