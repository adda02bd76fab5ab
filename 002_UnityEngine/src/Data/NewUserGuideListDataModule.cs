/***
 * 新手引导列表处理模块
 * 
 */
namespace Data
{
    using UnityEngine;
    using LocalModels.Bean;

    /// <summary>
    /// 新手引导数据模块
    /// </summary>
    public class NewUserGuideListDataModule : DataModuleBase<NewUserGuideListDataModule, NewUserGuideList_Item, NewUserGuideListDataItem>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public NewUserGuideListDataModule() : base(DataModuleManger.localModelManager.GetNewUserGuideList_ItemModelInstance().GetAllElements())
        {
            //将数据加载到字段里面
            for (int i = 0; i < listData.Count; i++)
            {
                // Items are keyed by ID; a duplicate ID keeps the last row.
                NewUserGuideListDataItem temp = listData[i];
                //读取数据
                this.dicData[temp.DataTemp.ID] = temp;
            }
        }

        /// <summary>
        /// 通过ID获得数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public NewUserGuideListDataItem GetItemDataById(int id)
        {
            // Missing ids return null, so callers must null-check.
            if (this.dicData.ContainsKey(id))
                return this.dicData[id];
            else
                return null;
        }
        /// <summary>
        /// 随机获得数据
        /// </summary>
        /// <returns></returns>
        public NewUserGuideListDataItem GetItemRandom()
        { 
            // Integer Random.Range excludes its max, so every row can be drawn.
            return this.listData[Random.Range(0,this.listData.Count)];
        }
        /// <summary>
        /// 获取新手引导的数量
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        { 
            return this.dicData.Count;
        }
    }
    /// <summary>
    /// 新手引导数据
    /// </summary>
    public class NewUserGuideListDataItem : DataItemBase<NewUserGuideList_Item>
    {
        /// <summary>
        /// Adds nothing to the base item; it exists to give the module its concrete item type.
        /// </summary>
        public NewUserGuideListDataItem(NewUserGuideList_Item temp):base(temp)
        {
        }
    }
}
