/*
 * Wraps every Shop_Item row; the tab query filters the rows by TapIndex.
 */
using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// 商店数据模块: TapIndex 0 = accessories tab, 1 = skins tab.
/// </summary>
public class ShopDataModule : DataModuleBase<ShopDataModule, Shop_Item, ShopDataItem>
{
    public ShopDataModule() : base(DataModuleManger.localModelManager.GetShop_ItemModelInstance().GetAllElements())
    {
    }

    public IList<ShopDataItem> GetAll()
    {
        // Hands out the module's own list, so changes to it change the module.
        return listData;
    }

    public IList<ShopDataItem> GetItemsByTapIndex(int tapIndex)
    {
        // Builds a new list on each call.
        return listData.FindAll(x => x.DataTemp.TapIndex == tapIndex);
    }
}

/// <summary>
/// 商店数据
/// </summary>
public class ShopDataItem : DataItemBase<Shop_Item>
{
    public ShopDataItem(Shop_Item temp) : base(temp)
    {
    }
}
