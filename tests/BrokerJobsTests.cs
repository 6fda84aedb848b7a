using System;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using DotNet.OrderEntry.TDForm;
using DotNet.TD.Api;
using Newtonsoft.Json.Linq;
using Xunit;

public class BrokerJobsTests
{
    /// <summary>The window as OrderEntry_Load leaves it once connected: defaults set, its TDWeb given.</summary>
    private static OrderEntry Window(TDWeb web)
    {
        // The helper leaves out OrderEntry_Load itself. It sets the risk label to 100 and the
        // order type to LIMIT, so the sizing figures asserted below follow from those values and
        // not from the saved settings.
        var window = new OrderEntry();
        Ui.Handle(window, "SetDefaultValues");
        Ui.Set(window, "web", web);
        Ui.Get<Label>(window, "labelRiskPerTradeDisp").Text = "100";
        Ui.Get<ComboBox>(window, "comboBoxOrderType").Text = "LIMIT";
        return window;
    }

    /// <summary>
    /// Only the text is set and no Leave handler is raised, so each test triggers the calculation
    /// or order itself.
    /// </summary>
    private static void Enter(OrderEntry window, string symbol, string buy, string stop)
    {
        Ui.Get<TextBox>(window, "textBoxSymbol").Text = symbol;
        Ui.Get<TextBox>(window, "textBoxBuy").Text = buy;
        Ui.Get<TextBox>(window, "textBoxStop").Text = stop;
    }

    private static decimal Shown(OrderEntry window, string label)
    {
        return decimal.Parse(Ui.Get<Label>(window, label).Text);
    }

    [Fact]
    public void RegistrationSavesTokensAndTheAccountsFillTheList()
    {
        Broker.Server.Orders.Clear();
        // Stores empty tokens with expiry dates long past, so registration starts with no usable
        // tokens; the asserts below then show that the dialog stored a fresh refresh token.
        TDAccessTokens.SaveAppRegistrationSettings("", "", DateTime.MinValue, DateTime.MinValue);
        Ui.Run(() =>
        {
            var window = Window(new TDWeb(new HttpClient()));
            // Runs when the window opens the registration dialog. It pastes a whole redirect
            // address, not a bare code, and presses Register as a user would.
            Ui.OnDialog = dialog =>
            {
                Ui.Get<TextBox>(dialog, "textBoxCode").Text = "https://127.0.0.1/?code=Ab%2Fc%2Bd%3D&state=1";
                Ui.Handle(dialog, "buttonRegister_Click");
            };
            Ui.Handle(window, "tDAppRegistrationToolStripMenuItem_Click");
            Ui.Settle();

            var accounts = Ui.Get<ComboBox>(window, "comboBoxAccount");
            Assert.Equal(new object[] { "865010001", "865010002" }, accounts.Items.Cast<object>());
            Assert.Equal("865010001", accounts.Text);
            var tokens = new TDAccessTokens();
            Assert.False(string.IsNullOrEmpty(tokens.RefreshToken));
            Assert.True(tokens.RefreshTokenExpiresAt > DateTime.Now.AddDays(80));
        });
    }

    [Fact]
    public void AFailedAccountsCallAfterTheRegistrationDialogIsReported()
    {
        Broker.Server.Orders.Clear();
        // Both tokens are ones the server never issued. Their expiry dates lie ahead, so the
        // client sends them unchanged and the accounts call fails instead of refreshing.
        TDAccessTokens.SaveAppRegistrationSettings("not-issued", "not-issued", DateTime.Now.AddHours(1), DateTime.Now.AddDays(1));
        Ui.Run(() =>
        {
            var window = Window(new TDWeb(new HttpClient()));
            // The dialog is cancelled, yet the window still asks for accounts afterwards; that
            // call's failure is what must reach a message box.
            Ui.OnDialog = dialog => dialog.DialogResult = DialogResult.Cancel;
            Ui.Handle(window, "tDAppRegistrationToolStripMenuItem_Click");
            Ui.Settle();
            Assert.Contains(Ui.Boxes, b => b.StartsWith("Get Accounts Message") && b.Contains("access token is missing, unknown or expired"));
        });
    }

