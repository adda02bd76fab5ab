/*
 * Wraps every HandBook_Item row as a HandBookDataItem, which resolves the enemy or accessory it
 * shows and splits the row's comma lists into HandBookTaskData entries; GetListByType filters
 * those entries by item type.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// 图鉴数据模块
/// </summary>
public class HandBookDataModule : DataModuleBase<HandBookDataModule, HandBook_Item, HandBookDataItem>
{
    public HandBookDataModule() : base(DataModuleManger.localModelManager.GetHandBook_ItemModelInstance().GetAllElements())
    {
    }

    /// <summary>
    /// Entries of one GameItemType (5 enemies, 4 accessories).
    /// </summary>
    public List<HandBookDataItem> GetListByType(int gameItemType)
    {
        // Compares the enum's int value, so the argument is a raw GameItemType number; it returns
        // a new list on each call.
        return listData.FindAll(x => (int)x.ItemType == gameItemType);
    }
}

/// <summary>
/// 图鉴数据: the enemy or accessory it shows and its tasks, built from the row's parallel lists.
/// </summary>
public class HandBookDataItem : DataItemBase<HandBook_Item>
{
    public GameItemType ItemType;

    public ActorDataItem ActorData;

    public AccessoriesDataItem AccessoriesItem;

    public List<HandBookTaskData> listTaskData = new List<HandBookTaskData>();

    public HandBookDataItem(HandBook_Item temp) : base(temp)
    {
        ItemType = (GameItemType)temp.ItemType;
        if (ItemType == GameItemType.Enemy)
            ActorData = DataModuleManger.GetDataModule<ActorDataModule>().GetData(temp.ItemID, ActorType.Enemy);
        else if (ItemType == GameItemType.ItemAccessories)
            AccessoriesItem = DataModuleManger.GetDataModule<AccessoriesDataModule>().GetData(temp.ItemID);

        // The Achievement entries set the task count, and the other lists are read at the same
        // index, so each needs at least as many entries; Achievement "3,7" with AchievementNum
        // "10,20" gives task 1 with Achievement 7 and AchievementNum 20.
        string[] achievement = temp.Achievement.Split(',', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < achievement.Length; i++)
        {
            listTaskData.Add(new HandBookTaskData
            {
                index = i,
                Achievement = int.Parse(achievement[i]),
                AchievementNum = ListValue(temp.AchievementNum, i),
                AchievementReward = ListValue(temp.AchievementReward, i),
                AchievementRewardNum = ListValue(temp.AchievementRewardNum, i),
                AchievementId = ListValue(temp.AchievementId, i),
                AchievementDes = temp.AchievementDes.Split(',')[i],
            });
        }
    }

    private static int ListValue(string list, int index)
    {
        // Splits the whole string again on each call and parses the entry at index.
        return int.Parse(list.Split(',')[index]);
    }
}
