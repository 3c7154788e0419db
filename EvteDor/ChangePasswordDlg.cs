/*
 * Modal dialog that asks for the current password, a new one and its confirmation, and returns the
 * new one only after every check passes. The caller passes the stored password to the constructor,
 * then sets label text, per-box MaxLength and the allowed-character pattern before ShowDialog. The
 * new-password MaxLength also picks the rule set, since validation branches on 6 or 10. Typing in
 * the new-password box is filtered by the pattern, the three TextChanged handlers keep OK enabled
 * only while every box is filled, and the OK click runs the checks in order, leaving the confirmed
 * text in NewPassword on success.
 */
using System;
using System.Windows.Forms;
using EvteDor.Properties;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace EvteDor
{
    #region ChangePasswordDlg
    /// <summary>
    /// Hidden from COM; the manager classes in this namespace construct it directly.
    /// </summary>
    [ComVisible(false)]
    public class ChangePasswordDlg : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.Label lblNewPassword;
        private System.Windows.Forms.TextBox txtConfirmPass;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.PictureBox pboNewPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtOldPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Disposes designer components only on explicit disposal, not from the finalizer, then
        /// lets Form release the window and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordDlg));
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.txtConfirmPass = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.pboNewPassword = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtOldPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pboNewPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblConfirmPassword
            // 
            resources.ApplyResources(this.lblConfirmPassword, "lblConfirmPassword");
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            // 
            // lblNewPassword
            // 
            resources.ApplyResources(this.lblNewPassword, "lblNewPassword");
            this.lblNewPassword.Name = "lblNewPassword";
            // 
            // txtConfirmPass
            // 
            resources.ApplyResources(this.txtConfirmPass, "txtConfirmPass");
            this.txtConfirmPass.Name = "txtConfirmPass";
            this.txtConfirmPass.TextChanged += new System.EventHandler(this.txtConfirmPass_TextChanged);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            this.txtPassword.Enter += new System.EventHandler(this.txtPassword_Enter);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pboNewPassword
            // 
            resources.ApplyResources(this.pboNewPassword, "pboNewPassword");
            this.pboNewPassword.Name = "pboNewPassword";
            this.pboNewPassword.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtOldPassword
            // 
            resources.ApplyResources(this.txtOldPassword, "txtOldPassword");
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.TextChanged += new System.EventHandler(this.txtOldPassword_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // ChangePasswordDlg
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtOldPassword);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pboNewPassword);
            this.Controls.Add(this.lblConfirmPassword);
            this.Controls.Add(this.lblNewPassword);
            this.Controls.Add(this.txtConfirmPass);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pboNewPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The old-password box must equal this exactly; it is set once in the constructor, after
        /// trailing '0' characters are stripped.
        /// </summary>
        private readonly string devicePassword=string.Empty;
        /// <summary>
        /// Matches any character outside 1-9, so IsMatch is true as soon as one disallowed
        /// character is present, and the empty string never matches.
        /// </summary>
        Regex isnumber = new Regex("[^1-9]");
        public string LabelText
        {
            get { return this.label2.Text; }
            set { this.label2.Text = value; }
        }
         
        public int oldpasswordMaxLength
        {
            get { return this.txtOldPassword.MaxLength; }
            set { this.txtOldPassword.MaxLength = value; }
        }
        /// <summary>
        /// Besides capping input, this value selects validation: 6 gives the 2-6 length rule and
        /// plain messages, 10 gives 1-10 and the DS messages, and any other value skips both the
        /// length check and the invalid-character message.
        /// </summary>
        public int newpasswordMaxLength
        {
            get { return this.txtPassword.MaxLength; }
            set { this.txtPassword.MaxLength = value; }
        }
        public int confirmPasswordMaxLength
        {
            get { return this.txtConfirmPass.MaxLength; }
            set { this.txtConfirmPass.MaxLength = value; }
        }
        /// <summary>
        /// Set from the confirmation box only on a successful OK and stays null otherwise; as an
        /// auto-property it stays readable after the dialog is disposed.
        /// </summary>
        public string NewPassword { get; set; }
        /// <summary>
        /// Write-only; compiles the given pattern into isnumber, replacing the default, so "[^1-6]"
        /// also rejects 7, 8 and 9.
        /// </summary>
        public string isNumber
        {
            set { this.isnumber = new Regex(value); }
        }
        
        public ChangePasswordDlg(string password)
        {
            InitializeComponent();
            // One empty ContextMenu shared by all three boxes replaces the default edit menu, so
            // right-click offers no Paste.
            ContextMenu noPasteMenu = new ContextMenu();
            txtOldPassword.ContextMenu = noPasteMenu;
            txtPassword.ContextMenu = noPasteMenu;
            txtConfirmPass.ContextMenu = noPasteMenu;
            // Trailing zeros are removed before comparison, e.g. "123400" becomes "1234", so the
            // user must type the password without them; a null argument throws here.
            devicePassword = password.TrimEnd(new char[] { '0' });
        }

        /// <summary>
        /// Recomputes from all three boxes, like the other two TextChanged handlers, so the order
        /// of typing does not matter.
        /// </summary>
        private void txtConfirmPass_TextChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = !((string.IsNullOrEmpty(txtConfirmPass.Text)) || (string.IsNullOrEmpty(txtPassword.Text)) ||(string.IsNullOrEmpty(txtOldPassword.Text)));
        }

        /// <summary>
        /// Checks stop at the first failure: old password correct, new differs from old, new equals
        /// confirmation, then length. Each failure shows an error, clears all three boxes, whose
        /// TextChanged handlers then disable OK, and focuses the old-password box.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        { 
            if (!(txtOldPassword.Text.Equals(devicePassword)))
            {
                MessageBox.Show(Resources.Password_Incorrect_password, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                txtOldPassword.Text = string.Empty;
                txtPassword.Text = string.Empty;
                txtConfirmPass.Text = string.Empty;
                txtOldPassword.Focus();
                return;
            }
            // Reached only with the old password known correct, so this rejects reusing the
            // current password.
            if (txtOldPassword.Text.Equals(txtPassword.Text))
            {
                MessageBox.Show(Resources.Message_Password_Same, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                txtOldPassword.Text = string.Empty;
                txtPassword.Text = string.Empty;
                txtConfirmPass.Text = string.Empty;
                txtOldPassword.Focus();
                return;
            }
            if (!(txtPassword.Text.Equals(txtConfirmPass.Text)))
            {
                MessageBox.Show(Resources.ChangePassword_Password_Do_Not_Match, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                txtOldPassword.Text = string.Empty;
                txtPassword.Text = string.Empty;
                txtConfirmPass.Text = string.Empty;
                txtOldPassword.Focus();
                return;
            } 
            // Example with MaxLength 6: "1" fails since length 1 is below 2, while "12" passes.
            if (txtPassword.MaxLength == 6)
            {
                if (!(txtPassword.Text.Length >= 2 && txtPassword.Text.Length <= 6))
                {
                    MessageBox.Show(Resources.Password_Invalid_Length, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    txtOldPassword.Text = string.Empty;
                    txtPassword.Text = string.Empty;
                    txtConfirmPass.Text = string.Empty;
                    txtOldPassword.Focus();
                    return; 
                } 
            }

            if (txtPassword.MaxLength == 10)
            {
                if (!(txtPassword.Text.Length >= 1 && txtPassword.Text.Length <= 10))
                {
                    MessageBox.Show(Resources.DS_Password_Invalid_Length, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    txtOldPassword.Text = string.Empty;
                    txtPassword.Text = string.Empty;
                    txtConfirmPass.Text = string.Empty;
                    txtOldPassword.Focus();
                    return; 
                } 
            }
            // At this point the confirmation equals txtPassword.Text; setting DialogResult makes
            // ShowDialog return OK.
            NewPassword = txtConfirmPass.Text;  
            DialogResult = DialogResult.OK;
            Close();
        } 

        
         
        /// <summary>
        /// Runs on every change: if any character breaks the pattern, the whole box is cleared, not
        /// just the bad character. ResetText raises TextChanged again, but the empty text does not
        /// match, so it does not loop.
        /// </summary>
        private void txtPassword_TextChanged(object sender, EventArgs e)
        { 

            if (isnumber.IsMatch(this.txtPassword.Text))
            {
                if (this.txtPassword.MaxLength == 6)
                {
                   MessageBox.Show(Resources.ChangePassword_Invalid_Password, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                 }
                else if (this.txtPassword.MaxLength == 10)
                {
                   MessageBox.Show(Resources.DS_ChangePassword_Invalid_Password, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                 }
                txtPassword.ResetText();     
            } 
                
            btnOk.Enabled = !((string.IsNullOrEmpty(txtConfirmPass.Text)) || (string.IsNullOrEmpty(txtPassword.Text))|| (string.IsNullOrEmpty(txtOldPassword.Text)));
        }

        private void txtPassword_Enter(object sender, EventArgs e)
        {
           
        }

        private void txtOldPassword_TextChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = !((string.IsNullOrEmpty(txtConfirmPass.Text)) || (string.IsNullOrEmpty(txtPassword.Text))|| (string.IsNullOrEmpty(txtOldPassword.Text)));
        }
    }
    #endregion
}
