using Data;
using LocalModels.Bean;
using System;
using System.Collections.Generic;

/// <summary>
/// 刷新数据模块
/// </summary>
public class ReFreshDataModule : DataModuleBase<ReFreshDataModule, ReFresh_Item, ReFreshDataItem>
{
    /// <summary>
    /// Items are keyed by DataTemp.Index rather than an ID field, in this map and not in the base
    /// dicData.
    /// </summary>
    private Dictionary<int, ReFreshDataItem> dicDataItem = new Dictionary<int, ReFreshDataItem>();
    /// <summary>
    /// 初始化
    /// </summary>
    public ReFreshDataModule() : base(DataModuleManger.localModelManager.GetReFresh_ItemModelInstance().GetAllElements())
    {
        //将数据加载到字段里面
        for (int i = 0; i < listData.Count; i++)
        {
            //读取数据
            dicDataItem[listData[i].DataTemp.Index] = listData[i];
        }
    }

    /// <summary>
    /// 通过ID获得数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ReFreshDataItem GetItemDataBy(int id)
    {
        // TryGetValue does a single lookup and returns null on a miss.
        if (dicDataItem.TryGetValue(id, out ReFreshDataItem item))
        {
            return item;
        }
        else
            return null;
    }
    /// <summary>
    /// 通过随机获得数据
    /// </summary>
    /// <returns></returns>
    public ReFreshDataItem GetItemRandom()
    {
        // The integer Range max is exclusive, so every row can be drawn.
        return listData[UnityEngine.Random.Range(0, listData.Count)];
    }
    /// <summary>
    /// 获取数量
    /// </summary>
    /// <returns></returns>
    public int GetCount()
    {
        return dicDataItem.Count;
    }
}
/// <summary>
/// 刷新数据
/// </summary>
public class ReFreshDataItem : DataItemBase<ReFresh_Item>
{
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="temp"></param>
    public ReFreshDataItem(ReFresh_Item temp) : base(temp)
    {
    }
}
