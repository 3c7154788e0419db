/*
 * Single hook asking an implementer to reapply its language, reporting success as a bool.
 */
namespace JaldeMex.DtmGuiLibrary
{
    public interface IOnTheFlyLocalization
    {
        bool UpdateLanguage();
    }
}
