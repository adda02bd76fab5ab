/*
 * Wraps every accessory row in an AccessoriesDataItem through the base constructor, then indexes
 * the items by ID; GetData returns null for an unknown id.
 */
using LocalModels.Bean;

/// <summary>
/// 饰品数据模块
/// </summary>
public class AccessoriesDataModule : DataModuleBase<AccessoriesDataModule, Accessories_Item, AccessoriesDataItem>
{
    public AccessoriesDataModule() : base(DataModuleManger.localModelManager.GetAccessories_ItemModelInstance().GetAllElements())
    {
        for (int i = 0; i < listData.Count; i++)
        {
            // Assignment, not Add, so a repeated ID keeps the later row in dicData while both stay
            // in listData.
            this.dicData[listData[i].DataTemp.ID] = listData[i];
        }
    }

    public AccessoriesDataItem GetData(int id)
    {
        this.dicData.TryGetValue(id, out AccessoriesDataItem item);
        return item;
    }
}

/// <summary>
/// 饰品数据
/// </summary>
public class AccessoriesDataItem : DataItemBase<Accessories_Item>
{
    public AccessoriesDataItem(Accessories_Item temp) : base(temp)
    {
    }
}
