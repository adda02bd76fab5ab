/*
 * Gives Skin_Item lookups by id or as a full list, passing each call unchanged to a private
 * Skin_ItemModelImpl created along with this model.
 */
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Skin_ItemModel
    {
        public LocalModels.Bean.Skin_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public System.Collections.Generic.IList<LocalModels.Bean.Skin_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

        Skin_ItemModelImpl modelImpl = new Skin_ItemModelImpl();
    }
}
