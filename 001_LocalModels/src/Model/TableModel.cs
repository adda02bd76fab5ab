/*
 * Gives each table a typed model: TableModel<T> forwards lookups to its own ModelImpl<T>, and the
 * empty subclasses fix T so LocalModelManager can cache one instance per table under a named type.
 */
using System.Collections.Generic;
using cfg;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    /// <summary>
    /// The facade of Shop_ItemModel for any table; each instance owns its own impl.
    /// </summary>
    public class TableModel<T> where T : LocalBean, new()
    {
        public T GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<T> GetAllElements()
        {
            // Passes straight through to GetAllElement; this class adds no filtering or copying of
            // its own.
            return modelImpl.GetAllElement();
        }

        /// <summary>
        /// Created with the model, so two TableModel instances of the same table hold separate
        /// impls; LocalModelManager's cache is what keeps it to one.
        /// </summary>
        ModelImpl<T> modelImpl = new ModelImpl<T>();
    }

    public class Accessories_ItemModel : TableModel<Accessories_Item> { }
    public class Actor_ItemModel : TableModel<Actor_Item> { }
    public class Function_ItemModel : TableModel<Function_Item> { }
    public class HandBook_ItemModel : TableModel<HandBook_Item> { }
    public class NewUserGuide_ItemModel : TableModel<NewUserGuide_Item> { }
    public class NewUserGuideList_ItemModel : TableModel<NewUserGuideList_Item> { }
    public class PreLoad_LevelInfoModel : TableModel<PreLoad_LevelInfo> { }
    public class ReFresh_ItemModel : TableModel<ReFresh_Item> { }
    public class Sign_ItemModel : TableModel<Sign_Item> { }
    public class Skill_ItemModel : TableModel<Skill_Item> { }
    public class Skill_LevelInfoModel : TableModel<Skill_LevelInfo> { }
    public class SkillTree_ItemModel : TableModel<SkillTree_Item> { }
    public class Task_ItemModel : TableModel<Task_Item> { }
}
