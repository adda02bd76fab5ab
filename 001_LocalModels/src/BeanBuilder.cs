/*
 * Declares the two members that each bean shown here overrides: createBean and GetFilename.
 */
using cfg;

namespace LocalModels
{
    public interface BeanBuilder
    {
        LocalBean createBean();

        string GetFilename();
    }
}
