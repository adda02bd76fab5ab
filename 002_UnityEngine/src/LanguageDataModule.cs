using LocalModels.Bean;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 多语言数据模块
/// </summary>
public class LanguageDataModule : DataModuleBase<LanguageDataModule, Language_Item, LanguageDataItem>
{
    //国家配置数据
    private Dictionary<int, LanguageDataConfig> dicDataConfig = new Dictionary<int, LanguageDataConfig>();
    /// <summary>
    /// 初始化
    /// </summary>
    public LanguageDataModule():base(DataModuleManger.localModelManager.GetLanguage_ItemModelInstance().GetAllElements())
    {
        // Each item is keyed by its id; a later row with the same id overwrites the earlier one,
        // so the map never holds duplicates.
        for (int i = 0; i < listData.Count; i++)
        {
            //装载数据
            this.dicData[listData[i].DataTemp.id] = listData[i];
        }
        //读取配置
        var listCongfigModel = DataModuleManger.localModelManager.GetLanguage_ConfigModelInstance().GetAllElements();
        // Language configs are kept in their own map keyed by ID, separate from the text items
        // held in dicData.
        for (int i = 0; i < listCongfigModel.Count; i++)
        {
            // The wrapper casts EnumIndex to LanguageType once, here, so callers read the enum
            // without repeating the cast.
            //获取数据
            dicDataConfig[listCongfigModel[i].ID] = new LanguageDataConfig(listCongfigModel[i]);
        }
    }

    /// <summary>
    /// 通过ID获得数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public LanguageDataItem GetItemDataById(int id)
    {
        // Returns null for an unknown id instead of throwing, so callers must check the result.
        if (this.dicData.ContainsKey(id))
        {
            return this.dicData[id];
        }
        else
            return null;
    }
    /// <summary>
    /// 获得多语言配置
    /// </summary>
    /// <returns></returns>
    public List<LanguageDataConfig> GetListConfigData()
    {
        // Builds a new list on every call; order follows the dictionary's enumeration, not the
        // config IDs.
        return dicDataConfig.Values.ToList();
    }
}

/// <summary>
/// 多语言数据Item
/// </summary>
public class LanguageDataItem : DataItemBase<Language_Item>
{
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="temp"></param>
    public LanguageDataItem(Language_Item temp):base(temp)
    {

    }
}

/// <summary>
/// 多语言配置数据模型
/// </summary>
public class LanguageDataConfig
{
    /// <summary>
    /// 数据源
    /// </summary>
    private Language_Config dataTemp;
    /// <summary>
    /// 当前数据源
    /// </summary>
    public Language_Config DataTemp
    {
        get
        {
            return dataTemp;
        }
    }

    /// <summary>
    /// 当前多语言枚举
    /// </summary>
    private LanguageType languageType;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="temp"></param>
    public LanguageDataConfig(Language_Config temp)
    {
        dataTemp = temp;
        // The cast does not validate: an EnumIndex with no matching LanguageType member still
        // yields that numeric value.
        languageType = (LanguageType)dataTemp.EnumIndex;
    }
    /// <summary>
    /// 获得当前语言枚举
    /// </summary>
    public LanguageType LanguageType
    {
        get
        {
            return languageType;
        }
    }
}
