/*
 * Shows the password dialogs in their default layout with only digits 1-6 accepted, and prompts
 * for a device password with a form built in code. Each method creates, shows modally and disposes
 * a new dialog before reading its result. No lengths are set here, so they come from the dialogs'
 * own resources. Create and Change return true and fill the ref argument only on OK, while
 * DevicePassword returns the typed text or null.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using EvteDor.Properties;

namespace EvteDor
{
    #region Create Device Password
    /// <summary>
    /// Exposed to COM under this Guid; implements only the base interface.
    /// </summary>
    [Guid("F5ABD7D4-B266-4da6-A9C5-19EF16725332")]
    public class PasswordManager : IPasswordManagement
    {

        private EnterPasswordDlg mEnterPasswordDlg;
        private ChangePasswordDlg mChangePasswordDlg;
        private CreatePasswordDlg mCreatePasswordDlg;

        public bool CreatePassword(ref string password)
        {
            bool status = true;
            mCreatePasswordDlg = new CreatePasswordDlg();
            // "[^1-6]" matches anything but 1-6, so 0 and 7-9 are rejected as well.
            mCreatePasswordDlg.isNumber = "[^1-6]"; 
            DialogResult returnStatus = mCreatePasswordDlg.ShowDialog();
            mCreatePasswordDlg.Dispose();
            if (returnStatus.Equals(DialogResult.OK))
            {
                password = mCreatePasswordDlg.NewPassword;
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
            mChangePasswordDlg = new ChangePasswordDlg(password);
            // With newpasswordMaxLength left unset, the length rule ChangePasswordDlg applies
            // depends on the MaxLength from its resources: 6 means 2-6, 10 means 1-10.
            mChangePasswordDlg.isNumber = "[^1-6]";
            DialogResult returnStatus = mChangePasswordDlg.ShowDialog();
            mChangePasswordDlg.Dispose();
            if (returnStatus.Equals(DialogResult.OK))
            {
                changedPassword = mChangePasswordDlg.NewPassword;
            }
            else
            {
                status = false;
            }
            return status;
        }

        public object ValidatePassword(string password)
        {
            mEnterPasswordDlg = new EnterPasswordDlg(password);
            mEnterPasswordDlg.ShowDialog();
            mEnterPasswordDlg.Dispose();
            // Returns TransferStatus as a boxed int after disposal, regardless of how the dialog
            // closed.
            return (int)mEnterPasswordDlg.TransferStatus;
        }

        public object RemovePassword(string password)
        {
            // Uses the same default dialog as ValidatePassword; here only the dialog result
            // matters, and true comes back only for OK.
            mEnterPasswordDlg = new EnterPasswordDlg(password);
            DialogResult returnStatus = mEnterPasswordDlg.ShowDialog();
            mEnterPasswordDlg.Dispose();
            if (returnStatus.Equals(DialogResult.OK))
            {
                return true;
            }
            return false;
        }

        

        public string DevicePassword()
        {
            // ClientSize 290x90 fits one row with the label and text box, with the OK button below
            // it.
            Form form = new Form();
            form.ClientSize = new Size(290, 90);
            form.Text = Resources.Dialog_Title_Device_Password;
            form.SizeGripStyle = SizeGripStyle.Hide;
            form.StartPosition = FormStartPosition.CenterParent;
            Label lbl = new Label();
            lbl.Text = Resources.Dialog_Title_Device_Password;
            // The label starts at its default location and moves down 10 pixels; the text box sits
            // level with it and the button 30 pixels lower, both starting at the label's right
            // edge.
            lbl.Location = new Point(lbl.Location.X, lbl.Location.Y + 10);
            form.Controls.Add(lbl);
            Button btn = new Button();
            btn.Text = Resources.Dialog_Button_OK;
            btn.DialogResult = DialogResult.OK;
            btn.Location = new Point(lbl.Location.X + lbl.Width, lbl.Location.Y + 30);
            form.Controls.Add(btn);
            // Enter closes the form with OK; with no Cancel button, closing the window is the only
            // other way out.
            form.AcceptButton = btn;
            TextBox tb = new TextBox();
            // Caps typed input at 6 characters; nothing else restricts which characters are
            // allowed.
            tb.MaxLength = 6;
            tb.Location = new Point(lbl.Location.X + lbl.Width, lbl.Location.Y);
            form.Controls.Add(tb);
            // Only text confirmed with OK is returned; a window closed without OK gives null.
            DialogResult returnStatus = form.ShowDialog();
            string password = returnStatus.Equals(DialogResult.OK) ? tb.Text : null;
            form.Dispose();
            return password;
        }
    }
    #endregion
}
