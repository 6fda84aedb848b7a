/*
 * Sends license operations to a floating license server. Each call builds a request DTO, fills it
 * from the client configuration through ApplyConfiguration, and sends it to a
 * "license/floating/..." URL that usually ends in the license's server id. Replies read through
 * ExtractResponse go through ExtractAndValidateResponse first. That method reads the body, passes
 * the status code and body to HttpErrorHandler, and checks the signature header against the
 * configured certificate chain before the body is deserialized. Configuration and transport are
 * fetched from the owning LicenseClient on each access, and every call except the JWT ones passes
 * the floating-server RequestOptions.
 */
using SoldeRo;
using SoldeRo.Dto;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

internal class FloatingLicenseOperations : LicenseOperationsBase
{
    /// <summary>
    /// Owner of the configuration and transport; the two properties below read through it on every
    /// access, so changes made on the client are seen by the next call.
    /// </summary>
    private readonly LicenseClient _licenseClient;

    private Configuration _configuration
    {
        get { return _licenseClient._configuration; }
    }
    private ApiClientBase _webCommunication
    {
        get { return _licenseClient._webCommunication; }
    }

    /// <summary>
    /// Builds a new RequestOptions on every read, with the FloatingServer transport kind and
    /// AccessMode.None.
    /// </summary>
    private RequestOptions requestOptions
    {
        get
        {
            return new RequestOptions(TransportKind.FloatingServer, AccessMode.None, true);
        }
    }

    public FloatingLicenseOperations(LicenseClient licenseClient)
    {
        this._licenseClient = licenseClient;
        // just to populate it from the configuration
        string certificate = _configuration.CertificateChain;
    }


    #region utility methods

    /// <summary>
    /// Turns a raw HTTP response into its verified body text, or throws. A null response raises
    /// UnknownSoldeRoException. The body is read in full and the stream is closed before any check
    /// runs. A signature that does not match the body and certificate chain raises
    /// SignatureMismatchException.
    /// </summary>
    private string ExtractAndValidateResponse(HttpWebResponse response)
    {
        if (response == null)
        {
            throw new UnknownSoldeRoException("Web resource returned null");
        }

        string responseStr;
        // The body is read before the error handler runs so the handler receives it along with the
        // status code.
        using (var sr = new StreamReader(response.GetResponseStream()))
        {
            responseStr = sr.ReadToEnd();
        }
        HttpErrorHandler.ProcessUnknownError((int)response.StatusCode, responseStr);

        string signature = response.Headers.Get(ApiClientBase.SignatureHeader);

        // The signature is checked against the body text exactly as read, so any change to the
        // string before this point would break verification.
        var verified = SignatureVerifier.ValidateSignature(signature, responseStr, _configuration.CertificateChain);
        if (!verified)
        {
            throw new SignatureMismatchException("Response signature verification failed. Response does not match to request.");
        }
        return responseStr;
    }

    /// <summary>
    /// Verification comes first; the transport's DeserializeResponse only ever sees a body that
    /// passed the signature check.
    /// </summary>
    private TResponse ExtractResponse<TResponse>(HttpWebResponse resp)
    {
        string responseStr = ExtractAndValidateResponse(resp);

        return _webCommunication.DeserializeResponse<TResponse>(responseStr);
    }


    #endregion


    #region mandatory methods

    /// <summary>
    /// Registers the floating client id `key` with the server named by licenseId.ServerId. Both
    /// licenseId and its ServerId must be non-null. The signed reply is turned into LicenseData
    /// without an overriding key or user.
    /// </summary>
    public LicenseData ActivateFloatingLicense(string key, LicenseID licenseId)
    {
        if (licenseId == null)
            throw new ArgumentNullException(nameof(LicenseID), "Floating legacy activation requires licenseId.");

        if (licenseId.ServerId == null)
            throw new ArgumentNullException(nameof(licenseId.ServerId), "Floating legacy activation requires licenseId.ServerId.");

        string url = $"license/floating/activation/{licenseId.ServerId}";

        var req = new FloatingServerRequestDto { FloatingId = key };
        req.ApplyConfiguration(_configuration, licenseId.ServerId, false);
        var resp = _webCommunication.PostRequest(url, req, requestOptions);

        // Disposes the response when extraction ends, including when it throws.
        using (resp)
        {
            var resultResponse = ExtractResponse<ActivateLicenseResponseDto>(resp);
            var licenseData = _licenseClient.CreateChangedLicenseData(resultResponse, null, null, true);
            // ResetLocalConsumption runs on the freshly built data before it is handed back.
            licenseData.FloatingId = key; //for working offline.
            licenseData.ResetLocalConsumption();

            return licenseData;
        }
    }

