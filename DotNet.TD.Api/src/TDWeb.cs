using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace DotNet.TD.Api
{
    public class TDWeb
    {
        HttpClient Client { get; set; }

        TDAccessTokens Tokens { get; set; }

        public TDWeb(HttpClient client)
        {
            this.Client = client;
            this.Tokens = new TDAccessTokens();
        }

        public async Task<JArray> GetAccounts()
        {
            await ValidAccessToken();

            // The HttpClient is shared, so the Authorization header goes on each request, not on
            // its DefaultRequestHeaders, where calls that overlap would clear or double it.
            var message = new HttpRequestMessage(HttpMethod.Get, Properties.Settings.Default.ApiBaseUrl + "/accounts");
            message.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Tokens.AccessToken);

            HttpResponseMessage response = await this.Client.SendAsync(message);
            return await HandleServerResponse(response);
        }

        /// <summary>
        /// Retrieve instrument data of a specific symbol or cusip.
        /// GetSymbols(string symbol, string projection)
        /// </summary>
        /// <param name="searchText">symbol or CUSIP id of the instrument</param>
        /// <param name="projection">
        /// "symbol-regex" all instruments for symbols matching regex. Example: symbol=XYZ.* will return all instruments with symbols beginning with XYZ
        /// "desc-regex" instruments for all matching a regular expression in a case insensitive manner. For example: symbol=XYZ.* will return all instruments with a description ending with XYZ
        /// "search" returns instruments matching a set of search criteria - such as symbol endswith XYZ
        /// "fundamental" returns instruments that match fundamental criteria. Best explained by example symbol=MSFT.fundamental (will return a single instrument matching the fundamental data available for symbol MSFT).
        /// </param>
        /// <returns>JSON data contained instrument data based on ID or symbol</returns>
        public async Task<JObject> GetSymbols(string searchText, string projection)
        {
            await ValidAccessToken();

            if (projection == "symbol-regex")
            {
                // With symbol-regex, ".*" is appended so that "XYZ" matches every symbol starting
                // with XYZ, not only the exact symbol.
                searchText += ".*";
            }

            // "%40" is the URL-encoded "@", so the apikey sent is ConsumerKey + "@AMER.OAUTHAP",
            // the same client id the token requests send in form fields.
            var message = new HttpRequestMessage(HttpMethod.Get, Properties.Settings.Default.ApiBaseUrl + "/instruments?apikey=" + Tokens.ConsumerKey + "%40AMER.OAUTHAP&symbol="+ searchText + "&projection=" + projection);
            message.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Tokens.AccessToken);
            HttpResponseMessage response = await this.Client.SendAsync(message);
            // The status code is not checked here; an error body is parsed as a JObject like a
            // normal result, and a body that is not JSON makes JObject.Parse throw.
            string symbolData = await response.Content.ReadAsStringAsync();
            return JObject.Parse(symbolData);
        }

        public async Task PlaceLongOrderAONTriggerOCO(string account, string symbol, int quantity, string orderType, double buyPrice, double profitPrice, double stopPrice)
        {
            dynamic instrument = TDOrders.GetInstrumentNode(symbol);
            dynamic entryOrderLeg = TDOrders.GetOrderLeg("Buy", quantity, instrument);

            dynamic parent = TDOrders.GetOrder(orderType, buyPrice, entryOrderLeg, "TRIGGER");
            // All or none: the entry fills in full or not at all, so no partial fill is taken.
            parent.specialInstruction = "ALL_OR_NONE";

            dynamic profitOrderLeg = TDOrders.GetOrderLeg("Sell", quantity, instrument);
            dynamic profit = TDOrders.GetOrder("LIMIT", profitPrice, profitOrderLeg, "SINGLE");

            dynamic stopOrderLeg = TDOrders.GetOrderLeg("Sell", quantity, instrument);
            dynamic stop = TDOrders.GetOrder("STOP", stopPrice, stopOrderLeg, "SINGLE");

            dynamic oco = TDOrders.GetOCO(profit, stop);
            // Attaching the OCO pair as the parent's child strategy means the take-profit and
            // stop-loss orders are only submitted once the parent TRIGGER order fills, and filling
            // one of them cancels the other.
            parent.childOrderStrategies = new JArray(oco);

            await ValidAccessToken();
            StringContent request = new StringContent(Convert.ToString(parent), Encoding.UTF8, "application/json");
            var requestUrl = Properties.Settings.Default.ApiBaseUrl + "/accounts/" + account + "/orders";
            var message = new HttpRequestMessage(HttpMethod.Post, requestUrl) { Content = request };
            message.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Tokens.AccessToken);
            HttpResponseMessage response = await this.Client.SendAsync(message);
            var responseContent = await response.Content.ReadAsStringAsync();
            // The order response body is written to the console; a rejected order throws with it.
            Console.WriteLine(responseContent);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(responseContent);
            }
        }

        public async Task PlaceShortOrderAONTriggerOCO(string account, string symbol, int quantity, string orderType, double buyPrice, double profitPrice, double stopPrice)
        {

            dynamic instrument = TDOrders.GetInstrumentNode(symbol);
            // For a short entry the legs are mirrored: the opening leg sells short, and both exit
            // legs buy the same quantity to cover.
            dynamic entryOrderLeg = TDOrders.GetOrderLeg("SELL_SHORT", quantity, instrument);

            dynamic parent = TDOrders.GetOrder(orderType, buyPrice, entryOrderLeg, "TRIGGER");
            parent.specialInstruction = "ALL_OR_NONE";

            dynamic profitOrderLeg = TDOrders.GetOrderLeg("BUY_TO_COVER", quantity, instrument);
            dynamic profit = TDOrders.GetOrder("LIMIT", profitPrice, profitOrderLeg, "SINGLE");

            dynamic stopOrderLeg = TDOrders.GetOrderLeg("BUY_TO_COVER", quantity, instrument);
            dynamic stop = TDOrders.GetOrder("STOP", stopPrice, stopOrderLeg, "SINGLE");

            dynamic oco = TDOrders.GetOCO(profit, stop);
            parent.childOrderStrategies = new JArray(oco);

            await ValidAccessToken();
            StringContent request = new StringContent(Convert.ToString(parent), Encoding.UTF8, "application/json");
            var message = new HttpRequestMessage(HttpMethod.Post, Properties.Settings.Default.ApiBaseUrl + "/accounts/" + account + "/orders") { Content = request };
            message.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Tokens.AccessToken);
            HttpResponseMessage response = await this.Client.SendAsync(message);
            var responseContent = await response.Content.ReadAsStringAsync();
            Console.WriteLine(responseContent);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(responseContent);
            }
        }

        public async Task GetNewAccessToken()
        {

            var values = new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", this.Tokens.RefreshToken },
                { "client_id", this.Tokens.ConsumerKey+"@AMER.OAUTHAP" },
            };

            var content = new FormUrlEncodedContent(values);
            HttpResponseMessage response = await this.Client.PostAsync(Properties.Settings.Default.ApiBaseUrl + "/oauth2/token", content);
            JObject loginObject = JObject.Parse(await response.Content.ReadAsStringAsync());

            this.Tokens.AccessToken = loginObject["access_token"].ToString();
            // Expiry is computed from the local clock at the time the response arrives, so for
            // expires_in = 1800 the token counts as valid for 30 minutes from that moment.
            this.Tokens.ExpiresAt = DateTime.Now.AddSeconds(double.Parse(loginObject["expires_in"].ToString()));

            // Only the access token and its expiry are saved here; the refresh token and its
            // expiry stay as they were.
            TDAccessTokens.SaveTokenAccessSettings(Tokens.AccessToken, Tokens.ExpiresAt);
        }

        public async Task GetNewRefreshToken()
        {
            // Adding access_type "offline" makes the token endpoint also return a new refresh
            // token and refresh_token_expires_in, both of which are read below.
            var values = new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", this.Tokens.RefreshToken },
                { "client_id", this.Tokens.ConsumerKey+"@AMER.OAUTHAP" },
                { "access_type", "offline" }
            };

            var content = new FormUrlEncodedContent(values);
            HttpResponseMessage response = await this.Client.PostAsync(Properties.Settings.Default.ApiBaseUrl + "/oauth2/token", content);
            JObject loginObject = JObject.Parse(await response.Content.ReadAsStringAsync());
            this.Tokens.AccessToken = loginObject["access_token"].ToString();
            this.Tokens.RefreshToken = loginObject["refresh_token"].ToString();
            this.Tokens.ExpiresAt = DateTime.Now.AddSeconds(double.Parse(loginObject["expires_in"].ToString()));
            this.Tokens.RefreshTokenExpiresAt = DateTime.Now.AddSeconds(double.Parse(loginObject["refresh_token_expires_in"].ToString()));
            TDAccessTokens.SaveTokenRefreshSettings(Tokens.AccessToken, Tokens.RefreshToken, Tokens.ExpiresAt, Tokens.RefreshTokenExpiresAt);
        }

        /// <summary>
        /// Exchanges the authorization code that the broker hands back after sign-in for the first
        /// access and refresh tokens, and saves them. A refused code throws with the answer's body.
        /// </summary>
        public async Task GetAppRegistrationTokens(string authorizationCode)
        {
            var values = new Dictionary<string, string>
            {
                { "grant_type", "authorization_code" },
                { "access_type", "offline" },
                { "code", authorizationCode },
                { "client_id", this.Tokens.ConsumerKey+"@AMER.OAUTHAP" },
                { "redirect_uri", this.Tokens.CallbackUrl }
            };

            var content = new FormUrlEncodedContent(values);
            HttpResponseMessage response = await this.Client.PostAsync(Properties.Settings.Default.ApiBaseUrl + "/oauth2/token", content);
            string responseContent = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(responseContent);
            }
            JObject loginObject = JObject.Parse(responseContent);
            TDAccessTokens.SaveAppRegistrationSettings(loginObject["access_token"].ToString(), loginObject["refresh_token"].ToString(),
                DateTime.Now.AddSeconds(double.Parse(loginObject["expires_in"].ToString())),
                DateTime.Now.AddSeconds(double.Parse(loginObject["refresh_token_expires_in"].ToString())));
        }

        private async Task<bool> ValidAccessToken()
        {
            // The refresh token is checked first because GetNewAccessToken posts
            // Tokens.RefreshToken; if that token has lapsed, the access-token request would be
            // sent with an expired refresh token.
            await ValidRefreshToken();
            if (DateTime.Now < this.Tokens.ExpiresAt)
            {
                return true;
            }
            await GetNewAccessToken();
            return true;
        }

        private async Task<bool> ValidRefreshToken()
        {
            // A RefreshTokenExpiresAt left at DateTime.MinValue is always in the past, so an unset
            // expiry forces a full refresh-token request on the first call.
            if (DateTime.Now >= this.Tokens.RefreshTokenExpiresAt)
            { 
                await GetNewRefreshToken();
            }
            return true;
        }

        /// <summary>
        /// This checks only that the key and both tokens are non-empty; expiry is not considered.
        /// </summary>
        public bool IsConnected()
        {
            if (String.IsNullOrEmpty(this.Tokens.ConsumerKey) || String.IsNullOrEmpty(this.Tokens.AccessToken) || String.IsNullOrEmpty(this.Tokens.RefreshToken))
            {
                return false;
            } else
            {
                return true;
            }
        } 

        private async Task<JArray> HandleServerResponse(HttpResponseMessage response)
        {
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.OK:
                    // Only a 200 response is parsed, as a JSON array; any other status throws with
                    // the response body as the message.
                    return JArray.Parse(await response.Content.ReadAsStringAsync());
                default:
                    throw new Exception(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
