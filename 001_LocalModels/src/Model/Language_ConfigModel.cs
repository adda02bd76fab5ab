/*
 * Gives Language_Config lookups by id or as a full list, passing each call unchanged to a private
 * Language_ConfigModelImpl created along with this model.
 */
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Language_ConfigModel
    {
        public LocalModels.Bean.Language_Config GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public System.Collections.Generic.IList<LocalModels.Bean.Language_Config> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

        Language_ConfigModelImpl modelImpl = new Language_ConfigModelImpl();
    }
}
