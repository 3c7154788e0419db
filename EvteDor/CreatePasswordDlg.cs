/*
 * Collects a new password twice and hands it back through NewPassword only after both entries
 * match and pass a length rule. The MaxLength of the first box chooses which rule and which error
 * texts apply: 6 allows two to six characters, and 10 allows one to ten. Each change to the first
 * box is tested against the forbidden-character pattern. Both text handlers keep OK disabled while
 * either box is empty. Every rejection clears both boxes, which runs those handlers again.
 */
using System;
using System.Windows.Forms;
using EvteDor.Properties;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace EvteDor
{
    #region CreatePasswordDlg
    /// <summary>
    /// Dialog for setting the first device password. The new entry must be confirmed and use only
    /// allowed digits; the defaults are those of the short variant.
    /// </summary>
    [ComVisible(false)]
    public class CreatePasswordDlg : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblNewPassword;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtConfirmPass;
        private System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.PictureBox pboNewPassword;

        /// <summary>
        /// Releases the designer container, if one was created, before the form's own resources.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreatePasswordDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtConfirmPass = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.pboNewPassword = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pboNewPassword)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblNewPassword
            // 
            resources.ApplyResources(this.lblNewPassword, "lblNewPassword");
            this.lblNewPassword.Name = "lblNewPassword";
            // 
            // lblConfirmPassword
            // 
            resources.ApplyResources(this.lblConfirmPassword, "lblConfirmPassword");
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtConfirmPass
            // 
            resources.ApplyResources(this.txtConfirmPass, "txtConfirmPass");
            this.txtConfirmPass.Name = "txtConfirmPass";
            this.txtConfirmPass.TextChanged += new System.EventHandler(this.txtConfirmPass_TextChanged);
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
            // CreatePasswordDlg
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pboNewPassword);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblNewPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblConfirmPassword);
            this.Controls.Add(this.txtConfirmPass);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreatePasswordDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pboNewPassword)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Pattern of forbidden characters: any match rejects the new password.
        /// </summary>
        Regex isnumber = new Regex("[^1-9]");

        /// <summary>
        /// Pass-through to the top label, so a caller can change the prompt before showing the
        /// dialog.
        /// </summary>
        public string Label1Text
        {
            get { return this.label1.Text; }
            set { this.label1.Text = value; }
        }

        /// <summary>
        /// As in ChangePasswordDlg, the values 6 and 10 pick the length rule and the error messages.
        /// </summary>
        public int passwordMaxLength
        {
            get { return this.txtPassword.MaxLength; }
            set { this.txtPassword.MaxLength = value; }
        }

        /// <summary>
        /// Set separately from passwordMaxLength; OK compares the two texts for equality, so a
        /// confirm box limited below the first one can never match a longer password.
        /// </summary>
        public int confirmPasswordMaxLength
        {
            get { return this.txtConfirmPass.MaxLength; }
            set { this.txtConfirmPass.MaxLength = value; }
        }

        /// <summary>
        /// Assigned only by a successful OK, from the confirm box, whose text equals the first at
        /// that point; after Cancel it keeps its earlier value.
        /// </summary>
        public string NewPassword { get; set; }

        /// <summary>
        /// Write-only. It replaces the forbidden-character pattern.
        /// </summary>
        public string isNumber
        {
            // Takes effect at the next change of the first box; text already entered is not
            // retested.
            set { this.isnumber = new Regex(value); }
        }

        public CreatePasswordDlg()
        {
            InitializeComponent();
            // No right-click Paste, as in ChangePasswordDlg.
            ContextMenu noPasteMenu = new ContextMenu();
            txtPassword.ContextMenu = noPasteMenu;
            txtConfirmPass.ContextMenu = noPasteMenu;
        }

        /// <summary>
        /// Shows the message, then clears both boxes so the password must be typed again.
        /// </summary>
        private void Reject(string message)
        {
            MessageBox.Show(message, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            // Setting the text raises TextChanged, so these two lines also disable OK again
            // through the text handlers.
            txtPassword.Text = string.Empty;
            txtConfirmPass.Text = string.Empty;
            txtPassword.Focus();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The match check runs before the length checks, so a mismatch is reported even when
            // the length is also wrong.
            if (!(txtPassword.Text.Equals(txtConfirmPass.Text)))
            {
                Reject(Resources.ChangePassword_Password_Do_Not_Match);
                return;
            }
            // Example: with MaxLength 6, a one-character entry such as "5" fails here; with
            // MaxLength 10 it passes the next check.
            if (txtPassword.MaxLength == 6 && !(txtPassword.Text.Length >= 2 && txtPassword.Text.Length <= 6))
            {
                Reject(Resources.Password_Invalid_Length);
                return;
            }
            if (txtPassword.MaxLength == 10 && !(txtPassword.Text.Length >= 1 && txtPassword.Text.Length <= 10))
            {
                Reject(Resources.DS_Password_Invalid_Length);
                return;
            }
            // Any MaxLength other than 6 or 10 reaches this point with no length check.
            NewPassword = txtConfirmPass.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // With the default pattern, "120" matches on the 0, so the message shows and the whole
            // box is emptied, not just the last character.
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
                // Clearing raises TextChanged again with empty text, which does not match the
                // default pattern, so the nested call only refreshes the OK button.
                txtPassword.ResetText();
            }
            // Reusing the confirm handler keeps the OK state in step with edits to either box.
            txtConfirmPass_TextChanged(sender, e);
        }

        private void txtConfirmPass_TextChanged(object sender, EventArgs e)
        {
            // OK stays disabled until both boxes hold text.
            btnOk.Enabled = !(string.IsNullOrEmpty(txtPassword.Text) || string.IsNullOrEmpty(txtConfirmPass.Text));
        }
    }
    #endregion
}
