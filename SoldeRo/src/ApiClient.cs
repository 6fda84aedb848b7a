using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using SoldeRo;
using SoldeRo.Dto;
using SoldeRo.Dto.OAuth;

/// <summary>
/// This class provides HTTP endpoints in order to connect to SoldeRo API Cloud service.
/// </summary>
internal class ApiClient : ApiClientBase
{
    /// <summary>
    /// The configuration
    /// </summary>
    private readonly Configuration mConfiguration;
    /// <summary>
    /// Handler which is called when communication with service was not successful
    /// </summary>
    private readonly IErrorHandler mWebHookHandler;

    /// <summary>
    /// Versioned uri used for communication with web service endpoint
    /// </summary>
    private string mServiceUrl;

    /// <summary>
    /// Proxy settings used internally for outgoing web requests
    /// </summary>
    private readonly IWebProxy mProxy;

    /// <summary>
    /// Minimum number of concurrent connections allowed by ServicePointManager
    /// </summary>
    public const int MinConnectionLimit = 25;
    /// <summary>
    /// OAuth security, mToken stored
    /// </summary>
    private string mToken;
    /// <summary>
    /// OAuth security, time when mToken expires
    /// </summary>
    private DateTime mContextExpireTime;

    /// <summary>
    /// JWT security, token stored
    /// </summary>
    public JwtTokenResponseDto JwtToken { get; set; }

    /// <summary>
    /// Base uri of the web service
    /// </summary>
    private string mBaseServiceUrl = Constants.Request.ServiceUrlV3;

    /// <summary>
    /// Creates new instance of API client with specified configuration.
    /// </summary>
    /// <param name="configuration">A configuration which is used for communication with API service.</param>
    /// <param name="webHookHandler">A handler which will be called when communication with service was not successful.</param>
    public ApiClient(Configuration configuration, IErrorHandler webHookHandler)
    {
        // Set Default Connection Limit
        if (ServicePointManager.DefaultConnectionLimit < MinConnectionLimit)
        {
            // ServicePointManager settings are process-wide. The limit is only raised to 25, never
            // lowered.
            ServicePointManager.DefaultConnectionLimit = MinConnectionLimit;
        }

        // Main configuration
        mConfiguration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        // The handler may be null, and then every failed call throws.
        mWebHookHandler = webHookHandler;

        // It the mProxy is not set then just skip
        if (mConfiguration.Proxy.IsProxySet())
        {
            mProxy = new WebProxy(mConfiguration.Proxy.ProxyUri);
        }

        if (!string.IsNullOrEmpty(configuration.ServiceUrl))
        {
            // This must run before SetApiVersion, which copies mBaseServiceUrl into mServiceUrl.
            mBaseServiceUrl = configuration.ServiceUrl;
        }

        // Set the default API version
        SetApiVersion(4);
    }

