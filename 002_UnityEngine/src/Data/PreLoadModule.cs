/*
 * Takes all PreLoad_LevelInfo rows from the local model manager, hands them to the base
 * constructor as listData, then indexes each wrapped PreLoadItem by its ID in dicData.
 */
using LocalModels.Bean;

namespace Data
{
    /// <summary>
    /// 预加载关卡信息
    /// </summary>
    public class PreLoadModule : DataModuleBase<PreLoadModule, PreLoad_LevelInfo, PreLoadItem>
    {
        public PreLoadModule() : base(DataModuleManger.localModelManager.GetPreLoad_LevelInfoModelInstance().GetAllElements())
        {
            for (int i = 0; i < listData.Count; i++)
            {
                // The indexer assigns rather than adds, so a later row with a repeated ID replaces
                // the earlier one without throwing.
                this.dicData[listData[i].DataTemp.ID] = listData[i];
            }
        }
    }

    /// <summary>
    /// 预加载数据
    /// </summary>
    public class PreLoadItem : DataItemBase<PreLoad_LevelInfo>
    {
        public PreLoadItem(PreLoad_LevelInfo t) : base(t)
        {
        }
    }
}