    /// <summary>
    /// Asks the floating server to lend the license to clientId until borrowUntil. The return value
    /// is the BorrowedUntil text from the signed reply.
    /// </summary>
    public string BorrowLicense(string clientId, LicenseID licenseId, string borrowUntil, bool throwOnUnknownCase)
    {
        if (licenseId == null)
            throw new ArgumentNullException(nameof(LicenseID));

        if (licenseId.ServerId == null)
            throw new ArgumentNullException(nameof(licenseId.ServerId), "Floating borrow requires licenseId.ServerId.");

        string url = $"license/floating/borrow/{licenseId.ServerId}";

        var request = new FloatingServerRequestDto();
        request.ApplyConfiguration(_configuration, licenseId.ServerId, false);

        request.FloatingId = clientId;
        request.BorrowedUntil = borrowUntil;

        using (var resp = _webCommunication.PostRequest(url, request, requestOptions))
        {
            var resultResponse = ExtractResponse<BorrowLicenseResponseDto>(resp);

            return resultResponse.BorrowedUntil;
        }
    }

    /// <summary>
    /// Searches the active-license list for the entry whose Id equals licenseId.ServerId; if
    /// several match, the first one wins.
    /// </summary>
    public LicenseData FetchLicense(LicenseID licenseId)
    {
        var respList = GetActiveLicenses();

        var respDto = respList.FirstOrDefault(item => item.Id == licenseId.ServerId);

        return _licenseClient.CreateChangedLicenseData(respDto, respDto.LicenseKey, respDto.User, true);
    }


    /// <summary>
    /// Always throws on this client.
    /// </summary>
    public FloatingServerInfo GetFloatingServerInfo()
    {
        throw new SoldeRoException("GetInfoForFloatingServer method not supported in client.");
    }

    /// <summary>
    /// Runs a GET on the server test endpoint. Returns true when the reply text contains
    /// "Authorized" as an ordinal, case-sensitive substring; for example, "authorized" gives false.
    /// </summary>
    public bool ReleaseFloatingServer()
    {
        string url = $"license/floating/server/test";
        string response = _webCommunication.GetAndDeserializeRequest(url, requestOptions);
        return response.Contains("Authorized");

    }

    /// <summary>
    /// Returns true only when the reply is exactly the empty string; any other text, or null, gives
    /// false.
    /// </summary>
    public bool RevokeLicense(string key, LicenseID licenseId)
    {
        if (licenseId == null)
            throw new ArgumentNullException(nameof(LicenseID));

        if (licenseId.ServerId == null)
            throw new ArgumentNullException(nameof(licenseId.ServerId));

        string url = $"license/floating/revoke/{licenseId.ServerId}";

        var request = new FloatingServerRequestDto();
        request.ApplyConfiguration(_configuration, licenseId.ServerId, false);
        request.FloatingId = key;
        string response = _webCommunication.PostAndDeserializeRequest<FloatingServerRequestDto>(url, request, requestOptions);

        return response == string.Empty;
    }


    /// <summary>
    /// Consumes feature `code` for `user`, sending the user as FloatingId, and returns the signed
    /// feature reply.
    /// </summary>
    public LicenseFeatureDto GetFeature(LicenseID licenseId, string code, string user)
    {
        string url = $"license/floating/feature/consume/{licenseId.ServerId}";

        var request = new FloatingServerRequestDto();
        request.ApplyConfiguration(_configuration, licenseId.ServerId, false);
        request.FloatingId = user;
        request.FeatureCode = code;

        using (var resp = _webCommunication.PostRequest(url, request, requestOptions))
        {
            var resultResponse = ExtractResponse<LicenseFeatureDto>(resp);

            return resultResponse;
        }
    }
    /// <summary>
    /// Sends the same request shape as GetFeature to the return endpoint. The reply is discarded
    /// and gets no signature check here.
    /// </summary>
    public void ReturnLicense(LicenseID licenseId, string code, string user)
    {
        string url = $"license/floating/feature/return/{licenseId.ServerId}";

        var request = new FloatingServerRequestDto();
        request.ApplyConfiguration(_configuration, licenseId.ServerId, false);
        request.FloatingId = user;
        request.FeatureCode = code;
        _webCommunication.PostAndDeserializeRequest(url, request, requestOptions);
    }