    [Fact]
    public void ARefusedRegistrationCodeIsReportedAndTheDialogStays()
    {
        Ui.Run(() =>
        {
            var registration = new AppRegistration();
            // With the code box left empty, the server answers invalid_grant.
            Ui.Handle(registration, "buttonRegister_Click");
            Ui.Settle();
            // None means the click did not close the dialog, so the user can paste another code.
            Assert.Equal(DialogResult.None, registration.DialogResult);
            Assert.Contains(Ui.Boxes, b => b.StartsWith("App Registration Error") && b.Contains("invalid_grant"));
        });
    }

    [Fact]
    public void LeavingTheSymbolShowsItsDescriptionOrADash()
    {
        var web = Broker.Connect();
        Ui.Run(() =>
        {
            var window = Window(web);
            var description = Ui.Get<Label>(window, "labelSymbolDesc");
            Ui.Get<TextBox>(window, "textBoxSymbol").Text = "AAPL";
            // The description is looked up asynchronously, hence the Settle before the assert.
            Ui.Handle(window, "textBoxSymbol_Leave");
            Ui.Settle();
            Assert.Equal("Apple Inc. - Common Stock", description.Text);

            Ui.Get<TextBox>(window, "textBoxSymbol").Text = "NOSUCH";
            Ui.Handle(window, "textBoxSymbol_Leave");
            Ui.Settle();
            // A symbol the server does not know gives a single dash rather than an error box.
            Assert.Equal("-", description.Text);
        });
    }

    [Fact]
    public void LeavingTheStopSizesTheTradeAndItsTargets()
    {
        Ui.Run(() =>
        {
            // No TDWeb is given, because sizing needs no broker.
            var window = Window(null);
            Enter(window, "AAPL", "10.50", "10.00");
            // Asserted without Settle, so sizing must be done by the time the handler returns.
            // Risk is 10.50 - 10.00 = 0.50 and quantity is 100 / 0.50 = 200. The total is 200 ×
            // 10.50 = 2100, and the targets are 10.50 plus 0.25, 0.50 and 1.00 (half, one and two
            // R).
            Ui.Handle(window, "textBoxStop_Leave");
            Assert.Equal(0.50m, Shown(window, "labelRiskCentsDisp"));
            Assert.Equal(200m, Shown(window, "labelQuantityDisp"));
            Assert.Equal(2100m, Shown(window, "labelTotalDisp"));
            Assert.Equal(10.75m, Shown(window, "labelHalfRDisp"));
            Assert.Equal(11.00m, Shown(window, "labelOneRDisp"));
            Assert.Equal(11.50m, Shown(window, "labelTwoRDisp"));
        });
    }

    [Fact]
    public void AStopThatIsNoNumberIsReportedAndBothPricesCleared()
    {
        Ui.Run(() =>
        {
            var window = Window(null);
            Enter(window, "AAPL", "10.50", "ten");
            Ui.Handle(window, "textBoxStop_Leave");
            Assert.Contains(Ui.Boxes, b => b.StartsWith("Error Message: Error Calculating Values"));
            // Both prices are cleared, not just the bad stop, so the user re-enters the pair.
            Assert.Equal("", Ui.Get<TextBox>(window, "textBoxBuy").Text);
            Assert.Equal("", Ui.Get<TextBox>(window, "textBoxStop").Text);
        });
    }

