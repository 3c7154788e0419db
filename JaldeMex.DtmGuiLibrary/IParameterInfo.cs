/*
 * Lookup of parameter metadata keyed by integer handles. Handles map to and from unique string
 * IDs. Access, persistence, offset, multiplier, label and description all come back as strings
 * through out parameters, and a failure comes back in the returned ErrorItem.
 */
namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Interface to (device) DTM functions.
    /// </summary>
    public interface IParameterInfo
    {
        // Access
        int[] GetParameterHandleList();
        ErrorItem GetParameterHandle(string parameterUniqueId, out int parameterHandle);
        ErrorItem GetUniqueId(int parameterHandle, out string parameterUniqueId);

        ErrorItem GetAccess(int parameterHandle, out string access);
        ErrorItem GetPersistent(int parameterHandle, out string persistent);
        ErrorItem GetOffset(int parameterHandle, out string offset);
        ErrorItem GetMultiplier(int parameterHandle, out string multiplier);

        // Descriptions
        ErrorItem GetLabel(int parameterHandle, out string label);
        ErrorItem GetDescription(int parameterHandle, out string description);
    }
}
