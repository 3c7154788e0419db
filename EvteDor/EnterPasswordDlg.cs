/*
 * Asks for the device password once and compares the entry with the stored password after its
 * trailing '0' padding is trimmed. A match sets TransferStatus to Continue and closes with
 * DialogResult.OK. A mismatch shows an error, sets IncorrectPassword and closes with Abort, so the
 * caller must reopen the dialog for another try.
 */
using System;
using System.Windows.Forms;
using EvteDor.Properties;
using System.Runtime.InteropServices;

namespace EvteDor
{
    #region EnterPasswordDlg
    /// <summary>
    /// Dialog that asks for the device password before access. TransferStatus tells the caller how
    /// it ended.
    /// </summary>
    [ComVisible(false)]
    public class EnterPasswordDlg : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnOk;

        /// <summary>
        /// Releases the designer container, if one exists, then the form itself.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterPasswordDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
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
            // EnterPasswordDlg
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnterPasswordDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The stored password with trailing '0' characters removed, as in ChangePasswordDlg.
        /// </summary>
        private readonly string devicePassword = string.Empty;

        public string Label1Text
        {
            get { return this.label1.Text; }
            set { this.label1.Text = value; }
        }

        public string Label2Text
        {
            get { return this.label2.Text; }
            set { this.label2.Text = value; }
        }

        public int passwordMaxLength
        {
            get { return this.txtPassword.MaxLength; }
            set { this.txtPassword.MaxLength = value; }
        }

        /// <summary>
        /// CancelbyUser until OK is pressed, so Cancel or closing the window leaves it.
        /// </summary>
        public DownloadStatus TransferStatus { get; private set; }

        /// <summary>
        /// password must not be null, because TrimEnd is called on it.
        /// </summary>
        public EnterPasswordDlg(string password)
        {
            InitializeComponent();
            this.Text = Resources.Access_Password;
            Label1Text = Resources.EnterPassword_Label1Text;
            Label2Text = Resources.EnterPassword_Label2Text;
            // An empty context menu replaces the default one, so right-click offers no Paste.
            txtPassword.ContextMenu = new ContextMenu();
            // Set before the dialog is shown, so any close other than OK leaves this value.
            TransferStatus = DownloadStatus.CancelbyUser;
            // Example: a stored "4500" is compared as "45", so typing "4500" is refused.
            devicePassword = password.TrimEnd(new char[] { '0' });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // string.Equals compares the whole text ordinally and case-sensitively.
            if (txtPassword.Text.Equals(devicePassword))
            {
                TransferStatus = DownloadStatus.Continue;
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(Resources.Password_Incorrect_password, Resources.Dialog_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                TransferStatus = DownloadStatus.IncorrectPassword;
                DialogResult = DialogResult.Abort;
            }
            Close();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // OK stays disabled until the box holds text.
            btnOk.Enabled = !string.IsNullOrEmpty(txtPassword.Text);
        }
    }
    #endregion
}