    [Fact]
    public void LongOrderSendsATriggerBuyWithAnOcoPair()
    {
        var web = Broker.Connect();
        // Accounts are fetched on the test thread and handed to SetAccountValues, which stands in
        // for the call that follows registration.
        var accounts = web.GetAccounts().Result;
        Ui.Run(() =>
        {
            var window = Window(web);
            Ui.Handle(window, "SetAccountValues", accounts);
            Enter(window, "AAPL", "10.50", "10.00");
            Ui.Handle(window, "buttonLongOrder_Click");
        });

        // Single also proves that one click sends exactly one order. The child orders sit inside
        // it instead of arriving as separate posts.
        JObject order = Broker.Server.Orders.Single();
        Assert.Equal("865010001", (string)order["accountId"]);
        Assert.Equal("TRIGGER", (string)order["orderStrategyType"]);
        Assert.Equal("ALL_OR_NONE", (string)order["specialInstruction"]);
        Assert.Equal("LIMIT", (string)order["orderType"]);
        Assert.Equal(10.5, (double)order["price"]);
        Assert.Equal("Buy", (string)order["orderLegCollection"][0]["instruction"]);
        Assert.Equal(200, (int)order["orderLegCollection"][0]["quantity"]);
        JToken oco = order["childOrderStrategies"][0];
        Assert.Equal("OCO", (string)oco["orderStrategyType"]);
        JToken profit = oco["childOrderStrategies"][0], stop = oco["childOrderStrategies"][1];
        // The profit leg is a limit at the two R target, 10.50 + 2 × 0.50 = 11.50. The stop leg
        // sells at the entered stop, and both legs carry the full 200 shares.
        Assert.Equal(new object[] { "LIMIT", 11.5, "Sell", 200 }, new object[] { (string)profit["orderType"], (double)profit["price"], (string)profit["orderLegCollection"][0]["instruction"], (int)profit["orderLegCollection"][0]["quantity"] });
        Assert.Equal(new object[] { "STOP", 10.0, "Sell", 200 }, new object[] { (string)stop["orderType"], (double)stop["stopPrice"], (string)stop["orderLegCollection"][0]["instruction"], (int)stop["orderLegCollection"][0]["quantity"] });
    }

    [Fact]
    public void ShortOrderSendsATriggerSellWithAnOcoPairToBuyBack()
    {
        var web = Broker.Connect();
        var accounts = web.GetAccounts().Result;
        Ui.Run(() =>
        {
            var window = Window(web);
            Ui.Handle(window, "SetAccountValues", accounts);
            // Short entry at 10.00 with the stop above at 10.50: risk 0.50 gives 200 shares and a
            // buy-back target of 10.00 - 2 × 0.50 = 9.00.
            Enter(window, "F", "10.00", "10.50");
            Ui.Handle(window, "buttonShortOrder_Click");
        });

        JObject order = Broker.Server.Orders.Single();
        Assert.Equal("ALL_OR_NONE", (string)order["specialInstruction"]);
        Assert.Equal("SELL_SHORT", (string)order["orderLegCollection"][0]["instruction"]);
        Assert.Equal(200, (int)order["orderLegCollection"][0]["quantity"]);
        JToken oco = order["childOrderStrategies"][0];
        JToken profit = oco["childOrderStrategies"][0], stop = oco["childOrderStrategies"][1];
        Assert.Equal(new object[] { 9.0, "BUY_TO_COVER", 200 }, new object[] { (double)profit["price"], (string)profit["orderLegCollection"][0]["instruction"], (int)profit["orderLegCollection"][0]["quantity"] });
        Assert.Equal(new object[] { 10.5, "BUY_TO_COVER" }, new object[] { (double)stop["stopPrice"], (string)stop["orderLegCollection"][0]["instruction"] });
    }

    [Fact]
    public void AnOrderTheBrokerRefusesIsReported()
    {
        var web = Broker.Connect();
        var accounts = web.GetAccounts().Result;
        Ui.Run(() =>
        {
            var window = Window(web);
            Ui.Handle(window, "SetAccountValues", accounts);
            Enter(window, "NOSUCH", "10.50", "10.00");
            Ui.Handle(window, "buttonLongOrder_Click");
            Ui.Settle();
            // The server's refusal text travels through to the box after the nested prefix.
            Assert.Contains(Ui.Boxes, b => b.StartsWith("Error: Error: ") && b.Contains("Unknown symbol: NOSUCH"));
        });
        // A refused order leaves nothing on the server's list.
        Assert.Empty(Broker.Server.Orders);
    }

