/*
 * Creates each data module on its first GetDataModule call, caches it in a static dictionary and
 * runs its OnRegister hook once; RegisterDataModule requests every module in a fixed order so all
 * tables are read at boot.
 */
using System;
using System.Collections.Generic;
using LocalModels;

/// <summary>
/// 数据模块管理: creates each data module once, on first request, and keeps it.
/// </summary>
public class DataModuleManger : SingleBase<DataModuleManger>
{
    /// <summary>
    /// Shared by all modules, whose constructors read their tables through it.
    /// </summary>
    public static LocalModelManager localModelManager = new LocalModelManager();

    private static Dictionary<Type, IDataModuleBase> dicModule = new Dictionary<Type, IDataModuleBase>();

    public static T GetDataModule<T>() where T : IDataModuleBase, new()
    {
        if (!dicModule.TryGetValue(typeof(T), out IDataModuleBase module))
        {
            module = new T();
            // Stored before OnRegister runs, so an OnRegister that asks for its own module type
            // gets this instance instead of building another.
            dicModule[typeof(T)] = module;
            module.OnRegister();
        }
        return (T)module;
    }

    /// <summary>
    /// Loads every table at boot.
    /// </summary>
    public void RegisterDataModule()
    {
        GetDataModule<LanguageDataModule>();
        GetDataModule<ReFreshDataModule>();
        GetDataModule<NewUserGuideDataModule>();
        GetDataModule<NewUserGuideListDataModule>();
        GetDataModule<PreLoadModule>();
        GetDataModule<ActorDataModule>();
        GetDataModule<ActorSkinDataModule>();
        GetDataModule<SkillTreeDataModule>();
        GetDataModule<SkillDataModule>();
        GetDataModule<ShopDataModule>();
        GetDataModule<ItemDataModule>();
        GetDataModule<AccessoriesDataModule>();
        GetDataModule<HandBookDataModule>();
        GetDataModule<FunctionDataModule>();
    }
}
