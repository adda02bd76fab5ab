/*
 * Keeps one model object per model type, created with new on the first getter call and returned
 * from the dictionary after that. The public getters are thin typed wrappers over one generic
 * lookup, and DataModuleManger holds a single static instance, so every data module that asks for
 * the same table shares the same model.
 */
using System;
using System.Collections.Generic;
using LocalModels.Model;

namespace LocalModels
{
    /// <summary>
    /// Hands out one cached model per table; a table file is read on its first request.
    /// </summary>
    public class LocalModelManager
    {
        /// <summary>
        /// Keyed by the concrete model type; values are stored as object and cast back in Get, so
        /// each entry is only ever read back as the type it was stored under.
        /// </summary>
        private Dictionary<Type, object> dicModel = new Dictionary<Type, object>();

        private T Get<T>() where T : new()
        {
            if (!dicModel.TryGetValue(typeof(T), out object model))
            {
                // The new model is stored before being returned, so any later call for the same
                // type gets this instance rather than a fresh one.
                model = new T();
                dicModel[typeof(T)] = model;
            }
            return (T)model;
        }

        public Accessories_ItemModel GetAccessories_ItemModelInstance() => Get<Accessories_ItemModel>();
        public Actor_ItemModel GetActor_ItemModelInstance() => Get<Actor_ItemModel>();
        public Function_ItemModel GetFunction_ItemModelInstance() => Get<Function_ItemModel>();
        public HandBook_ItemModel GetHandBook_ItemModelInstance() => Get<HandBook_ItemModel>();
        public Item_ItemModel GetItem_ItemModelInstance() => Get<Item_ItemModel>();
        public Language_ConfigModel GetLanguage_ConfigModelInstance() => Get<Language_ConfigModel>();
        public Language_ItemModel GetLanguage_ItemModelInstance() => Get<Language_ItemModel>();
        public Level_ItemModel GetLevel_ItemModelInstance() => Get<Level_ItemModel>();
        public NewUserGuide_ItemModel GetNewUserGuide_ItemModelInstance() => Get<NewUserGuide_ItemModel>();
        public NewUserGuideList_ItemModel GetNewUserGuideList_ItemModelInstance() => Get<NewUserGuideList_ItemModel>();
        public PreLoad_LevelInfoModel GetPreLoad_LevelInfoModelInstance() => Get<PreLoad_LevelInfoModel>();
        public ReFresh_ItemModel GetReFresh_ItemModelInstance() => Get<ReFresh_ItemModel>();
        public Shop_ItemModel GetShop_ItemModelInstance() => Get<Shop_ItemModel>();
        public Sign_ItemModel GetSign_ItemModelInstance() => Get<Sign_ItemModel>();
        public Skill_ItemModel GetSkill_ItemModelInstance() => Get<Skill_ItemModel>();
        public Skill_LevelInfoModel GetSkill_LevelInfoModelInstance() => Get<Skill_LevelInfoModel>();
        public SkillTree_ItemModel GetSkillTree_ItemModelInstance() => Get<SkillTree_ItemModel>();
        public Skin_ItemModel GetSkin_ItemModelInstance() => Get<Skin_ItemModel>();
        public Task_ItemModel GetTask_ItemModelInstance() => Get<Task_ItemModel>();
    }
}
