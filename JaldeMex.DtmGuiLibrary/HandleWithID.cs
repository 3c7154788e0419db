/*
 * Pairs an integer handle with its identifier string.
 */
namespace JaldeMex.DtmGuiLibrary
{
    public class HandleWithID
    {
        public int handle;
        public string idString;
        /// <summary>
        /// The constructor doesn't set this, so it stays null until assigned.
        /// </summary>
        public string idStringDDXML;

        public HandleWithID(int handle, string idString)
        {
            this.handle = handle;
            this.idString = idString;
        }
    }
}
