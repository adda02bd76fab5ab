/*
 * Wraps every Item_Item row and indexes the rows by ID for GetData.
 */
using LocalModels.Bean;

/// <summary>
/// 物品数据模块
/// </summary>
public class ItemDataModule : DataModuleBase<ItemDataModule, Item_Item, ItemDataItem>
{
    public ItemDataModule() : base(DataModuleManger.localModelManager.GetItem_ItemModelInstance().GetAllElements())
    {
        for (int i = 0; i < listData.Count; i++)
        {
            // A repeated ID keeps the later row.
            this.dicData[listData[i].DataTemp.ID] = listData[i];
        }
    }

    public ItemDataItem GetData(int id)
    {
        // item stays null when no row has that ID.
        this.dicData.TryGetValue(id, out ItemDataItem item);
        return item;
    }
}

/// <summary>
/// 物品数据
/// </summary>
public class ItemDataItem : DataItemBase<Item_Item>
{
    public ItemDataItem(Item_Item temp) : base(temp)
    {
    }
}
