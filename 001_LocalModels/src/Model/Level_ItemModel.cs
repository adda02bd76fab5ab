/*
 * Gives Level_Item lookups by id or as a full list, passing each call unchanged to a private
 * Level_ItemModelImpl created along with this model.
 */
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Level_ItemModel
    {
        public LocalModels.Bean.Level_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public System.Collections.Generic.IList<LocalModels.Bean.Level_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

        Level_ItemModelImpl modelImpl = new Level_ItemModelImpl();
    }
}
