/*
 * Dialog that checks a pasted license code through the licensing library and saves it only when
 * its status is Genuine; Cancel and Escape return Cancel without saving.
 */
using LogicNP.CryptoLicensing;
using System;
using System.Windows.Forms;

namespace DotNet.OrderEntry.TDForm
{
    /// <summary>
    /// Asks for a license code. A genuine code is saved and the dialog returns OK; any other
    /// status is reported and the dialog stays open.
    /// </summary>
    public partial class Activation : Form
    {
        public Activation()
        {
            InitializeComponent();
        }

        private void buttonActivate_Click(object sender, EventArgs e)
        {
            CryptoLicense license = CryptoLicenseManagement.CreateLicense();
            // Trim strips the spaces and line breaks that the multiline box lets through before
            // the code is checked.
            license.LicenseCode = textBoxLicenseCode.Text.Trim();
            if (license.Status == LicenseStatus.Genuine)
            {
                license.Save();
                // The Activate button has no DialogResult of its own, so only this line closes the
                // modal form and gives OK to the ShowDialog caller.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("The license code is not valid (" + license.Status + ").", "Activation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxLicenseCode.Focus();
            }
        }

        private void InitializeComponent()
        {
            this.labelLicenseCode = new System.Windows.Forms.Label();
            this.textBoxLicenseCode = new System.Windows.Forms.TextBox();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelLicenseCode
            // 
            this.labelLicenseCode.AutoSize = true;
            this.labelLicenseCode.Location = new System.Drawing.Point(12, 15);
            this.labelLicenseCode.Name = "labelLicenseCode";
            this.labelLicenseCode.Text = "License Code";
            // 
            // textBoxLicenseCode
            // 
            this.textBoxLicenseCode.Location = new System.Drawing.Point(12, 35);
            this.textBoxLicenseCode.Multiline = true;
            this.textBoxLicenseCode.Name = "textBoxLicenseCode";
            this.textBoxLicenseCode.Size = new System.Drawing.Size(360, 80);
            this.textBoxLicenseCode.TabIndex = 0;
            // 
            // buttonActivate
            // 
            this.buttonActivate.Location = new System.Drawing.Point(216, 125);
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.Size = new System.Drawing.Size(75, 25);
            this.buttonActivate.TabIndex = 1;
            this.buttonActivate.Text = "Activate";
            this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 125);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // Activation
            // 
            this.AcceptButton = this.buttonActivate;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 162);
            this.Controls.Add(this.labelLicenseCode);
            this.Controls.Add(this.textBoxLicenseCode);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Activation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "License Activation";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelLicenseCode;
        private System.Windows.Forms.TextBox textBoxLicenseCode;
        private System.Windows.Forms.Button buttonActivate;
        private System.Windows.Forms.Button buttonCancel;
    }
}
