/*
 * Navigates parameter groups by unique string ID, returning child group IDs, parameter IDs, access
 * kind, label and description through out parameters.
 */
using System;

namespace JaldeMex.DtmGuiLibrary
{
    public interface IParametergroupInfo
    {
        ErrorItem GetParametergroupList(string parametergroupUniqueId, out String[] parametergroupList);
        ErrorItem GetParameterList(string parametergroupUniqueId, out String[] parameterList);
        ErrorItem GetKindOfAccess(string parametergroupUniqueId, out string kindOfAccess);
        ErrorItem GetLabel(string parametergroupUniqueId, out String label);
        ErrorItem GetDescription(string parametergroupUniqueId, out String description);
    }
}
