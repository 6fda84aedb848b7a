/*
 * Runs the order-entry window. On load it applies saved settings, checks the license, then
 * connects through TDWeb and fills the account list, or sends the user to app registration when
 * there is no connection. CalculateValues turns the Buy and Stop boxes into display labels: risk
 * per share, share count, total, and the 0.5R, 1R and 2R prices. The long and short buttons
 * validate the prices, call CalculateValues, then read the quantity and 2R price back from those
 * labels to place a bracket order. The labels are therefore the shared state between calculation
 * and order placement. The defaults and the pin state are stored in Properties.Settings.Default.
 */
using DotNet.TD.Api;
using LogicNP.CryptoLicensing;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DotNet.OrderEntry.TDForm
{
    public partial class OrderEntry : Form
    {
        /// <summary>
        /// One static HttpClient is shared by every instance of the form and is passed to TDWeb
        /// when the form loads.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Assigned in OrderEntry_Load after the license check; the registration, order and
        /// symbol-lookup handlers all call through it.
        /// </summary>
        TDWeb web;
        /// <summary>
        /// Created in OrderEntry_Load before tryToStartOrderEntryScreen, which reads it at once.
        /// </summary>
        CryptoLicense licenseManager;
        public OrderEntry()
        {
            InitializeComponent();
        }

        private async void tDAppRegistrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await showAppRegistrationWindow();
        }

        /// <summary>
        /// Shows the registration dialog modally. It is reached both from the menu item and from
        /// load when TDWeb reports no connection.
        /// </summary>
        private async Task showAppRegistrationWindow()
        {
            AppRegistration appReg = new AppRegistration();
            appReg.ShowDialog(this);
            // The connection is checked again after the registration dialog closes. If there is
            // still no connection the application exits, because accounts cannot be listed. A
            // failed account call is reported as at start.
            if (web.IsConnected())
            {
                try
                {
                    SetAccountValues(await web.GetAccounts());
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Get Accounts Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Please complete app registration with TD Ameritrade to continue.", "App Registration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// The order matters. Settings come first so the risk-per-trade label holds a number before
        /// any calculation. The license is created before it is checked. TDWeb is built only after
        /// the check, so an exit during licensing never opens a connection.
        /// </summary>
        private async void OrderEntry_Load(object sender, EventArgs e)
        {
            this.SetDefaultValues();

            licenseManager = CryptoLicenseManagement.CreateLicense();
            tryToStartOrderEntryScreen();
            web = new TDWeb(client);
            if (web.IsConnected())
            {
                try
                {
                    SetAccountValues(await web.GetAccounts());
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message, "Get Accounts Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                await showAppRegistrationWindow();
            }
        }

        /// <summary>
        /// Hides the main form while the modal activation dialog is open.
        /// </summary>
        private void showActivationScreen()
        {
            Activation activationForm = new Activation();

            this.Hide();

            // The dialog result is compared through its string form, so this branch means
            // DialogResult.OK. The application then restarts and the current process exits, so the
            // new license is loaded from a fresh start.
            if (activationForm.ShowDialog(this).ToString() == "OK")
            {
                System.Windows.Forms.Application.Restart();
                System.Environment.Exit(0);
            }
            else
            {
                // On cancel, the form comes back only if the current license is already genuine;
                // otherwise the process ends.
                if (licenseManager.Status == LogicNP.CryptoLicensing.LicenseStatus.Genuine)
                {
                    this.Show();
                }
                else
                {
                    MessageBox.Show("Please license to run application.  Contact support for help with licensing.", "Invalid License", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    System.Environment.Exit(0);
                }
            }
        }

        private void tryToStartOrderEntryScreen()
        {
            // When no stored license can be loaded, the trial license code is saved, so a first
            // run starts as an evaluation.
            if (!licenseManager.Load())
            {

                licenseManager.LicenseCode = CryptoLicenseConfig.trialLicense;
                licenseManager.Save();
            }

            // An expired evaluation, or any status other than Genuine, goes to the activation
            // screen. A running evaluation goes to the days-remaining branch. Anything else falls
            // to the final check.
            if ((licenseManager.IsEvaluationLicense() &&
                    licenseManager.IsEvaluationExpired()) ||
                    licenseManager.Status != LogicNP.CryptoLicensing.LicenseStatus.Genuine)
            {

                showActivationScreen();
            }
            else if (licenseManager.IsEvaluationLicense() &&
                    !licenseManager.IsEvaluationExpired())
            {

                if (licenseManager.HasMaxUsageDays)
                {
                    // Days left count the current day. With MaxUsageDays 30 and CurrentUsageDays
                    // 10, the difference is 20 and the message shows 21. A negative difference is
                    // shown as 0.
                    int diffDays = licenseManager.MaxUsageDays -
                        licenseManager.CurrentUsageDays;
                    if (diffDays < 0)
                        diffDays = 0;
                    else
                        diffDays++;
                    MessageBox.Show(string.Format(
                        "Trial License: {0} of {1} days remaining.",
                        diffDays, licenseManager.MaxUsageDays), "Trial License",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // An evaluation license without a usage-day limit ends the process without a
                    // message.
                    System.Environment.Exit(0);
                }

            }
            else
            {
                // A genuine, non-evaluation license returns here, and loading continues.
                if (licenseManager.IsEvaluationLicense() == false &&
                    licenseManager.Status == LogicNP.CryptoLicensing.LicenseStatus.Genuine)
                {
                    return;
                }
                showActivationScreen();
            }
        }

        /// <summary>
        /// Also called after the settings dialog closes, so changed settings take effect at once.
        /// Risk per trade is kept as label text and parsed again by every CalculateValues call.
        /// </summary>
        private void SetDefaultValues()
        {
            comboBoxStrategy.Text = Properties.Settings.Default.strategy;
            comboBoxOrderType.Text = Properties.Settings.Default.ordertype;
            labelRiskPerTradeDisp.Text = Properties.Settings.Default.riskpertrade.ToString();            
            
            // The border colour shows the pin state: green when the window stays on top, silver
            // when it does not.
            if (Properties.Settings.Default.pintopmost)
            {
                this.TopMost = true;
                this.buttonTopMost.FlatAppearance.BorderColor = Color.Green;
            } else {
                this.TopMost = false;
                this.buttonTopMost.FlatAppearance.BorderColor = Color.Silver;
            }
        }

        /// <summary>
        /// Refills the account list from the JSON array, adding each element's
        /// securitiesAccount.accountId as plain text.
        /// </summary>
        private void SetAccountValues(JArray accounts)
        {
            this.comboBoxAccount.Items.Clear();
            foreach (JToken token in accounts)
            {
                comboBoxAccount.Items.Add(token["securitiesAccount"]["accountId"].ToString());
                // Setting SelectedIndex inside the loop leaves the first account selected. An
                // empty array leaves the box empty with nothing selected. An element missing those
                // keys throws, and both callers show the error in a message box.
                comboBoxAccount.SelectedIndex = 0;
            }
        }

        private async void buttonLongOrder_Click(object sender, EventArgs e)
        {
            try
            {
                // edit box validation
                if (String.IsNullOrWhiteSpace(textBoxSymbol.Text) || String.IsNullOrWhiteSpace(textBoxBuy.Text) || String.IsNullOrWhiteSpace(textBoxStop.Text))
                {
                    MessageBox.Show("Symbol, Buy Price and Stop Price must be filled out!", "Missing Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxBuy.Focus();
                    return;
                }

                // Convert.ToDecimal throws on non-numeric text; the catch below shows it as an
                // error.
                if (Convert.ToDecimal(textBoxStop.Text) >= Convert.ToDecimal(textBoxBuy.Text))
                {
                    MessageBox.Show("Stop must be lower than Buy price to go long stock!", "Long Stock Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxBuy.Focus();
                    return;
                }

                if (!String.IsNullOrWhiteSpace(textBoxSymbol.Text) && !String.IsNullOrWhiteSpace(textBoxBuy.Text) && !String.IsNullOrWhiteSpace(textBoxStop.Text))
                {
                    // Recomputes the labels from the current box text, because the order below
                    // reads its quantity and 2R price from those labels rather than from the
                    // boxes.
                    CalculateValues();

                    // Only the AON strategy places an order; any other strategy text leaves the
                    // click with no effect.
                    if (comboBoxStrategy.Text == "AON")
                    {

                        // The order uses the typed Buy price as the entry, the 2R label as the
                        // profit target and the typed Stop price as the stop.
                        await web.PlaceLongOrderAONTriggerOCO(comboBoxAccount.Text, textBoxSymbol.Text, Convert.ToInt32(labelQuantityDisp.Text), comboBoxOrderType.Text, Convert.ToDouble(textBoxBuy.Text), Convert.ToDouble(labelTwoRDisp.Text), Convert.ToDouble(textBoxStop.Text));
                    }
                }
            } catch(Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxBuy.Focus();
            }
        }
        /// <summary>
        /// Flips the pin state, applies it to the window and saves the setting at once, so it
        /// survives a restart.
        /// </summary>
        private void buttonTopMost_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.pintopmost)
            {
                this.TopMost = false;
                this.buttonTopMost.FlatAppearance.BorderColor = Color.Silver;
                Properties.Settings.Default.pintopmost = false;
                Properties.Settings.Default.Save();
            }
            else
            {
                this.TopMost = true;
                this.buttonTopMost.FlatAppearance.BorderColor = Color.Green;
                Properties.Settings.Default.pintopmost = true;
                Properties.Settings.Default.Save();
            }

            this.labelSymbol.Focus();
        }

        /// <summary>
        /// Buy has no Leave handler, so the displayed values refresh only when Stop loses focus or
        /// an order button runs CalculateValues.
        /// </summary>
        private void textBoxStop_Leave(object sender, EventArgs e)
        {
            CalculateValues();
        }

        /// <summary>
        /// Does nothing unless both Buy and Stop hold non-blank text. Each target is buy plus risk
        /// times a multiple. With buy 10.50 and stop 10.00, that gives 10.75, 11.00 and 11.50. For
        /// a short with buy 10.00 and stop 10.30, the risk is -0.30 and 2R is 9.40.
        /// </summary>
        private void CalculateValues()
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(textBoxBuy.Text) && !String.IsNullOrWhiteSpace(textBoxStop.Text))
                {
                    // Holds the signed difference buy minus stop, so it is negative whenever the
                    // stop is above the buy price.
                    this.labelRiskCentsDisp.Text = Convert.ToString(Convert.ToDecimal(textBoxBuy.Text) - Convert.ToDecimal(textBoxStop.Text));
                    // Shares are the whole part of risk per trade / (buy - stop). With risk 100, buy
                    // 10.50 and stop 10.00, the risk per share is 0.50, so 200 shares and a total
                    // of 2100. When stop is above buy the divisor is negative and Math.Truncate
                    // rounds toward zero: risk 100 over -0.30 is -333.33, which becomes -333, so a
                    // short never risks more than the risk per trade either.
                    this.labelQuantityDisp.Text = Convert.ToString(Math.Truncate(Convert.ToDecimal(labelRiskPerTradeDisp.Text) / Convert.ToDecimal(labelRiskCentsDisp.Text)));
                    // Total is buy times quantity, so it is negative for a short.
                    this.labelTotalDisp.Text = Convert.ToString(Convert.ToDecimal(textBoxBuy.Text) * Convert.ToDecimal(labelQuantityDisp.Text));
                    this.labelHalfRDisp.Text = Convert.ToString(Convert.ToDecimal(textBoxBuy.Text) + (Convert.ToDecimal(labelRiskCentsDisp.Text) * Convert.ToDecimal(0.5)));
                    this.labelOneRDisp.Text = Convert.ToString(Convert.ToDecimal(textBoxBuy.Text) + (Convert.ToDecimal(labelRiskCentsDisp.Text) * Convert.ToDecimal(1)));
                    this.labelTwoRDisp.Text = Convert.ToString(Convert.ToDecimal(textBoxBuy.Text) + (Convert.ToDecimal(labelRiskCentsDisp.Text) * Convert.ToDecimal(2)));
                }
            }
            catch (Exception ex)
            {
                // Any parse failure, or a zero divisor when buy equals stop, lands here. Both
                // price boxes are then cleared.
                MessageBox.Show("Error Calculating Values: " + ex.Message, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxBuy.Clear();
                textBoxStop.Clear();
                textBoxBuy.Focus();
            }
        }

        /// <summary>
        /// Mirrors the long order, but requires the stop to be above the buy price.
        /// </summary>
        private async void buttonShortOrder_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(textBoxSymbol.Text) || String.IsNullOrWhiteSpace(textBoxBuy.Text) || String.IsNullOrWhiteSpace(textBoxStop.Text))
                {
                    MessageBox.Show("Symbol, Buy Price and Stop Price must be filled out!", "Missing Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxBuy.Focus();
                    return;
                }

                if (Convert.ToDecimal(textBoxBuy.Text) >= Convert.ToDecimal(textBoxStop.Text))
                {
                    MessageBox.Show("Stop must be higher than Buy price to go short stock!", "Short Stock Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxBuy.Focus();
                    return;
                }

                if (!String.IsNullOrWhiteSpace(textBoxSymbol.Text) && !String.IsNullOrWhiteSpace(textBoxBuy.Text) && !String.IsNullOrWhiteSpace(textBoxStop.Text))
                {
                    CalculateValues();

                    if (comboBoxStrategy.Text == "AON")
                    {
                        // CalculateValues gives a negative share count for a short, so Math.Abs
                        // turns it positive. For example, -333 is sent as 333.
                        await web.PlaceShortOrderAONTriggerOCO(comboBoxAccount.Text, textBoxSymbol.Text, Math.Abs(Convert.ToInt32(labelQuantityDisp.Text)), comboBoxOrderType.Text, Convert.ToDouble(textBoxBuy.Text), Convert.ToDouble(labelTwoRDisp.Text), Convert.ToDouble(textBoxStop.Text));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxBuy.Focus();
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showAboutScreen();
        }

        private void showAboutScreen()
        {
            var about = new About();
            // Show rather than ShowDialog, so the About window stays open beside the main form,
            // owned by it.
            about.Show(this);
        }

        private void viewHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start opens the help page in the system's default handler.
            Process.Start("https://vendor.example/bracket-order-trader-tdameritrade/");
        }

        private void licenseManagementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same activation flow as at startup, so choosing OK here also restarts the
            // application.
            showActivationScreen();
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showSettingsScreen();
        }

        /// <summary>
        /// The main form stays hidden while the settings dialog is open, then the saved values are
        /// applied again.
        /// </summary>
        private void showSettingsScreen()
        { 
            Settings settings = new Settings();
            this.Hide();
            settings.ShowDialog(this);

            this.Show();
            SetDefaultValues();
        }

        private void toolStripStatusConnection_Click(object sender, EventArgs e)
        {

        }

        private void textBoxSymbol_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Looks up the typed symbol when it loses focus. A description is shown only when exactly
        /// one match comes back. No matches reset it to "-", and several matches leave the previous
        /// description in place.
        /// </summary>
        private async void textBoxSymbol_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textBoxSymbol.Text))
            {
                try
                {
                    JObject symbols = await web.GetSymbols(textBoxSymbol.Text, "symbol-search");
                    if (symbols.Count == 0)
                    {
                        labelSymbolDesc.Text = "-";
                    } else if (symbols.Count == 1)
                    {

                        // With a count of one, this loop runs exactly once.
                        foreach (var instrument in symbols)
                        {
                            this.labelSymbolDesc.Text = instrument.Value["description"].ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Lookup failures are only written to the console; the user sees no message.
                    Console.WriteLine("textBoxSymbol_Leave: " + ex.Message);
                }
            }
        }

        private void textBoxSymbol_Enter(object sender, EventArgs e)
        {
            // Selecting all on Enter and on Click lets new typing replace the old value, and the
            // same pattern is used for Buy and Stop.
            this.textBoxSymbol.SelectAll();
        }

        private void textBoxSymbol_Click(object sender, EventArgs e)
        {
            this.textBoxSymbol.SelectAll();
        }

        private void textBoxBuy_Enter(object sender, EventArgs e)
        {
            this.textBoxBuy.SelectAll();
        }

        private void textBoxBuy_Click(object sender, EventArgs e)
        {
            this.textBoxBuy.SelectAll();
        }

        private void textBoxStop_Enter(object sender, EventArgs e)
        {
            this.textBoxStop.SelectAll();
        }

        private void textBoxStop_Click(object sender, EventArgs e)
        {
            this.textBoxStop.SelectAll();
        }

        private void purchaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the purchase page in the system's default handler.
            Process.Start("https://store.vendor.example/orderentry2rtd");
        }

        private void homepageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://vendor.example");
        }

        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A mailto link opens the default mail client with the subject already filled in.
            Process.Start("mailto:support@vendor.example?subject=Bracket Order Trader - TD Ameritrade");
        }
    }
}
