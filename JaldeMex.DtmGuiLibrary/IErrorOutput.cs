namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Generic Interface to Devices.
    /// </summary>
    public interface IErrorOutput
    {
        // Error output
        void ErrorOutput(ErrorItem errorItem);

        //Used for DTM Aggregation
        int ErrorOutput(string message, string caption, int buttons, int icon);

    }
}
