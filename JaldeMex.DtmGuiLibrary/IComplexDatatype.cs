/*
 * Device-side contract for resolving a parameter's datatype, either as a type name with a
 * simplicity flag or as a DatatypeDescriptor tree, including nested types by ID and labels of
 * struct elements.
 */
namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Generic Interface to Devices.
    /// </summary>
    public interface IComplexDatatype
    {
        ErrorItem GetDatatypeSimplified(int parameterHandle, out string datatype, out bool isSimple);

        ErrorItem GetParameterComplexDatatype(int parameterHandle, out DatatypeDescriptor datatypeDescriptor);

        ErrorItem GetNestedComplexDatatype(int parameterHandle, string datatypeID, out DatatypeDescriptor datatypeDescriptor);

        ErrorItem GetLabel(DatatypeDescriptorStruct dts, string elementName, out string label);

    }
}
