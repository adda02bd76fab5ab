/*
 * Gives Item_Item lookups by id or as a full list, passing each call unchanged to a private
 * Item_ItemModelImpl created along with this model.
 */
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Item_ItemModel
    {
        public LocalModels.Bean.Item_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public System.Collections.Generic.IList<LocalModels.Bean.Item_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

        Item_ItemModelImpl modelImpl = new Item_ItemModelImpl();
    }
}
