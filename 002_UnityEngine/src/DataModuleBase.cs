using System;
using System.Collections.Generic;

/// <summary>
/// 数据模块基类: wraps every record of one table in an item; subclasses fill dicData with their key.
/// </summary>
public abstract class DataModuleBase<TModule, TBean, TItem> : IDataModuleBase where TItem : DataItemBase<TBean>
{
    protected List<TItem> listData = new List<TItem>();

    protected Dictionary<int, TItem> dicData = new Dictionary<int, TItem>();

    protected DataModuleBase(IList<TBean> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            listData.Add((TItem)Activator.CreateInstance(typeof(TItem), list[i]));
        }
    }

    /// <summary>
    /// Every item, in file order.
    /// </summary>
    public TItem[] GetDataAll()
    {
        return listData.ToArray();
    }

    public string GetName()
    {
        return typeof(TModule).Name;
    }

    public virtual void OnRegister()
    {
    }

    public virtual void OnUnregister()
    {
    }
}

/// <summary>
/// 数据基类: one record of a table.
/// </summary>
public class DataItemBase<TBean>
{
    public TBean DataTemp { get; }

    public DataItemBase(TBean temp)
    {
        DataTemp = temp;
    }
}
