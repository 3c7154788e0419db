/*
 * Shows the password dialogs configured for the DS variant: 10-character limits, digits 1-9 only,
 * and DS resource titles. Each method creates a new dialog, shows it modally, disposes it and then
 * reads its result, so the fields hold only the latest dialog. Create and Change report success as
 * a bool and write through the ref argument only on OK, while Validate and Remove return boxed
 * values.
 */
using System;
using EvteDor.Properties;
using System.Windows.Forms;

namespace EvteDor
{
    #region DSPasswordManager
    public class DSPasswordManager : IDSPasswordManagement, IPasswordManagement
    {
        private EnterPasswordDlg mDSEnterPasswordDlg;
        private ChangePasswordDlg mDSChangePasswordDlg;
        private CreatePasswordDlg mDSCreatePasswordDlg;

        public bool CreatePassword(ref string password)
        {
            bool status = true;
            mDSCreatePasswordDlg = new CreatePasswordDlg();
            mDSCreatePasswordDlg.Text = Resources.DS_Password_Create;
            mDSCreatePasswordDlg.Label1Text = Resources.DS_Password_LabelText;
            mDSCreatePasswordDlg.passwordMaxLength = 10;
            mDSCreatePasswordDlg.confirmPasswordMaxLength = 10;
            mDSCreatePasswordDlg.isNumber = "[^1-9]";
            DialogResult returnStatus = mDSCreatePasswordDlg.ShowDialog();
            mDSCreatePasswordDlg.Dispose();
            if (returnStatus.Equals(DialogResult.OK))
            {
                password = mDSCreatePasswordDlg.NewPassword;
            }
            else
            {
                status = false;
            }
            return status;
        }

        public bool ChangePassword(string password, ref string changedPassword)
        {
            bool status = true;
            mDSChangePasswordDlg = new ChangePasswordDlg(password);
            mDSChangePasswordDlg.Text = Resources.DS_Password_Modify;
            mDSChangePasswordDlg.LabelText = Resources.Password_LabelText;
            mDSChangePasswordDlg.oldpasswordMaxLength = 10;
            // A value of 10 makes ChangePasswordDlg apply the 1-10 length rule and the DS error
            // messages.
            mDSChangePasswordDlg.newpasswordMaxLength = 10;
            mDSChangePasswordDlg.confirmPasswordMaxLength = 10;
            // Rejects 0 and any non-digit in the new password.
            mDSChangePasswordDlg.isNumber = "[^1-9]";
            DialogResult returnStatus = mDSChangePasswordDlg.ShowDialog();
            mDSChangePasswordDlg.Dispose();
            if (returnStatus.Equals(DialogResult.OK))
            {
                // NewPassword is an auto-property on ChangePasswordDlg, so reading it after
                // Dispose still works.
                changedPassword = mDSChangePasswordDlg.NewPassword;
            }
            else
            {
                // On Cancel or a closed window, changedPassword keeps the value passed in.
                status = false;
            }
            return status;
        }

        public object ValidatePassword(string password)
        {
            mDSEnterPasswordDlg = new EnterPasswordDlg(password);
            mDSEnterPasswordDlg.Text = Resources.DS_Access_Password;
            mDSEnterPasswordDlg.Label1Text = Resources.EnterPassword_Label1Text;
            mDSEnterPasswordDlg.Label2Text = Resources.EnterPassword_Label2Text;
            mDSEnterPasswordDlg.passwordMaxLength = 10;
            mDSEnterPasswordDlg.ShowDialog();
            mDSEnterPasswordDlg.Dispose();
            // TransferStatus is read after Dispose and returned as a boxed int, whatever the
            // dialog result was.
            return (int)mDSEnterPasswordDlg.TransferStatus;
        }

        public object RemovePassword(string password)
        {
            mDSEnterPasswordDlg = new EnterPasswordDlg(password);
            mDSEnterPasswordDlg.Text = Resources.DS_Password_Modify;
            mDSEnterPasswordDlg.Label1Text = Resources.EnterPassword_Label1Text;
            mDSEnterPasswordDlg.Label2Text = Resources.EnterPassword_Label2Text;
            mDSEnterPasswordDlg.passwordMaxLength = 10;
            DialogResult returnStatus = mDSEnterPasswordDlg.ShowDialog();
            mDSEnterPasswordDlg.Dispose();
            if (returnStatus.Equals(DialogResult.OK))
            {
                // The caller receives a boxed bool that is true only for an OK result.
                return true;
            }
            return false;
        }

        public string DevicePassword()
        {
            // The DS variant has no device-password prompt and returns null.
            return null;
        }
    } 
    #endregion
}
