/*
 * Tests the start-up pieces of the program: licence checks, the activation dialog, saved settings,
 * the pin button and the about box. Settings persist to disk between tests, so ReloadSettings
 * stands in for a restart. Each test that changes settings saves the defaults back, because the
 * next test's assertions expect LIMIT, AON and 100.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using DotNet.OrderEntry.TDForm;
using LogicNP.CryptoLicensing;
using Xunit;

public class ProgramStartTests
{
    /// <summary>Reads the program's settings again from disk, as a restarted program does.</summary>
    private static void ReloadSettings()
    {
        // The settings object is found by reflection through its full type name. Reload drops the
        // in-memory values and rereads the stored ones.
        var settings = (ApplicationSettingsBase)typeof(OrderEntry).Assembly.GetType("DotNet.OrderEntry.TDForm.Properties.Settings").GetProperty("Default").GetValue(null);
        settings.Reload();
    }

    [Fact]
    public void LicenseWithTheTrialCodeIsNotGenuineSoActivationIsAsked()
    {
        // Saving and loading again shows that the code survives storage. It shows as well that the
        // trial code alone gives a status other than Genuine without counting as an evaluation
        // licence.
        var license = CryptoLicenseManagement.CreateLicense();
        license.LicenseCode = CryptoLicenseConfig.trialLicense;
        license.Save();

        var stored = CryptoLicenseManagement.CreateLicense();
        stored.Load();
        Assert.Equal(CryptoLicenseConfig.trialLicense, stored.LicenseCode ?? "");
        Assert.NotEqual(LicenseStatus.Genuine, stored.Status);
        Assert.False(stored.IsEvaluationLicense());
    }

    [Fact]
    public void ActivationRefusesACodeAndStaysOpen()
    {
        Ui.Run(() =>
        {
            var activation = new Activation();
            // The code is an arbitrary one carrying no valid signature.
            Ui.Get<TextBox>(activation, "textBoxLicenseCode").Text = "SOME-CODE-1234";
            Ui.Handle(activation, "buttonActivate_Click");

            // None means the dialog did not close, so the user can try another code.
            Assert.Equal(DialogResult.None, activation.DialogResult);
            Assert.Contains(Ui.Boxes, b => b.StartsWith("Activation Error") && b.Contains("InvalidSignature"));
        });
    }

    [Fact]
    public void SettingsAreSavedAndReappliedToTheWindow()
    {
        Ui.Run(() =>
        {
            var settings = new Settings();
            Ui.Get<ComboBox>(settings, "comboBoxOrderType").Text = "STOP";
            Ui.Get<NumericUpDown>(settings, "numericUpDownRiskPerTrade").Value = 250;
            Ui.Get<CheckBox>(settings, "checkBoxPinTopMost").Checked = false;
            Ui.Handle(settings, "buttonSave_Click");
            // A successful save closes the dialog with OK.
            Assert.Equal(DialogResult.OK, settings.DialogResult);

            ReloadSettings();
            var window = new OrderEntry();
            Ui.Handle(window, "SetDefaultValues");
            Assert.Equal("STOP", Ui.Get<ComboBox>(window, "comboBoxOrderType").Text);
            // The strategy is not set in the dialog and stays AON.
            Assert.Equal("AON", Ui.Get<ComboBox>(window, "comboBoxStrategy").Text);
            Assert.Equal("250", Ui.Get<Label>(window, "labelRiskPerTradeDisp").Text);
            Assert.False(window.TopMost);

            // puts the defaults back for the pin test, which expects them
            Ui.Get<ComboBox>(settings, "comboBoxOrderType").Text = "LIMIT";
            Ui.Get<NumericUpDown>(settings, "numericUpDownRiskPerTrade").Value = 100;
            Ui.Handle(settings, "buttonSave_Click");
        });
    }

    [Fact]
    public void PinButtonTogglesTopMostAndKeepsIt()
    {
        Ui.Run(() =>
        {
            var window = new OrderEntry();
            Ui.Handle(window, "SetDefaultValues");
            bool before = window.TopMost;

            Ui.Handle(window, "buttonTopMost_Click");
            // Each click flips TopMost. The border turns green when the window is now pinned and
            // silver when it is not.
            Assert.Equal(!before, window.TopMost);
            Assert.Equal(before ? Color.Silver : Color.Green, Ui.Get<Button>(window, "buttonTopMost").FlatAppearance.BorderColor);

            ReloadSettings();
            var restarted = new OrderEntry();
            Ui.Handle(restarted, "SetDefaultValues");
            // The new state survives a reload of the settings, while the other defaults stay as
            // they were.
            Assert.Equal(!before, restarted.TopMost);
            Assert.Equal("AON", Ui.Get<ComboBox>(restarted, "comboBoxStrategy").Text);
            Assert.Equal("LIMIT", Ui.Get<ComboBox>(restarted, "comboBoxOrderType").Text);
            Assert.Equal("100", Ui.Get<Label>(restarted, "labelRiskPerTradeDisp").Text);
            // The second click restores the pin state the test found, for later runs.
            Ui.Handle(restarted, "buttonTopMost_Click");
        });
    }

    [Fact]
    public void AboutShowsNameAndVersion()
    {
        Ui.Run(() =>
        {
            var about = new About();
            Assert.Equal("Bracket Order Trader TD Ameritrade", Ui.Get<Label>(about, "labelProductName").Text);
            Assert.Equal("Version 1.0.0", Ui.Get<Label>(about, "labelVersion").Text);
        });
    }
}
