/*
 * COM-identified contract for password prompts; Validate and Remove return object, so an
 * implementation can hand back a boxed int or bool.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteDor
{
    #region IPasswordManagement
    [Guid("36A5CFC6-8202-452b-A25E-70650EA0254F")]
    public interface IPasswordManagement
    {
        object ValidatePassword(string password);

        bool ChangePassword(string password, ref string changedPassword);

        bool CreatePassword(ref string password);

        object RemovePassword(string password);

        string DevicePassword();
    }
    #endregion
}