    /// <summary>
    /// Performs an HTTP POST against service with request data passed as query parameters.
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <param name="url">Final url </param>
    /// <param name="requestDto">The request dto.</param>
    /// <param name="parameters">Optional additional parameters.</param>
    /// <returns></returns>
    public string SendRequest<TRequest>(string url, TRequest requestDto, RequestOptions parameters)
    {
        string message = null;
        try
        {
            PreConditionChecks(url, requestDto);
            message = AppendQueryParameters(url, requestDto);
            var request = CreateWebRequest(message, Constants.Request.RequestMethodPost, parameters);
            TestConnectionToSite(request.Proxy);
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                var responseCode = (int)response.StatusCode;
                var responseData = new StreamReader(response.GetResponseStream()).ReadToEnd();
                HttpErrorHandler.LogResponse(responseCode, responseData);
                // Non-2xx replies that do not throw a WebException fall through and return null.
                if (responseCode >= 200 && responseCode < 300)
                {
                    return responseData;
                }
            }
        }
        catch (Exception ex)
        {
            HandleWebException(ex);
        }
        return null;
    }

    /// <summary>
    /// Performs an HTTP POST against service with request data passed as query parameters.
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <typeparam name="TResponse">The type of response data</typeparam>
    /// <param name="url">Url used to specify final endpoint for HTTP call</param>
    /// <param name="requestDto">Request data which is sent as query parameters of the HTTP POST call</param>
    /// <param name="parameters">Optional additional parameters to be set</param>
    /// <returns>Returns deserialized response object</returns>
    public TResponse SendRequest<TRequest, TResponse>(string url, TRequest requestDto, RequestOptions parameters = null)
    {
        string responseData = SendRequest(url, requestDto, parameters);
        return DeserializeResponse<TResponse>(responseData);
    }

    /// <summary>
    /// Performs an HTTP POST against service without request data.
    /// </summary>
    /// <param name="url">Url used to specify final endpoint for HTTP call</param>
    /// <param name="parameters">Optional additional parameters to be set</param>
    public string GetRawResponse(string url, RequestOptions parameters)
    {
        try
        {
            var request = CreateWebRequest(url, Constants.Request.RequestMethodPost, parameters);
            TestConnectionToSite(request.Proxy);
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                var responseData = new StreamReader(response.GetResponseStream()).ReadToEnd();
                return responseData;
            }
        }
        catch (Exception ex)
        {
            HandleWebException(ex);
        }

        // After a handled error this returns an empty string, not null. The status code is not
        // checked and the reply is not logged.
        return "";
    }

    /// <summary>
    /// Performs an HTTP POST with a JSON payload against service
    /// </summary>
    /// <param name="url">The url.</param>
    /// <param name="jsonData">The payload.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns></returns>
    public string PostJson(string url, string jsonData, RequestOptions parameters = null)
    {
        try
        {
            // Underscores become spaces only in the log, and the request uses the original URL.
            HttpErrorHandler.LogRequest(url.Replace('_', ' '), jsonData);

            var request = CreateWebRequest(url, Constants.Request.RequestMethodPost, parameters);
            TestConnectionToSite(request.Proxy);
            // The body is written last, after all headers are set and the connection probe has
            // passed.
            WritePayloadToRequest(request, jsonData);

            using (var response = (HttpWebResponse)request.GetResponse())
            {
                var responseCode = (int)response.StatusCode;
                var responseData = new StreamReader(response.GetResponseStream()).ReadToEnd();
                HttpErrorHandler.LogResponse(responseCode, responseData);
                if (responseCode >= 200 && responseCode < 300)
                {
                    return responseData;
                }
            }
        }
        catch (Exception ex)
        {
            HandleWebException(ex);
        }
        return null;
    }
    /// <summary>
    /// Performs an HTTP POST with serialized request data, customized for REST client
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <param name="url">The URL.</param>
    /// <param name="requestDto">The request dto.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns></returns>
    public string PostObject<TRequest>(string url, TRequest requestDto, RequestOptions parameters = null)
    {
        // RestClient mode sends the DTO as a URL-encoded query string body instead of JSON, and
        // CreateWebRequest picks the matching content type.
        string requestData = parameters != null && parameters.RequestType == AccessMode.RestClient
            ? ToQueryString(requestDto)
            : JsonHelper.SerializeJson(requestDto, false);
        return PostJson(url, requestData, parameters);
    }

    /// <summary>
    /// Performs an HTTP POST with serialized request data, customized for REST client
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <typeparam name="TResponse">The type of response data</typeparam>
    /// <param name="url">The URL.</param>
    /// <param name="requestDto">The request dto.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns></returns>
    public TResponse PostObject<TRequest, TResponse>(string url, TRequest requestDto, RequestOptions parameters = null)
    {
        string responseData = PostObject(url, requestDto, parameters);
        return DeserializeResponse<TResponse>(responseData);
    }

    /// <summary>
    /// Deserializes object
    /// </summary>
    /// <typeparam name="TResponse">The type of response data</typeparam>
    /// <param name="jsonString">The json string.</param>
    /// <returns></returns>
    public TResponse DeserializeResponse<TResponse>(string jsonString)
    {
        // A null or empty reply, including the null returned after a handled error, yields default
        // instead of throwing.
        if (string.IsNullOrEmpty(jsonString))
        {
            return default;
        }

        try
        {
            return JsonHelper.DeserializeJson<TResponse>(jsonString, false);
        }
        catch (System.Runtime.Serialization.SerializationException ex)
        {
            HandleException(ex);

            using (MemoryStream byteMemoryStream = new MemoryStream())
            {
                using (StreamWriter textWriter = new StreamWriter(byteMemoryStream))
                {
                    textWriter.Write(jsonString);
                    textWriter.Flush();

                    byteMemoryStream.Position = 0;

                    try
                    {
                        byteMemoryStream.Position = 0;
                        var responseText = new StreamReader(byteMemoryStream).ReadToEnd();

                        var errorObject = JsonHelper.DeserializeJson<ErrorDto>(responseText, false);
                        if (errorObject != null && !errorObject.HasNoErrorDetails())
                        {
                            mWebHookHandler?.HandleError(errorObject);
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }

                    // This is always thrown after a SerializationException, even when the handler
                    // received error details. Failures while parsing ErrorDto are swallowed so the
                    // original exception stays the inner one.
                    throw new UnknownSoldeRoException("There is unknown SoldeRo Exception", ex);
                }
            }
        }
    }

    /// <summary>
    /// Serializes object properties to a query string without the leading question mark
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <param name="requestDto">The request dto.</param>
    /// <returns></returns>
    public string ToQueryString<TRequest>(TRequest requestDto)
    {
        string jsonString = AppendQueryParameters(string.Empty, requestDto);
        // This drops the leading question mark. The DTO needs at least one [DataMember] property,
        // because with none the result is empty and Substring(1) throws
        // ArgumentOutOfRangeException. When all values are null the result is empty.
        jsonString = jsonString.Substring(1);
        return jsonString;
    }

    #region Private Methods

    /// <summary>
    /// Executes an HTTP GET with request data passed as query parameters.
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <param name="url">The URL.</param>
    /// <param name="requestDto">The request dto.</param>
    /// <returns></returns>
    public HttpWebResponse SendGetResponse<TRequest>(string url, TRequest requestDto)
    {
        try
        {
            PreConditionChecks(url, requestDto);
            var requestUrl = AppendQueryParameters(url, requestDto);
            var request = CreateWebRequest(requestUrl, Constants.Request.RequestMethodGet, null);
            TestConnectionToSite(request.Proxy);

            // The caller owns this response and must dispose it.
            var response = (HttpWebResponse)request.GetResponse();
            var responseCode = (int)response.StatusCode;
            if (responseCode >= 200 && responseCode < 300)
            {
                return response;
            }
        }
        catch (Exception ex)
        {
            HandleWebException(ex);
        }

        return null;
    }

    /// <summary>
    /// Performs an HTTP POST against web service.
    /// </summary>
    /// <param name="url">URL used to specify final endpoint for POST call.</param>
    /// <param name="requestDto">Request data which is serialized to JSON and sent as payload for POST HTTP call.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns>
    /// Returns response for HTTP POST.
    /// </returns>
    public HttpWebResponse SendPostResponse<TRequest>(string url, TRequest requestDto, RequestOptions parameters)
    {
        try
        {
            string jsonData = JsonHelper.SerializeJson(requestDto, false);
            HttpErrorHandler.LogRequest(url.Replace('_', ' '), jsonData);
            var request = CreateWebRequest(url, Constants.Request.RequestMethodPost, parameters);
            TestConnectionToSite(request.Proxy);
            WritePayloadToRequest(request, jsonData);
            var response = (HttpWebResponse)request.GetResponse();
            var responseCode = (int)response.StatusCode;
            if (responseCode >= 200 && responseCode < 300)
            {
                return response;
            }
        }
        catch (Exception ex)
        {
            HandleWebException(ex);
        }

        return null;
    }

    #region Additional Utility Functions

    /// <summary>
    /// Performs an HTTP ping against web service in order to verify if service is reachable or not.
    /// </summary>
    public void CheckConnectivity()
    {
        try
        {
            HttpErrorHandler.LogRequest(Constants.LogMessageTemplates.PingCommunicationStarted, null);
            var request = CreateWebRequest(string.Empty, Constants.Request.RequestMethodGet, null);
            TestConnectionToSite(request.Proxy);
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                HttpErrorHandler.LogResponse((int)response.StatusCode, null);
            }
            return;
        }
        catch (Exception ex)
        {
            // Connectivity failures always throw a NetworkException, wrapped only once, and are
            // not passed to the error handler.
            var networkException = ex is NetworkException ? (NetworkException)ex : new NetworkException(ex);
            HandleException(networkException);
            throw networkException;
        }
    }

    /// <summary>
    /// Sets the API version used in the service url
    /// </summary>
    /// <param name="version">API version appended to the base service url</param>
    public void SetApiVersion(uint version)
    {
        // The URL is always rebuilt from the base, so repeated calls replace the version instead
        // of appending another one. A base without a trailing slash gets one before the formatted
        // version segment.
        mServiceUrl = mBaseServiceUrl;
        if (!mServiceUrl.EndsWith("/"))
        {
            mServiceUrl += "/";
        }

        mServiceUrl += string.Format(Constants.Request.ApiVersion, version);
    }

    #region Private Utility Methods

    /// <summary>
    /// Handles the web exception and passes error details to the handler.
    /// </summary>
    /// <param name="ex">The ex.</param>
    private void HandleWebException(Exception ex)
    {
        HttpWebResponse response = null;
        WebException webException = null;
        if (ex is WebException)
        {
            webException = (WebException)ex;
            response = webException.Response as HttpWebResponse;
            if (response == null)
            {
                // A WebException without an HTTP reply, such as a DNS failure, refused connection
                // or timeout, becomes a NetworkException and is always thrown.
                ex = new NetworkException(ex);
            }
        }

        if (mWebHookHandler == null || response == null)
        {
            HandleException(ex);
            throw ex;
        }

        var responseStream = response.GetResponseStream();
        var responseData = new StreamReader(responseStream).ReadToEnd();
        ErrorDto errorObject = null;
        try
        {
            // When the body cannot be parsed, or parses to null, the catch below still runs and
            // the handler can receive null.
            errorObject = JsonHelper.DeserializeJson<ErrorDto>(responseData, false);
            if (!errorObject.HasNoErrorDetails())
            {
                if ((int)errorObject.EffectiveStatusCode == 0)
                {
                    errorObject.EffectiveStatusCode = response.StatusCode;
                }
            }
            else
            {
                // A reply without error details still reaches the handler, carrying the HTTP
                // status and the raw body as its message.
                errorObject.EffectiveStatusCode = response.StatusCode;
                errorObject.EffectiveErrorMessage = responseData;
            }

            HandleException(webException, Constants.LogMessageTemplates.ErrorCode + errorObject.EffectiveErrorCode + Constants.LogMessageTemplates.ErrorMessage + errorObject.EffectiveErrorMessage);
        }
        catch (Exception parseException)
        {
            HandleException(webException);
            HandleException(parseException);
        }

        mWebHookHandler.HandleError(errorObject);
    }

    /// <summary>
    /// Pre condition checks
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <param name="url">The URL.</param>
    /// <param name="requestDto">The request dto.</param>
    /// <returns></returns>
    private void PreConditionChecks<TRequest>(string url, TRequest requestDto)
    {
        if (mConfiguration.IsLoggingEnabled)
        {
            HttpErrorHandler.LogRequest(url.Replace('_', ' '), JsonHelper.SerializeJson(requestDto, false));
        }
    }

    /// <summary>
    /// Handles the exception.
    /// </summary>
    /// <param name="ex">The ex.</param>
    /// <param name="customMessage">The message.</param>
    private void HandleException(Exception ex, string customMessage = null)
    {
        if (mConfiguration.IsLoggingEnabled)
        {
            if (string.IsNullOrEmpty(customMessage))
            {
                if (ex.InnerException != null)
                {
                    customMessage = ex.InnerException.Message;
                }
            }

            HttpErrorHandler.LogError(ex.GetType().FullName, ex.Message, customMessage);
        }
    }

    /// <summary>
    /// Tests the connection to site.
    /// </summary>
    /// <param name="proxy">The prox.</param>
    private void TestConnectionToSite(IWebProxy proxy)
    {
        // Test connection to the site (skipped on MONO runtime)
        if (Configuration.IsMonoRuntime())
        {
            return;
        }

        // The probe always targets the host and port of mBaseServiceUrl, not the request URL. So
        // the OAuth token call to a URL from the service still probes the base host.
        var uri = new Uri(mBaseServiceUrl);
        // When the request goes through a proxy that does not bypass this host, the direct TCP
        // probe is skipped because the host may only be reachable through the proxy.
        if (proxy != null && !proxy.IsBypassed(uri))
        {
            return;
        }

        try
        {
            using (var client = new TcpClient())
            {
                TimeSpan timeOut = TimeSpan.Zero;
                // NetworkTimeout is in seconds and 0 means "use the WebRequest default timeout".
                // For example, 30 waits 30 s here and sets request.Timeout to 30000 ms below.
                if (mConfiguration.NetworkTimeout == 0)
                {
                    timeOut = TimeSpan.FromMilliseconds(WebRequest.CreateDefault(uri).Timeout);
                }
                else
                {
                    timeOut = TimeSpan.FromSeconds(mConfiguration.NetworkTimeout);
                }

                var result = client.BeginConnect(uri.Host, uri.Port, null, null);
                var success = result.AsyncWaitHandle.WaitOne(timeOut);

                if (!success)
                {
                    throw new WebException("Timed out", WebExceptionStatus.Timeout);
                }

                // EndConnect rethrows a refused or failed connect, and the catch below wraps it in
                // NetworkException like the timeout.
                client.EndConnect(result);
            }
        }
        catch (Exception ex)
        {
            throw new NetworkException(ex);
        }
    }

    private static void WritePayloadToRequest(HttpWebRequest request, string jsonData)
    {
        // Write data to stream
        byte[] buffer = new UTF8Encoding(false).GetBytes(jsonData ?? string.Empty);
        // ContentLength must be set before GetRequestStream, because headers cannot change once
        // the stream is open. A null payload sends an empty body with length 0. The encoding is
        // UTF-8 without a BOM.
        request.ContentLength = buffer.Length;
        using (Stream outputStream = request.GetRequestStream())
        {
            outputStream.Write(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Builds the web request.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <param name="method">The method.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns></returns>
    internal HttpWebRequest CreateWebRequest(string url, string method, RequestOptions parameters = null)
    {
        if (parameters == null)
        {
            // The defaults are OAuth when configured, otherwise a signed timestamp, with a JSON
            // body and the versioned URL.
            TransportKind authorization = mConfiguration.IsOAuth ? TransportKind.OAuth : TransportKind.SignedTimeStamp;
            parameters = new RequestOptions(authorization, AccessMode.Json, true);
        }
        // A ping request ignores the url argument and uses the unversioned base URL.
        // CheckConnectivity passes GET, so it reaches the versioned URL instead.
        if (method == Constants.Request.RequestMethodPing)
        {
            url = mBaseServiceUrl;
        }
        else if (parameters.UseVersionedUrl)
        {
            // Callers pass relative paths here. Absolute URLs need UseVersionedUrl set to false.
            url = mServiceUrl + url;
        }
        var request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = method;
        request.ContentType = parameters.RequestType == AccessMode.RestClient ? Constants.Request.ContentTypeJsonRestClient : Constants.Request.ContentTypeJson;

        // Timeout is set separately in configuration
        if (mConfiguration.NetworkTimeout != 0)
        {
            // Seconds to milliseconds, for example 30 becomes 30000.
            request.Timeout = mConfiguration.NetworkTimeout * 1000;
        }

        // Without a configured proxy, the request's own default proxy receives the credentials.
        // mProxy is shared by every request of this client.
        IWebProxy proxy = mConfiguration.Proxy.IsProxySet() ? mProxy : request.Proxy;
        if (proxy != null)
        {
            if (mConfiguration.Proxy.UseDefaultCredentials)
            {
                proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }
            else if (mConfiguration.Proxy.ProvideCredentials())
            {
                proxy.Credentials = new NetworkCredential(mConfiguration.Proxy.User, mConfiguration.Proxy.Password);
            }
            request.Proxy = proxy;
            request.UseDefaultCredentials = mConfiguration.Proxy.UseDefaultCredentials;
        }

        // One timestamp string feeds both the Authorization signature and the hardware or TPM
        // signature, so they always sign the same value.
        string timeStamp = DateUtils.UtcNowString();
        request.Date = DateTime.UtcNow;

        if (parameters.Authorization == TransportKind.OAuth)
        {
            var token = Constants.Request.AuthorizationBearer + GetOAuthToken();
            request.Headers.Add(HttpRequestHeader.Authorization, token);
        }
        else if (parameters.Authorization == TransportKind.JWT)
        {
            // A null JwtToken leaves only the bearer prefix in the header.
            string token = Constants.Request.AuthorizationBearer + JwtToken;
            request.Headers.Add(HttpRequestHeader.Authorization, token);
        }
        else if (parameters.Authorization == TransportKind.SignedTimeStamp)
        {
            request.Headers.Add(HttpRequestHeader.Authorization, SignTimestamp(timeStamp));
        }


        // Add hardware ID only for authorized web requests
        if (mConfiguration.IsHardwareKeyEnabled || mConfiguration.IsTpmLicensingEnabled)
        {
            // Requests with TransportKind.None, such as the OAuth bootstrap calls, get no hardware
            // or TPM header. The else branch below calls GetOAuthToken, so this keeps those calls
            // from recursing.
            if (parameters.Authorization != TransportKind.None)
            {
                string signString;

                if (parameters.Authorization == TransportKind.SignedTimeStamp)
                {
                    signString = Signer.Sign(timeStamp, mConfiguration.SharedKey);
                }
                else
                {
                    // For OAuth and JWT, the signed string is the timestamp followed by the OAuth
                    // token. So JWT requests also fetch or reuse an OAuth token here.
                    signString = timeStamp + GetOAuthToken();
                }

                if (mConfiguration.IsHardwareKeyEnabled)
                {
                    var payload = Signer.Sign(signString, mConfiguration.HardwareKeyTargetSerial, mConfiguration.HardwareKeyPin);
                    var payloadEncoded = Convert.ToBase64String(payload);
                    var signatureStringified = Constants.Request.HardwareInfoPrefix + payloadEncoded + ")";
                    request.Headers.Add(Constants.Request.HeaderHardwareInfo, signatureStringified);
                }

                if (mConfiguration.IsTpmLicensingEnabled)
                {
                    var signStringEncoded = Hasher.Sha256(signString);
                    var signatureStringified = Constants.Request.TpmInfoPrefix + signStringEncoded + ")";
                    request.Headers.Add(Constants.Request.TpmHeader, signatureStringified);
                }
            }
        }

        request.Headers.Add(Constants.Request.HeaderWebRequestType, Constants.Request.TstHarFile);
        // Custom headers are added last. Restricted headers such as Content-Type make
        // WebHeaderCollection.Add throw ArgumentException.
        foreach (var customH in mConfiguration.ExtendedOptions.CustomHeaders)
        {
            request.Headers.Add(customH.Key, customH.Value);
        }
        return request;
    }

    /// <summary>
    /// Gets the o authentication token.
    /// </summary>
    /// <returns></returns>
    private string GetOAuthToken()
    {
        if (!string.IsNullOrEmpty(mToken) && DateTime.Now < mContextExpireTime)
        {
            return mToken;
        }

        HttpErrorHandler.LogMessage(Constants.LogMessageTemplates.OAuthTokenRequest, null);
        var oAuthURLRequest = new OAuthUrlRequestDto();
        // TransportKind.None keeps this call and the token call out of the OAuth branch of
        // CreateWebRequest, which would otherwise recurse into this method.
        var requestParameters = new RequestOptions(TransportKind.None, AccessMode.Json, true);
        var oAuthUrlResponse = SendRequest<OAuthUrlRequestDto, OAuthUrlResponseDto>(Constants.Request.ApiEndpointOAuthUrl,
            oAuthURLRequest, requestParameters);

        var oauthTokenRequestDTO = new OAuthTokenRequestDto
        {
            GrantType = oAuthUrlResponse.LoginType,
            ClientId = mConfiguration.ClientId,
            ClientSecret = mConfiguration.ClientSecret
        };

        // The token request goes to the absolute URL returned by the service. It is not versioned
        // and is sent as a form-style query string body.
        var oAuthParameters = new RequestOptions(TransportKind.None, AccessMode.RestClient, false);

        OAuthTokenResponseDto oAuthTokenResponse = PostObject<OAuthTokenRequestDto, OAuthTokenResponseDto>(oAuthUrlResponse.OAuthUrl,
                    oauthTokenRequestDTO, oAuthParameters);

        mToken = oAuthTokenResponse.AccessToken;
        // ExpiresIn is in seconds, so 3600 caches the token for one hour on the local clock, the
        // same clock checked above.
        mContextExpireTime = DateTime.Now.AddSeconds(oAuthTokenResponse.ExpiresIn);

        return mToken;
    }

    /// <summary>
    /// Appends object properties marked as data members to the url as query parameters
    /// </summary>
    /// <typeparam name="TRequest">The type of request data</typeparam>
    /// <param name="url">The URL.</param>
    /// <param name="requestDto">The request dto.</param>
    internal string AppendQueryParameters<TRequest>(string url, TRequest requestDto)
    {
        // Only properties with [DataMember], including inherited attributes, become parameters, in
        // reflection order.
        var properties = requestDto.GetType().GetProperties().Where(property => property.GetCustomAttributes(typeof(DataMemberAttribute), true).Length > 0);

        // With no such properties the URL is returned unchanged, without a question mark.
        if (properties.Count() == 0)
        {
            return url;
        }

        var sb = new StringBuilder(url);
        sb.Append(Constants.Request.AppendQuestionMark);
        var appendedFirstParameter = false;

        foreach (var property in properties)
        {
            // This uses the attribute's Name. An unset Name is null and produces "=value".
            var name = ((DataMemberAttribute)property.GetCustomAttributes(typeof(DataMemberAttribute), true)[0]).Name;
            var value = property.GetValue(requestDto, null);
            string valueString = null;
            if (value != null)
            {
                // ToString uses the current culture, so numbers and dates can be formatted
                // differently on different machines.
                valueString = value.ToString();
            }

            if (valueString != null)
            {
                // The authentication type and value members are never sent as query parameters.
                if (name != Constants.Request.AuthenticationType && name != Constants.Request.AuthenticationValue)
                {
                    if (appendedFirstParameter)
                    {
                        sb.Append(Constants.Request.AppendAnd);
                    }

                    sb.Append(name);
                    sb.Append(Constants.Request.AppendEquals);
                    // UrlEncode encodes a space as '+'.
                    sb.Append(System.Web.HttpUtility.UrlEncode(valueString));
                    appendedFirstParameter = true;
                }
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Signs the timestamp.
    /// </summary>
    /// <param name="date">The date.</param>
    /// <returns></returns>
    private string SignTimestamp(string date)
    {
        string signature = Signer.Sign(date, mConfiguration.SharedKey);
        // The header is the prefix, the signature, the key marker and then ApiKey.
        signature = $"{Constants.Request.AuthorizationApi1AndHyphen}{signature}{Constants.Request.Api1Key}{mConfiguration.ApiKey}";

        return signature;
    }

    #endregion
    #endregion
    #endregion
}
