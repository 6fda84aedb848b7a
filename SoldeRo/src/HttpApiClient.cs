/*
 * Wraps HttpWebRequest calls to a service. SendRequest and SendPlainRequest build a request
 * through CreateRequest, read the whole body, pass status and body to HttpErrorHandler.apo, and
 * return the body only for 2xx statuses; any exception becomes null. SendRequest first turns a
 * non-null request object into a query string, and SendRequestTyped feeds its result to
 * DeserializeResponse.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using SoldeRo;
using System.Threading;
using System.Runtime.Serialization;
using SoldeRo.Utils;
using System.Linq;
using System.Reflection;

class HttpApiClient
{
    private int timeout;
    public HttpApiClient(int timeout)
    {
        this.timeout = timeout; 
        // This sets a process-wide static, so every later ServicePointManager connection in the
        // application domain uses TLS 1.2, not just this client's.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
    }

    public string SendRequest<T0>(string url, T0 request, string header)
    {
        int statusCode;
        string body, result;

        try
        {
            string requestUrl = request == null ? url : this.BuildQueryString<T0>(url, request);
            HttpWebRequest webRequest = CreateRequest(requestUrl, Strings.byy(2415));
            if(string.IsNullOrEmpty(header) == false)
            {
                // WebHeaderCollection.Add(string) expects "Name: value" text; a malformed header
                // throws, and the catch below turns that into null.
                webRequest.Headers.Add(header);
            }

            HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
            statusCode = (int)response.StatusCode;
            body = new StreamReader(response.GetResponseStream()).ReadToEnd();
            response.Close();
            // Error statuses usually arrive as a WebException from GetResponse, so callers get
            // null for both HTTP errors and network failures.
            HttpErrorHandler.apo(statusCode, body);

            if (statusCode >= 200 && statusCode < 300)
            {
                result = body;
                return result;
            }
        }
        catch
        {
        }

        return null;
    }

    public T1 SendRequestTyped<T0, T1>(string url, T0 request, string header)
    {
        string body = SendRequest<T0>(url, request, header);
        return DeserializeResponse<T1>(body);
    }

    public string SendPlainRequest(string url, string header)
    {
        HttpWebRequest webRequest;
        HttpWebResponse response;
        int statusCode;
        string body;

        try
        {
            // Runs before the request exists, so an exception from it also ends in the catch and a
            // null result.
            HttpErrorHandler.apn(url.Replace('_', ' '), null);
            webRequest = CreateRequest(url, Strings.byy(2174));
            webRequest.Headers.Add(header);

            response = (HttpWebResponse)webRequest.GetResponse();
            statusCode = (int)response.StatusCode;
            body = new StreamReader(response.GetResponseStream()).ReadToEnd();
            response.Close();
            HttpErrorHandler.apo(statusCode, body);

            if (statusCode >= 200 && statusCode < 300)
            {
                return body;
            }
        }
        catch
        {
        }

        return null;
    }

    public T0 DeserializeResponse<T0>(string body)
    {
        // A null or empty body, which failed requests return, gives default(T0), so
        // SendRequestTyped yields null for reference types on any failure.
        if (string.IsNullOrEmpty(body) == false)
        {
            return JsonHelper.DeserializeJson<T0>(body, false);
        }
        else
        {
            return default(T0);
        }
    }

    /// <summary>
    /// Uses only properties marked DataMember, named by the attribute's Name. Properties whose
    /// value is null are skipped, and values are URL-encoded.
    /// </summary>
    private string BuildQueryString<T0>(string url, T0 request)
    {
        PropertyInfo[] properties = request.GetType().GetProperties();
        var dataMembers = from pInfo in properties where pInfo.GetCustomAttributes(typeof(DataMemberAttribute), true).Count() > 0 select pInfo;
        // With no DataMember properties the URL comes back without even the query separator.
        if (dataMembers.Count() == 0)
            return url;

        StringBuilder query = new StringBuilder(url);
        query.Append(Strings.byy(2170));

        // Makes the pair separator go only between pairs; an InstanceIDConfigDto with ApiVersion
        // "2.0" and Format null adds just api-version, the Strings.byy(2241) text and the encoded
        // 2.0.
        bool hasParameters = false;
        foreach (PropertyInfo property in dataMembers)
        {
            string name = ((DataMemberAttribute)property.GetCustomAttributes(typeof(DataMemberAttribute), true)[0]).Name;
            string value = property.GetValue(request, null)?.ToString();
            if (value != null)
            {
                if (hasParameters)
                    query.Append(Strings.byy(2247));
                query.Append(name);
                query.Append(Strings.byy(2241));
                query.Append(WebUtility.UrlEncode(value));
                hasParameters = true;
            }
        }

        return query.ToString();
    }

    private HttpWebRequest CreateRequest(string url, string method)
    {
        // A URL already containing the Strings.byy(3623) text is used as is; any other URL is
        // treated as relative to baseUrl.
        if (url.Contains(Strings.byy(3623)) == false)
        {
            url = this.baseUrl + url;
        }

        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
        webRequest.Timeout = timeout;
        webRequest.Method = method;
        webRequest.ContentType = Strings.byy(3684);
        return webRequest;
    }

    private string baseUrl = Strings.byy(2358);
}