    [Fact]
    public void OrdersWithAnEmptyFieldOrAStopOnTheWrongSideAreReportedAndNotSent()
    {
        var web = Broker.Connect();
        var accounts = web.GetAccounts().Result;
        Ui.Run(() =>
        {
            var window = Window(web);
            Ui.Handle(window, "SetAccountValues", accounts);
            Enter(window, "", "10.50", "10.00");
            Ui.Handle(window, "buttonLongOrder_Click");
            // A stop above the buy is the wrong side for a long. The next entry's stop below the
            // buy is the wrong side for a short.
            Enter(window, "AAPL", "10.50", "11.00");
            Ui.Handle(window, "buttonLongOrder_Click");
            Enter(window, "AAPL", "10.50", "10.00");
            Ui.Handle(window, "buttonShortOrder_Click");
            // The text before the first colon of each box is its title. The three titles must
            // appear in this order, one per bad entry, with no box for a sent order.
            Assert.Equal(new[] { "Missing Data Error", "Long Stock Error", "Short Stock Error" }, Ui.Boxes.Select(b => b.Substring(0, b.IndexOf(':'))));
        });
        Assert.Empty(Broker.Server.Orders);
    }

    [Fact]
    public void AnExpiredAccessTokenIsRefreshedBeforeACall()
    {
        var web = Broker.Connect();
        var tokens = new TDAccessTokens();
        string access = tokens.AccessToken, refresh = tokens.RefreshToken;
        // Only this instance's expiry is changed, yet the client sees it and the new token shows
        // up here. TDAccessTokens properties therefore read and write shared stored values rather
        // than per-instance copies.
        tokens.ExpiresAt = DateTime.Now.AddSeconds(-1);

        Assert.Equal(2, web.GetAccounts().Result.Count);
        Assert.NotEqual(access, tokens.AccessToken);
        // A refresh of the access token alone keeps the same refresh token.
        Assert.Equal(refresh, tokens.RefreshToken);
        Assert.True(tokens.ExpiresAt > DateTime.Now.AddMinutes(25));
    }

    [Fact]
    public void AnExpiredRefreshTokenIsRenewedBeforeACall()
    {
        var web = Broker.Connect();
        var tokens = new TDAccessTokens();
        string refresh = tokens.RefreshToken;
        // Once the refresh token has expired, the next call must first obtain a new one valid for
        // more than 80 days, and it also still succeeds.
        tokens.RefreshTokenExpiresAt = DateTime.Now.AddSeconds(-1);

        Assert.Equal(2, web.GetAccounts().Result.Count);
        Assert.NotEqual(refresh, tokens.RefreshToken);
        Assert.True(tokens.RefreshTokenExpiresAt > DateTime.Now.AddDays(80));
    }

    [Fact]
    public void CallsThatOverlapEachCarryTheirOwnAuthorization()
    {
        var web = Broker.Connect();
        // Forty calls run at once on pool threads. All must succeed, so no call's authorization
        // header may be lost or replaced by another's.
        var calls = Enumerable.Range(0, 40).Select(i => System.Threading.Tasks.Task.Run(() => web.GetAccounts())).ToArray();
        System.Threading.Tasks.Task.WaitAll(calls);
        Assert.All(calls, call => Assert.Equal(2, call.Result.Count));
    }

    [Fact]
    public void ARefusedAccountsCallThrowsWithTheAnswersBody()
    {
        var web = Broker.Connect();
        // The expiry is untouched, so this token is sent without a refresh and the server refuses
        // it.
        new TDAccessTokens().AccessToken = "not-issued";

        // Wait wraps the failure in AggregateException, and the inner exception's message carries
        // the body of the server's answer.
        var error = Assert.Throws<AggregateException>(() => web.GetAccounts().Wait()).InnerException;
        Assert.Contains("access token is missing, unknown or expired", error.Message);
    }
}
