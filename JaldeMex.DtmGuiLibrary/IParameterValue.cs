/*
 * Reads and writes raw parameter values singly or in batches; the batch forms pair the handle
 * array with the value array by index.
 */
namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Interface to (device) DTM functions.
    /// </summary>
    public interface IParameterValue
    {
        // Value accesses
        ErrorItem GetParameterValue(int parameterHandle, out object rawValue);

        ErrorItem GetParameterValues(int[] parameterHandle, out object[] rawValues);

        ErrorItem SetParameterValue(int parameterHandle, object rawValue);

        ErrorItem SetParameterValues(int[] parameterHandle, object[] rawValues);
    }
}
