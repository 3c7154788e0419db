using System;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Interface to (device) DTM functions.
    /// </summary>
    public interface IParameterType
    {
        // Type and datatype
        ErrorItem GetParameterVarType(int parameterHandle, out string varType);
        /// <summary>
        /// xmlDatatype holds a TypeInformation XML string, the kind assembled from the Literal
        /// fragments.
        /// </summary>
        ErrorItem GetParameterDatatype(int parameterHandle, out string xmlDatatype);
    }
}
