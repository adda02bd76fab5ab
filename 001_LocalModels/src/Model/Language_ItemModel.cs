/*
 * Gives Language_Item lookups by id or as a full list, passing each call unchanged to a private
 * Language_ItemModelImpl created along with this model.
 */
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Language_ItemModel
    {
        public LocalModels.Bean.Language_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public System.Collections.Generic.IList<LocalModels.Bean.Language_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

        Language_ItemModelImpl modelImpl = new Language_ItemModelImpl();
    }
}
