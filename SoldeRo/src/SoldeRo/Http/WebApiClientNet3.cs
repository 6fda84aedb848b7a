/*
 * Sends signed JSON requests to the license server through HttpWebRequest and turns failures into
 * exceptions. Every public call goes through CreateRequest, which builds the full URL, applies
 * timeout and proxy settings and adds the hmac-sha256 Authorization header. CheckConnection then
 * probes the host over TCP when no proxy is used. GET calls put the DTO's DataMember properties in
 * the query string, and POST calls write the DTO as UTF-8 JSON. Exceptions from sending or reading
 * go to HandleExceptionOnResponse, which parses the error body into an ErrorDto for the
 * IHandleError given at construction; ReadResponse does the same for 2xx bodies that are not the
 * expected DTO.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SoldeRo.Dto;
using SoldeRo.ErrorHandler;
using SoldeRo.Utils;

using Logger = SoldeRo.Utils.Logger;

namespace SoldeRo.Http
{
	/// <summary>
	///     WebApiClient Object for .NET 3.5
	///     WebApiClient handles all http request and response to the License Server
	/// </summary>
	class WebApiClientNet3 : IWebApiClient
	{
		private readonly Configuration _configuration;
		private readonly IHandleError _errorHandler;
		/// <summary>
		/// Built once in the constructor, and only when a custom proxy is set. Otherwise it stays
		/// null and CreateRequest uses each request's own default proxy.
		/// </summary>
		private readonly IWebProxy _proxy;

		/// <summary>
		/// Floor for the process-wide ServicePointManager connection limit; a higher existing limit
		/// is kept.
		/// </summary>
		public const int MinConnections = 25;

		public WebApiClientNet3(Configuration configuration, IHandleError errorHandler)
		{
			// Both settings are static on ServicePointManager, so they affect every HTTP request
			// in the process. The assignment replaces any protocols set earlier with TLS 1.2
			// alone.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			if (ServicePointManager.DefaultConnectionLimit < MinConnections)
			{
				ServicePointManager.DefaultConnectionLimit = MinConnections;
			}

			_configuration = configuration ?? throw new ArgumentNullException("Configuration can not be null");
			// errorHandler may be null. HandleExceptionOnResponse then rethrows the raw exception
			// instead of mapping the response.
			_errorHandler = errorHandler;

			if (_configuration.Proxy.IsCustomProxySet())
			{
				_proxy = new WebProxy(_configuration.Proxy.ProxyUri);
			}
		}

		/// <summary>
		/// Returns the body only for 2xx. HttpWebRequest raises WebException for error statuses,
		/// and that exception reaches HandleExceptionOnResponse. If that method returns without
		/// throwing, or a non-2xx status arrives without an exception, the result is null.
		/// </summary>
		public string Get<RequestDto>(string requestUrl, RequestDto dto)
		{
			try
			{
				WriteToLog(requestUrl, dto);

				var urlWithParams = GetUrlWithParams(requestUrl, dto);

				var httpWebRequest = CreateRequest(urlWithParams, RequestMethod.Get);

				CheckConnection(httpWebRequest.Proxy);
				var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();

				var statusCode = (int) httpResponse.StatusCode;

				// The body is read in full before Close, because the response stream can't be used
				// after that.
				var result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
				httpResponse.Close();

				Logger.LogResponse(statusCode, result);

				if (statusCode >= 200 && statusCode < 300)
				{
					return result;
				}
			}
			catch (Exception ex)
			{
				HandleExceptionOnResponse(ex);
			}

			return null;
		}

		/// <summary>
		/// A null body from Get becomes default(ResponseDto) through ReadResponse.
		/// </summary>
		public ResponseDto Get<RequestDto, ResponseDto>(string requestUrl, RequestDto dto)
		{
			var response = Get(requestUrl, dto);

			return ReadResponse<ResponseDto>(response);
		}

		public string Post(string requestUrl, string dto)
		{
			try
			{
				// Underscores show as spaces only in the log; the request still uses requestUrl
				// unchanged.
				Logger.LogRequest(requestUrl.Replace('_', ' '), dto);

				var httpWebRequest = CreateRequest(requestUrl, RequestMethod.Post);

				CheckConnection(httpWebRequest.Proxy);

				// UTF8Encoding(false) writes no byte-order mark, so the body starts with the JSON
				// itself. Disposing the writer closes the request stream, which must happen before
				// GetResponse.
				using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream(), new UTF8Encoding(false)))
				{
					streamWriter.Write(dto);
				}

				var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();

				var statusCode = (int) httpResponse.StatusCode;

				var result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
				httpResponse.Close();

				Logger.LogResponse(statusCode, result);

				if (statusCode >= 200 && statusCode < 300)
				{
					return result;
				}
			}
			catch (Exception ex)
			{
				HandleExceptionOnResponse(ex);
			}

			return null;
		}

		/// <summary>
		/// Null or empty content gives default(ResponseDto). If the body is not a ResponseDto, it
		/// is read again as ErrorDto and handed to the error handler. If that does not throw,
		/// UnknownSoldeRoException is thrown with the first parse error as inner exception.
		/// </summary>
		public ResponseDto ReadResponse<ResponseDto>(string responseContent)
		{
			if (string.IsNullOrEmpty(responseContent))
			{
				return default(ResponseDto);
			}

			// The string is copied into a rewound MemoryStream because DataContractJsonSerializer
			// reads from a stream. The same stream is rewound again for the ErrorDto attempt
			// below.
			var stream = new MemoryStream();
			var writer = new StreamWriter(stream);
			writer.Write(responseContent);
			writer.Flush();
			stream.Position = 0;

			ResponseDto responseDto;
			try
			{
				var jsonSerializer = new DataContractJsonSerializer(typeof(ResponseDto));
				responseDto = (ResponseDto) jsonSerializer.ReadObject(stream);
			}
			catch (SerializationException ex)
			{
				WriteToLog(ex);

				// maybe there is an error 
				stream.Position = 0;
				// Bodies that parse to an empty ErrorDto, or don't parse at all, skip the handler
				// and fall through to the UnknownSoldeRoException.
				try
				{
					var jsonSerializer = new DataContractJsonSerializer(typeof(ErrorDto));
					var errorDto = (ErrorDto) jsonSerializer.ReadObject(stream);
					if (!errorDto.IsEmpty())
					{
						_errorHandler.HandleError(errorDto);
					}
				}
				catch (SerializationException) { }

				throw new UnknownSoldeRoException("Could not read server response.", ex);
			}

			return responseDto;
		}

		/// <summary>
		/// Serializes dto to JSON bytes in memory. With base64Encode the UTF-8 bytes are
		/// Base64-encoded instead of decoded to text. A SerializationException is logged and yields
		/// null.
		/// </summary>
		public string GetJsonString<RequestDto>(RequestDto dto, bool base64Encode = false)
		{
			string result;
			try
			{
				var serializer = new DataContractJsonSerializer(typeof(RequestDto));
				var stream = new MemoryStream();
				serializer.WriteObject(stream, dto);
				var bytes = stream.ToArray();
				if (base64Encode)
				{
					result = Convert.ToBase64String(bytes);
				}
				else
				{
					result = Encoding.UTF8.GetString(bytes);
				}
			}
			catch (SerializationException exception)
			{
				WriteToLog(exception);
				result = null;
			}

			return result;
		}

		/// <summary>
		/// Same flow as Get, but returns the open HttpWebResponse without reading it, so the caller
		/// owns it and must close it. No response is logged here.
		/// </summary>
		public HttpWebResponse GetHttpResponse<RequestDto>(string requestUrl, RequestDto dto)
		{
			try
			{
				WriteToLog(requestUrl, dto);

				var urlWithParams = GetUrlWithParams(requestUrl, dto);

				var httpWebRequest = CreateRequest(urlWithParams, RequestMethod.Get);

				CheckConnection(httpWebRequest.Proxy);
				var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();

				var statusCode = (int) httpResponse.StatusCode;

				if (statusCode >= 200 && statusCode < 300)
				{
					return httpResponse;
				}
			}
			catch (Exception ex)
			{
				HandleExceptionOnResponse(ex);
			}

			return null;
		}

		public HttpWebResponse PostHttpResponse<RequestDto>(string requestUrl, RequestDto dto)
		{
			try
			{
				var json = GetJsonString(dto);
				Logger.LogRequest(requestUrl.Replace('_', ' '), json);

				var httpWebRequest = CreateRequest(requestUrl, RequestMethod.Post);

				CheckConnection(httpWebRequest.Proxy);

				using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream(), new UTF8Encoding(false)))
				{
					streamWriter.Write(json);
				}

				var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();

				var statusCode = (int) httpResponse.StatusCode;

				if (statusCode >= 200 && statusCode < 300)
				{
					return httpResponse;
				}
			}
			catch (Exception ex)
			{
				HandleExceptionOnResponse(ex);
			}

			return null;
		}

		public string Post<RequestDto>(string requestUrl, RequestDto dto)
		{
			var json = GetJsonString(dto);
			return Post(requestUrl, json);
		}

		public ResponseDto Post<RequestDto, ResponseDto>(string requestUrl, RequestDto dto)
		{
			var response = Post(requestUrl, dto);
			return ReadResponse<ResponseDto>(response);
		}

		/// <summary>
		/// Sends HEAD to BaseServiceURL, since CreateRequest ignores the empty path for HEAD. Any
		/// failure, including an HTTP error status, is logged and rethrown as NetworkException. An
		/// exception that already is a NetworkException, as CheckConnection throws, passes through
		/// unwrapped.
		/// </summary>
		public void CheckIsOnline()
		{
			try
			{
				Logger.LogRequest("check is service online", null);
				var httpWebRequest = CreateRequest("", RequestMethod.Head);
				CheckConnection(httpWebRequest.Proxy);
				using (var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse())
				{
					Logger.LogResponse((int) httpResponse.StatusCode, null);
				}
			}
			catch (Exception exception)
			{
				// An error status comes as a WebException whose response still holds the connection.
				(exception as WebException)?.Response?.Close();
				var netException = exception is NetworkException exc ? exc : new NetworkException(exception);

				WriteToLog(netException);
				throw netException;
			}
		}

		/// <summary>
		/// Turns a failed request into an exception. A WebException with no HTTP response, as on a
		/// refused connection or a timeout, becomes a NetworkException.
		/// </summary>
		private void HandleExceptionOnResponse(Exception originException)
		{
			HttpWebResponse httpResponse = null;
			WebException webEx = null;
			if (originException is WebException)
			{
				webEx = (WebException) originException;
				httpResponse = webEx.Response as HttpWebResponse;

				if (httpResponse == null)
				{
					originException = new NetworkException(originException);
				}
			}

			// Without a handler or an HTTP response there is nothing to map, so the exception,
			// possibly wrapped, is thrown as it is.
			if (_errorHandler == null || httpResponse == null)
			{
				WriteToLog(originException);
				throw originException;
			}

			// The network stream can be read only once and can't be rewound, so the body is read
			// in full and the response closed first.
			string body;
			using (var reader = new StreamReader(httpResponse.GetResponseStream()))
			{
				body = reader.ReadToEnd();
			}

			ErrorDto errorDto = null;
			var jsonSerializer = new DataContractJsonSerializer(typeof(ErrorDto));
			try
			{
				errorDto = (ErrorDto) jsonSerializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(body)));
				// A StatusCode of 0 means the body carried none, so the HTTP status is used
				// instead, e.g. 400 for a Bad Request response. This lets the handlers' CanHandle
				// checks see the real status.
				if (errorDto.StatusCode == 0)
				{
					errorDto.StatusCode = httpResponse.StatusCode;
				}
			}
			catch (Exception parseError)
			{
				WriteToLog(webEx);
				WriteToLog(parseError);
			}

			// A body that isn't an ErrorDto in JSON still reaches the handler, with the raw text
			// as ErrorMessage and no ErrorCode. AutoErrorHandler treats that as an unknown error.
			if (errorDto == null)
			{
				errorDto = new ErrorDto {StatusCode = httpResponse.StatusCode, ErrorMessage = body};
			}
			else
			{
				WriteToLog(webEx, "error - " + errorDto.ErrorCode + ", msg - " + errorDto.ErrorMessage);
			}

			// Each shown handler throws. If a handler returned, the calling method would return
			// null.
			_errorHandler.HandleError(errorDto);
		}

		/// <summary>
		/// Builds the GET query string from properties marked DataMember. The attribute's Name is
		/// the key and the URL-encoded ToString() of the value is the value, and null values are
		/// skipped. Example: a "hardware_id" property holding "a b" plus a null property give
		/// requestUrl?hardware_id=a+b.
		/// </summary>
		private string GetUrlWithParams<RequestDto>(string requestUrl, RequestDto dto)
		{
			var type = dto.GetType();
			var properties = type.GetProperties().Where(p => p.GetCustomAttributes(typeof(DataMemberAttribute), true).Count() > 0);

			// A DTO with no DataMember properties leaves the URL untouched, without a '?'.
			if (properties.Count() == 0)
			{
				return requestUrl;
			}

			var url = new StringBuilder(requestUrl);
			url.Append("?");
			var needAmpersand = false;

			foreach (var p in properties)
			{
				var dataMemberAtt = (DataMemberAttribute) p.GetCustomAttributes(typeof(DataMemberAttribute), true)[0];
				var paramName = dataMemberAtt.Name;
				var paramValue = p.GetValue(dto, null)?.ToString();

				if (paramValue != null)
				{
					if (needAmpersand)
					{
						url.Append("&");
					}

					url.Append(paramName);
					url.Append("=");
					url.Append(WebUtility.UrlEncode(paramValue));
					needAmpersand = true;
				}
			}

			return url.ToString();
		}

		/// <summary>
		/// Header is in format algorithm="hmac-sha256",headers="date",signature="{0}",apikey="{1}"
		/// </summary>
		private string CreateAuthorizationHeader(string date)
		{
			string signature = SignatureProvider.CreateSignature(date, _configuration.SharedKey);

			return string.Format("algorithm=\"hmac-sha256\",headers=\"date\",signature=\"{0}\",apikey=\"{1}\"",
			                     signature,
			                     _configuration.ApiKey);
		}

		private HttpWebRequest CreateRequest(string url, string method)
		{
			// HEAD ignores url and targets BaseServiceURL; other methods append url as a path to
			// ServiceURL.
			if (method == RequestMethod.Head)
			{
				url = _configuration.BaseServiceURL;
			}
			else
			{
				url = _configuration.ServiceURL + url;
			}

			// Create a request for the URL.   
			var request = (HttpWebRequest) WebRequest.Create(url);

			// Set the Method property of the request.   
			request.Method = method;

			// Set content type
			request.ContentType = "application/json";

			// NetworkTimeout is in seconds and HttpWebRequest.Timeout in milliseconds, so 30
			// becomes 30000. Zero keeps the request's default timeout.
			if (_configuration.NetworkTimeout != 0)
			{
				request.Timeout = _configuration.NetworkTimeout * 1000;
			}

			// This is either the shared custom proxy instance or the default proxy the request was
			// created with. Credentials are set on that object, so they stay in place for later
			// requests that use it.
			var proxy = _configuration.Proxy.IsCustomProxySet() ? _proxy : request.Proxy;

			if (proxy != null)
			{
				if (_configuration.Proxy.UseDefaultCredentials)
				{
					proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
				}
				else if (_configuration.Proxy.IsCustomCredsSet())
				{
					proxy.Credentials = new NetworkCredential(_configuration.Proxy.User, _configuration.Proxy.Password);
				}

				request.Proxy = proxy;
				request.UseDefaultCredentials = _configuration.Proxy.UseDefaultCredentials;
			}

			// The signature covers this date string, and the header names date as the signed
			// header. request.Date separately sets the HTTP Date header from the clock.
			var currentDateTime = DateTimeHelper.GetCurrentUTCDateTime();

			request.Date = DateTime.UtcNow;
			request.Headers.Add(HttpRequestHeader.Authorization, CreateAuthorizationHeader(currentDateTime));
			request.Headers.Add("Source", "sdk");

			return request;
		}

		private void WriteToLog<RequestDto>(string requestUrl, RequestDto dto)
		{
			if (_configuration.IsLoggingEnabled)
			{
				Logger.LogRequest(requestUrl.Replace('_', ' '), GetJsonString(dto));
			}
		}

		/// <summary>
		/// When no details are passed, the inner exception's message, if there is one, is logged as
		/// the details.
		/// </summary>
		private void WriteToLog(Exception ex, string details = null)
		{
			if (_configuration.IsLoggingEnabled)
			{
				if (string.IsNullOrEmpty(details) && ex.InnerException != null)
				{
					details = ex.InnerException.Message;
				}

				Logger.LogException(ex.GetType().FullName,
				                    ex.Message,
				                    details);
			}
		}

		/// <summary>
		/// Pre-flight TCP connect to the service host. It is skipped on Mono and whenever the
		/// request goes through a proxy. The wait lasts NetworkTimeout seconds, or the default
		/// WebRequest timeout when that is zero. A timeout or any connect failure throws
		/// NetworkException before the HTTP request is sent.
		/// </summary>
		private void CheckConnection(IWebProxy proxy)
		{
			if (Configuration.IsMonoRuntime())
			{
				return;
			}

			// IsBypassed being true means a direct connection, and only then is the host probed.
			if (!proxy.IsBypassed(new Uri(_configuration.BaseServiceURL)))
			{
				return;
			}

			try
			{
				using (var tcpClient = new TcpClient())
				{
					var domain = new Uri(_configuration.ServiceURL);

					var result = tcpClient.BeginConnect(domain.Host, domain.Port, null, null);

					var timeSpan = TimeSpan.Zero;
					if (_configuration.NetworkTimeout == 0)
					{
						timeSpan = TimeSpan.FromMilliseconds(WebRequest.CreateDefault(domain).Timeout);
					}
					else
					{
						timeSpan = TimeSpan.FromSeconds(_configuration.NetworkTimeout);
					}

					if (!result.AsyncWaitHandle.WaitOne(timeSpan))
					{
						throw new WebException("Network operation timed out.", WebExceptionStatus.Timeout);
					}

					// Once the wait succeeds, EndConnect raises the connection error, if there is
					// one.
					tcpClient.EndConnect(result);
				}
			}
			catch (Exception e)
			{
				throw new NetworkException(e);
			}
		}
	}
}
