/*
 * Gives Shop_Item lookups by id or as a full list, passing each call unchanged to a private
 * Shop_ItemModelImpl created along with this model.
 */
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Shop_ItemModel
    {
        public LocalModels.Bean.Shop_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public System.Collections.Generic.IList<LocalModels.Bean.Shop_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

        Shop_ItemModelImpl modelImpl = new Shop_ItemModelImpl();
    }
}
