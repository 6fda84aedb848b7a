/*
 * Builds the broker's sign-in address from the callback and consumer key in TDAccessTokens,
 * reduces whatever the user pastes to a bare authorization code and passes it to
 * TDWeb.GetAppRegistrationTokens; the dialog returns OK only if that call does not throw.
 */
using DotNet.TD.Api;
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DotNet.OrderEntry.TDForm
{
    /// <summary>
    /// Registers the program with the broker: shows the authorization address to open, takes the
    /// code the broker hands back (or the whole redirected address that carries it) and exchanges
    /// it for tokens, which are saved for later runs.
    /// </summary>
    public partial class AppRegistration : Form
    {
        private static readonly HttpClient client = new HttpClient();

        public AppRegistration()
        {
            InitializeComponent();
            TDAccessTokens tokens = new TDAccessTokens();
            // The callback is escaped because it sits inside a query value; %40 is the escaped @
            // joined to the key.
            textBoxAuthorizationUrl.Text = "https://auth.tdameritrade.com/auth?response_type=code&redirect_uri=" + Uri.EscapeDataString(tokens.CallbackUrl) + "&client_id=" + tokens.ConsumerKey + "%40AMER.OAUTHAP";
        }

        private async void buttonRegister_Click(object sender, EventArgs e)
        {
            string code = textBoxCode.Text.Trim();
            Match redirected = Regex.Match(code, "[?&]code=([^&]*)");
            if (redirected.Success)
            {
                code = redirected.Groups[1].Value;
            }
            try
            {
                // Disabled during the await so a second press cannot start another exchange; it is
                // re-enabled only on failure, since success closes the dialog.
                buttonRegister.Enabled = false;
                await new TDWeb(client).GetAppRegistrationTokens(Uri.UnescapeDataString(code));
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "App Registration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                buttonRegister.Enabled = true;
            }
        }

        private void InitializeComponent()
        {
            this.labelAuthorizationUrl = new System.Windows.Forms.Label();
            this.textBoxAuthorizationUrl = new System.Windows.Forms.TextBox();
            this.labelCode = new System.Windows.Forms.Label();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelAuthorizationUrl
            // 
            this.labelAuthorizationUrl.AutoSize = true;
            this.labelAuthorizationUrl.Location = new System.Drawing.Point(12, 15);
            this.labelAuthorizationUrl.Name = "labelAuthorizationUrl";
            this.labelAuthorizationUrl.Text = "1. Open this address in a browser and sign in to TD Ameritrade:";
            // 
            // textBoxAuthorizationUrl
            // 
            this.textBoxAuthorizationUrl.Location = new System.Drawing.Point(12, 35);
            this.textBoxAuthorizationUrl.Name = "textBoxAuthorizationUrl";
            this.textBoxAuthorizationUrl.ReadOnly = true;
            this.textBoxAuthorizationUrl.Size = new System.Drawing.Size(460, 20);
            this.textBoxAuthorizationUrl.TabIndex = 0;
            // 
            // labelCode
            // 
            this.labelCode.AutoSize = true;
            this.labelCode.Location = new System.Drawing.Point(12, 70);
            this.labelCode.Name = "labelCode";
            this.labelCode.Text = "2. Paste the address the browser is sent to, or the code it carries:";
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new System.Drawing.Point(12, 90);
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.Size = new System.Drawing.Size(460, 20);
            this.textBoxCode.TabIndex = 1;
            // 
            // buttonRegister
            // 
            this.buttonRegister.Location = new System.Drawing.Point(316, 125);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(75, 25);
            this.buttonRegister.TabIndex = 2;
            this.buttonRegister.Text = "Register";
            this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(397, 125);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // AppRegistration
            // 
            this.AcceptButton = this.buttonRegister;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(484, 162);
            this.Controls.Add(this.labelAuthorizationUrl);
            this.Controls.Add(this.textBoxAuthorizationUrl);
            this.Controls.Add(this.labelCode);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.buttonRegister);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppRegistration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TD App Registration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelAuthorizationUrl;
        private System.Windows.Forms.TextBox textBoxAuthorizationUrl;
        private System.Windows.Forms.Label labelCode;
        private System.Windows.Forms.TextBox textBoxCode;
        private System.Windows.Forms.Button buttonRegister;
        private System.Windows.Forms.Button buttonCancel;
    }
}
