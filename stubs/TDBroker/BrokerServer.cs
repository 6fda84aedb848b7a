// Stand-in for the broker's REST service, which can't be had here: a small HTTP server on
// 127.0.0.1 with only the endpoints that DotNet.TD.Api's TDWeb calls, working from a data file
// of its own (accounts and instruments). Sign-in is a plain stand-in: any authorization code is
// taken. Tokens it issues expire; orders it accepts are kept and logged.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json.Linq;

namespace TDBroker
{
    public class BrokerServer
    {
        public const int AccessTokenSeconds = 1800;
        public const int RefreshTokenSeconds = 7776000;

        private readonly HttpListener listener = new HttpListener();
        private readonly JArray accounts;
        private readonly JArray instruments;
        private readonly Dictionary<string, DateTime> accessTokens = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, DateTime> refreshTokens = new Dictionary<string, DateTime>();
        private readonly object gate = new object();

        /// <summary>The accepted orders, each with the account it was placed for.</summary>
        public readonly List<JObject> Orders = new List<JObject>();

        public string BaseAddress { get; }

        public BrokerServer(int port, string dataFile)
        {
            JObject data = JObject.Parse(File.ReadAllText(dataFile));
            accounts = (JArray)data["accounts"];
            instruments = (JArray)data["instruments"];
            BaseAddress = "http://127.0.0.1:" + port + "/v1";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Stop();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                int status;
                string body;
                try
                {
                    lock (gate)
                        status = Route(context.Request, out body);
                }
                catch (Exception e)
                {
                    status = 400;
                    body = Error(e.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Route(HttpListenerRequest request, out string body)
        {
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "POST" && path == "/v1/oauth2/token")
                return Token(HttpUtility.ParseQueryString(ReadBody(request)), out body);
            if (request.HttpMethod == "GET" && path == "/v1/accounts")
                return Accounts(request, out body);
            if (request.HttpMethod == "GET" && path == "/v1/instruments")
                return Instruments(request.QueryString, out body);
            Match orders = Regex.Match(path, "^/v1/accounts/([^/]+)/orders$");
            if (request.HttpMethod == "POST" && orders.Success)
                return PlaceOrder(request, orders.Groups[1].Value, out body);
            body = Error("Not found: " + request.HttpMethod + " " + path);
            return 404;
        }

        private int Token(NameValueCollection form, out string body)
        {
            bool newRefreshToken;
            // Only grant_type, code, refresh_token and access_type are read; client_id and
            // redirect_uri, which the broker's service checks, are ignored in this stub.
            if (form["grant_type"] == "authorization_code" && !string.IsNullOrEmpty(form["code"]))
                newRefreshToken = true;
            else if (form["grant_type"] == "refresh_token" && IsLive(refreshTokens, form["refresh_token"]))
                newRefreshToken = form["access_type"] == "offline";
            else
            {
                body = Error("invalid_grant");
                return 400;
            }
            var answer = new JObject
            {
                ["access_token"] = Issue(accessTokens, AccessTokenSeconds),
                ["token_type"] = "Bearer",
                ["expires_in"] = AccessTokenSeconds
            };
            if (newRefreshToken)
            {
                answer["refresh_token"] = Issue(refreshTokens, RefreshTokenSeconds);
                answer["refresh_token_expires_in"] = RefreshTokenSeconds;
            }
            body = answer.ToString();
            return 200;
        }

        private int Accounts(HttpListenerRequest request, out string body)
        {
            if (!Authorized(request))
            {
                body = Error("The access token is missing, unknown or expired.");
                return 401;
            }
            // Every account is returned whole; the fields query (positions, orders) that the
            // broker's service reads is ignored here.
            body = new JArray(accounts.Select(account => new JObject { ["securitiesAccount"] = account })).ToString();
            return 200;
        }

        private int Instruments(NameValueCollection query, out string body)
        {
            string symbol = query["symbol"] ?? "";
            Func<JToken, bool> matches;
            // Only three projections are served; desc-search and fundamental, which the broker's
            // service accepts, get a 400 here.
            switch (query["projection"])
            {
                case "symbol-search":
                    matches = instrument => (string)instrument["symbol"] == symbol;
                    break;
                case "symbol-regex":
                    matches = instrument => Regex.IsMatch((string)instrument["symbol"], "^(?:" + symbol + ")$");
                    break;
                case "desc-regex":
                    matches = instrument => Regex.IsMatch((string)instrument["description"], "^(?:" + symbol + ")$", RegexOptions.IgnoreCase);
                    break;
                default:
                    body = Error("Unknown projection: " + query["projection"]);
                    return 400;
            }
            var result = new JObject();
            foreach (JToken instrument in instruments.Where(matches))
                result[(string)instrument["symbol"]] = instrument;
            body = result.ToString();
            return 200;
        }

        private int PlaceOrder(HttpListenerRequest request, string accountId, out string body)
        {
            if (!Authorized(request))
            {
                body = Error("The access token is missing, unknown or expired.");
                return 401;
            }
            string problem = accounts.Any(account => (string)account["accountId"] == accountId)
                ? null : "Unknown account: " + accountId;
            JObject order = JObject.Parse(ReadBody(request));
            problem = problem ?? CheckOrder(order);
            if (problem != null)
            {
                body = Error(problem);
                return 400;
            }
            order["accountId"] = accountId;
            Orders.Add(order);
            Console.WriteLine("Order accepted: " + order.ToString(Newtonsoft.Json.Formatting.None));
            // The broker's service answers a placed order with a Location header naming the new
            // order; this stub sends 201 with an empty body and no Location.
            body = "";
            return 201;
        }

        /// <summary>Checks an order tree as TDOrders builds it; returns what is wrong, or null.</summary>
        private string CheckOrder(JToken order)
        {
            string strategy = (string)order["orderStrategyType"];
            var children = order["childOrderStrategies"] as JArray;
            if (strategy == "OCO")
            {
                if (children == null || children.Count != 2)
                    return "An OCO order needs two child orders.";
                return children.Select(child => (string)child["orderStrategyType"] == "SINGLE" ? CheckOrder(child) : "An OCO order takes SINGLE orders.")
                    .FirstOrDefault(problem => problem != null);
            }
            if (strategy != "SINGLE" && strategy != "TRIGGER")
                return "Unknown orderStrategyType: " + strategy;
            if (!new[] { "NORMAL", "AM", "PM", "SEAMLESS" }.Contains((string)order["session"]))
                return "Unknown session: " + order["session"];
            if (!new[] { "DAY", "GOOD_TILL_CANCEL", "FILL_OR_KILL" }.Contains((string)order["duration"]))
                return "Unknown duration: " + order["duration"];
            if (order["specialInstruction"] != null && !new[] { "ALL_OR_NONE", "DO_NOT_REDUCE", "ALL_OR_NONE_DO_NOT_REDUCE" }.Contains((string)order["specialInstruction"]))
                return "Unknown specialInstruction: " + order["specialInstruction"];
            string type = (string)order["orderType"];
            if (!new[] { "MARKET", "LIMIT", "STOP", "STOP_LIMIT" }.Contains(type))
                return "Unknown orderType: " + type;
            if ((type == "LIMIT" || type == "STOP_LIMIT") && !((double?)order["price"] > 0))
                return "A " + type + " order needs a price.";
            if ((type == "STOP" || type == "STOP_LIMIT") && !((double?)order["stopPrice"] > 0))
                return "A " + type + " order needs a stopPrice.";
            var legs = order["orderLegCollection"] as JArray;
            if (legs == null || legs.Count == 0)
                return "An order needs an order leg.";
            foreach (JToken leg in legs)
            {
                string instruction = ((string)leg["instruction"] ?? "").ToUpperInvariant();
                if (!new[] { "BUY", "SELL", "SELL_SHORT", "BUY_TO_COVER" }.Contains(instruction))
                    return "Unknown instruction: " + leg["instruction"];
                if (leg["quantity"]?.Type != JTokenType.Integer || (int)leg["quantity"] <= 0)
                    return "A leg needs a positive whole quantity.";
                if (string.IsNullOrEmpty((string)leg["instrument"]?["symbol"]) || string.IsNullOrEmpty((string)leg["instrument"]["assetType"]))
                    return "A leg needs an instrument with symbol and assetType.";
                if (!instruments.Any(instrument => (string)instrument["symbol"] == (string)leg["instrument"]["symbol"]))
                    return "Unknown symbol: " + leg["instrument"]["symbol"];
            }
            if (strategy == "SINGLE")
                return children == null ? null : "A SINGLE order has no child orders.";
            if (children == null || children.Count == 0)
                return "A TRIGGER order needs a child order.";
            return children.Select(CheckOrder).FirstOrDefault(problem => problem != null);
        }

        private bool Authorized(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"] ?? "";
            return header.StartsWith("Bearer ") && IsLive(accessTokens, header.Substring(7));
        }

        private static bool IsLive(Dictionary<string, DateTime> tokens, string token)
        {
            DateTime expiresAt;
            return token != null && tokens.TryGetValue(token, out expiresAt) && DateTime.UtcNow < expiresAt;
        }

        private static string Issue(Dictionary<string, DateTime> tokens, int seconds)
        {
            string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            tokens[token] = DateTime.UtcNow.AddSeconds(seconds);
            return token;
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static string Error(string message)
        {
            return new JObject { ["error"] = message }.ToString();
        }
    }
}
