/*
 * COM-identified interface that extends IPasswordManagement and redeclares its five members with
 * identical signatures, so DSPasswordManager satisfies both through one set of public methods.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteDor
{
    #region IDSPasswordManagement
    [Guid("E6ACC3CB-4214-4b33-93A3-C5274243B500")]
    public interface IDSPasswordManagement : IPasswordManagement
    {
        object ValidatePassword(string password);

        bool ChangePassword(string password, ref string changedPassword);

        bool CreatePassword(ref string password);

        object RemovePassword(string password);

        string DevicePassword();
    }
    #endregion
}
