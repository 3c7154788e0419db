namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Property names of a parameter (variable)
    /// </summary>
    // ** NEVER CHANGE THIS LIST
    //    It is binary coded.
    // ** NEVER CHANGE THIS LIST
    public enum ParameterProperty
    {
        /// <summary>
        /// The numeric values are part of a binary encoding, so they must remain fixed and in this
        /// order.
        /// </summary>
        defaultValue = 0,
        lowLimit = 1,
        highLimit = 2,
        step = 3,
        unitScaling = 4,
        unit = 5
    }

    public interface IParameterProperty
    {
        // Parameter properties
        ErrorItem GetPropertyList(int parameterHandle, out string[] propertyList);
        ErrorItem GetPropertyValue(int parameterHandle, string name, out string propertyValue);
        /// <summary>
        /// Typed overload of the name-based lookup, keyed by the fixed ParameterProperty codes.
        /// </summary>
        ErrorItem GetPropertyValue(int parameterHandle, ParameterProperty propertyType, out string propertyValue);
    }
}