    /// <summary>
    /// Reports the license's LocalConsumptions, with FloatingId as the user. Overage limits are set
    /// only when `overage` is non-null; otherwise the DTO keeps its defaults. For example,
    /// MaxConsumptionOverage 5 with overage allowed gives MaxOverages 5 and AllowOverages true.
    /// </summary>
    public AddConsumptionResponseDto AddConsumption(LicenseData licenseData, OverageRequest overage)
    {
        var request = new AddConsumptionRequestDto
        {
            LicenseKey = licenseData.Key,
            LicenseUser = licenseData.FloatingId,
            Consumptions = licenseData.LocalConsumptions,
        };
        if (overage != null)
        {
            request.MaxOverages = overage.MaxConsumptionOverage;
            request.AllowOverages = overage.IsConsumptionOverageAllowed;
        }
        request.ApplyConfiguration(_configuration, licenseData.ServerId, false);

        string url = $"license/floating/consumption/{licenseData.ServerId}";
        using (var resp = _webCommunication.PostRequest(url, request, requestOptions))
        {
            var resultResponse = ExtractResponse<AddConsumptionResponseDto>(resp);
            return resultResponse;
        }
    }

    /// <summary>
    /// Reports the feature's LocalConsumptions under its code, with licenseData.User as the user,
    /// to the server taken from licenseData.ServerId.
    /// </summary>
    public AddConsumptionResponseDto AddFeatureConsumption(LicenseData licenseData, LicenseFeatureDto licenseFeature)
    {
        var request = new AddFeatureConsumptionRequestDto
        {
            LicenseKey = licenseData.Key,
            LicenseUser = licenseData.User,
            FeatureCode = licenseFeature.Code,
            Consumptions = licenseFeature.LocalConsumptions,
        };
        request.ApplyConfiguration(_configuration, licenseData.ServerId, false);
        string url = $"license/floating/feature/consumption/{licenseData.ServerId}";
        using (var resp = _webCommunication.PostRequest(url, request, requestOptions))
        {
            var resultResponse = ExtractResponse<AddConsumptionResponseDto>(resp);
            return resultResponse;
        }
    }

    #endregion


    /// <summary>
    /// Lists licenses on the floating server with a GET carrying no server id. A null reply becomes
    /// an empty list, so callers can enumerate the result without a null check.
    /// </summary>
    public List<ActivateLicenseResponseDto> GetActiveLicenses()
    {
        var request = new BaseRequestDto();
        request.ApplyConfiguration(_configuration, null, true);

        var result = _webCommunication.GetAndDeserializeRequest<BaseRequestDto, List<ActivateLicenseResponseDto>>("license/floating", request, requestOptions);

        return result == null ? new List<ActivateLicenseResponseDto>() : result;
    }

    /// <summary>
    /// Posts the credentials through the overload that takes no RequestOptions, so the
    /// floating-server options above are not applied.
    /// </summary>
    public JwtTokenResponseDto LoginWithPassword(string username, string password)
    {
        var request = new UsernamePasswordDto();
        request.ApplyConfiguration(_configuration, null, false);
        request.Username = username;
        request.Password = password;

        var result = _webCommunication.PostAndDeserializeRequest<UsernamePasswordDto, JwtTokenResponseDto>("<jwt-login-endpoint>", request);
        return result;
    }

    /// <summary>
    /// Sends a UsernamePasswordDto that has only the configuration applied; Username and Password
    /// are never set.
    /// </summary>
    public JwtTokenResponseDto RefreshJwtToken()
    {
        var request = new UsernamePasswordDto();
        request.ApplyConfiguration(_configuration, null, false);

        var result = _webCommunication.PostAndDeserializeRequest<UsernamePasswordDto, JwtTokenResponseDto>("<jwt-refresh-endpoint>", request);
        return result;
    }



}
