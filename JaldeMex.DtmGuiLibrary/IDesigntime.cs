namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Design-time information of a driver, read from its design file (DDXML). Parameters are
    /// addressed by their handle inside the design file.
    /// </summary>
    public interface IDesigntime : IParametergroupInfo, IComplexDatatype
    {
        ErrorItem GetParameterHandle(string parameterUniqueId, out int parameterHandle);
    }
}
