namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Interface to (device) DTM functions.
    /// </summary>
    public interface ICulture
    {
        // Changes the language of the DTM
        bool SetLanguage(int language);

        // Returns language in use
        int GetLanguage();
    }
}
