/***
 * 新手引导处理模块
 * 
 */
namespace Data
{
    using System.Collections.Generic;
    using UnityEngine;
    using LocalModels.Bean;

    /// <summary>
    /// 新手引导数据模块
    /// </summary>
    public class NewUserGuideDataModule : DataModuleBase<NewUserGuideDataModule, NewUserGuide_Item, NewUserGuideDataItem>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public NewUserGuideDataModule() : base(DataModuleManger.localModelManager.GetNewUserGuide_ItemModelInstance().GetAllElements())
        {
            //将数据加载到字段里面
            for (int i = 0; i < listData.Count; i++)
            {
                // Later rows with a duplicate ID replace earlier ones in dicData.
                NewUserGuideDataItem temp = listData[i];
                //读取数据
                this.dicData[temp.DataTemp.ID] = temp;
            }
        }

        /// <summary>
        /// 通过ID获得数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public NewUserGuideDataItem GetItemDataById(int id)
        {
            // Unknown ids give null rather than an exception.
            if (this.dicData.ContainsKey(id))
                return this.dicData[id];
            else
                return null;
        }
        /// <summary>
        /// 随机获得数据
        /// </summary>
        /// <returns></returns>
        public NewUserGuideDataItem GetItemRandom()
        { 
            // Random.Range with int arguments excludes the upper bound, so every row can be drawn.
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
    public class NewUserGuideDataItem : DataItemBase<NewUserGuide_Item>
    {
        /// <summary>
        /// 新手引导中包含的列表
        /// </summary>
        public List<int> listContain;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="temp"></param>
        public NewUserGuideDataItem(NewUserGuide_Item temp):base(temp)
        {
            // Contain is a comma-separated list that is parsed into listContain once, when the
            // item is built.
            GameTool.SplitListInfo(temp.Contain, ',', out listContain);
        }
    }
}
