/*
 * Sends license operations straight to the licensing service. It uses client endpoints such as
 * "client/register", "client/unregister" and "client/test" for activation, revocation and
 * fetching, and "license/..." endpoints for borrowing, features and consumption. Simple calls go
 * through the transport's deserializing GET/POST helpers. Borrow, feature-consume and consumption
 * calls instead hand the raw response to LicenseClient.DecodeHttpResponse with a per-call flag.
 * Activation unwraps a license response nested as JSON text inside the registration reply. Several
 * methods use licenseId?.ServerId, so a null licenseId is sent with a null server id rather than
 * rejected here.
 */
using SoldeRo;
using SoldeRo.Dto;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Client for the licensing service. Configuration and transport are read from the owning
/// LicenseClient on every access, so later changes there take effect on the next call. The methods
/// in the "not supported" region always throw SoldeRoException.
/// </summary>
internal class LicenseOperations : LicenseOperationsBase
{
    private readonly LicenseClient _licenseClient;

    private Configuration _configuration
    {
        get { return _licenseClient._configuration; }
    }
    private ApiClientBase _webCommunication
    {
        get { return _licenseClient._webCommunication; }
    }

    public LicenseOperations(LicenseClient licenseClient)
    {
        this._licenseClient = licenseClient;
    }

    /// <summary>
    /// Registers `key` and returns the resulting LicenseData, or null when the service returns no
    /// body. A LicenseActivationException from registration is rethrown as
    /// MaxFloatingReachedException, keeping the message and the cause.
    /// </summary>
    public LicenseData ActivateFloatingLicense(string key, LicenseID licenseId)
    {
        LicenseData licenseData = null;

        var req = new RegisterClientRequestDto(key, licenseId);
        req.ApplyConfiguration(_configuration, licenseId?.ServerId, false);
        RegisterClientResponseDto respDto;
        try
        {
            respDto = _webCommunication.PostAndDeserializeRequest<RegisterClientRequestDto, RegisterClientResponseDto>("client/register", req);
        }
        catch (LicenseActivationException e)
        {
            throw new MaxFloatingReachedException(e.Message, e);
        }

        try
        {
            if (respDto == null)
            {
                return null;
            }

            ActivateLicenseResponseDto licenseActivationResponse;
            // The reply comes in two shapes. A non-empty LicenseResponse carries its own key and
            // user. Otherwise LicenseResponseOld is parsed, and the key and user come from the
            // outer reply.
            if (!String.IsNullOrEmpty(respDto.LicenseResponse))
            {
                licenseActivationResponse = JsonHelper.DeserializeJson<ActivateLicenseResponseDto>(respDto.LicenseResponse, false);
                licenseData = _licenseClient.CreateChangedLicenseData(licenseActivationResponse, null, null, true);
            }
            else
            {
                licenseActivationResponse = JsonHelper.DeserializeJson<ActivateLicenseResponseDto>(respDto.LicenseResponseOld, false);
                licenseData = _licenseClient.CreateChangedLicenseData(licenseActivationResponse, respDto.LicenseKey, respDto.LicenseUser, true);

            }
                

            // FloatingId is set and local consumption reset after either branch, so both reply
            // shapes end in the same state.
            licenseData.FloatingId = key; //set it for working offline

            licenseData.ResetLocalConsumption();
        }
        catch (Exception e)
        {
            // Any failure while parsing or building the license data is reported as a
            // SoldeRoException wrapping the cause.
            throw new SoldeRoException("Could not process response from webservice.", e);
        }
        return licenseData;
    }

    /// <summary>
    /// Returns true only when the reply equals "OK" ignoring case; for example, "ok" gives true and
    /// "" gives false.
    /// </summary>
    public bool RevokeLicense(string key, LicenseID licenseId)
    {
        var req = new RegisterClientRequestDto(key, licenseId);
        req.ApplyConfiguration(_configuration, licenseId?.ServerId, false);
        var respDto = _webCommunication.PostAndDeserializeRequest<RegisterClientRequestDto>("client/unregister", req);

        return string.Equals(respDto, "OK", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Runs a GET on the test endpoint with no key. A null reply yields null; otherwise the key and
    /// user in the reply are used to build the license data.
    /// </summary>
    public LicenseData FetchLicense(LicenseID licenseId)
    {
        var req = new RegisterClientRequestDto(null, licenseId);
        req.ApplyConfiguration(_configuration, licenseId?.ServerId, true);

        var respDto = _webCommunication.GetAndDeserializeRequest<RegisterClientRequestDto, ActivateLicenseResponseDto>("client/test", req);

        if (respDto == null)
        {
            return null;
        }

        return _licenseClient.CreateChangedLicenseData(respDto, respDto.LicenseKey, respDto.User, true);
    }

    /// <summary>
    /// Reads the floating server settings, mapping FloatingTimeout to RegistrationExpiry and
    /// passing Servers through; a null reply yields null.
    /// </summary>
    public FloatingServerInfo GetFloatingServerInfo()
    {
        var req = new BaseRequestDto();
        req.ApplyConfiguration(_configuration, null, true);
        var respDto = _webCommunication.GetAndDeserializeRequest<BaseRequestDto, FloatingServerSettingsDto>("license/floating/server/settings", req);
        if (respDto == null)
        {
            return null;
        }

        return new FloatingServerInfo
        {
            RegistrationExpiry = respDto.FloatingTimeout,
            Servers = respDto.Servers
        };
    }

    /// <summary>
    /// Returns true whenever the GET completes without throwing; the reply itself is ignored.
    /// </summary>
    public bool ReleaseFloatingServer()
    {
        var req = new BaseRequestDto();
        req.ApplyConfiguration(_configuration, null, true);
        _webCommunication.GetAndDeserializeRequest<BaseRequestDto>("license/floating/server/test", req);

        return true;
    }

    #region methods not supported in this client

    public List<ActivateLicenseResponseDto> GetActiveLicenses()
    {
        throw new SoldeRoException("List licences method not supported in client!");
    }

    public JwtTokenResponseDto LoginWithPassword(string username, string password)
    {
        throw new SoldeRoException("GetJwtToken method not supported in client!");
    }

    public JwtTokenResponseDto RefreshJwtToken()
    {
        throw new SoldeRoException("RefreshJwtToken not supported in client!");
    }

    #endregion

    /// <summary>
    /// Sends null for BorrowedUntil when borrowUntil is null or empty, so "" and null produce the
    /// same request. DecodeHttpResponse receives the inverse of throwOnUnknownCase, and the decoded
    /// BorrowedUntil is returned.
    /// </summary>
    public string BorrowLicense(string clientId, LicenseID licenseId, string borrowUntil, bool throwOnUnknownCase)
    {
        var req = new BorrowLicenseRequestDto(clientId, licenseId);
        req.ApplyConfiguration(_configuration, licenseId?.ServerId, false);
        if (string.IsNullOrEmpty(borrowUntil))
            req.BorrowedUntil = null;
        else
            req.BorrowedUntil = borrowUntil;
        req.ClientId = clientId;

        var resp = _webCommunication.PostRequest("license/borrow", req, null);
        using (resp)
        {
            var respDto = _licenseClient.DecodeHttpResponse<BorrowLicenseResponseDto>(resp, !throwOnUnknownCase);
            return respDto.BorrowedUntil;
        }
    }

    /// <summary>
    /// Consumes feature `code` using the user, key and password from licenseId, with `description`
    /// sent as request.User. ApplyConfiguration gets true here but false in ReturnLicense. The
    /// decode flag is true when description is null or empty.
    /// </summary>
    public LicenseFeatureDto GetFeature(LicenseID licenseId, string code, string description)
    {
        var request = new FloatingFeatureRequestDto
        {
            Code = code
        };
        request.LicenseUser = licenseId.User;
        request.LicenseKey = licenseId.Key;
        request.LicenseUserPwd = licenseId.Password;
        request.User = description;
        request.ApplyConfiguration(_configuration, licenseId.ServerId, true);

        using (var resp = _webCommunication.PostRequest("license/floating/feature/consume", request))
        {
            var result = _licenseClient.DecodeHttpResponse<LicenseFeatureDto>(resp, string.IsNullOrEmpty(description));
            return result;
        }
    }

    /// <summary>
    /// Same request as GetFeature, sent to the return endpoint; the deserialized reply is
    /// discarded.
    /// </summary>
    public void ReturnLicense(LicenseID licenseId, string code, string description)
    {
        var request = new FloatingFeatureRequestDto
        {
            Code = code
        };
        request.LicenseUser = licenseId.User;
        request.LicenseKey = licenseId.Key;
        request.LicenseUserPwd = licenseId.Password;
        request.User = description;
        request.ApplyConfiguration(_configuration, licenseId.ServerId, false);
        _webCommunication.PostAndDeserializeRequest<FloatingFeatureRequestDto>("license/floating/feature/return", request);
    }

    /// <summary>
    /// Reports the license's LocalConsumptions with licenseData.User as the user. Overage fields
    /// are set only when `overage` is non-null, and the decode flag is the inverse of
    /// IsOfflineFloating.
    /// </summary>
    public AddConsumptionResponseDto AddConsumption(LicenseData licenseData, OverageRequest overage)
    {
        var req = new AddConsumptionRequestDto
        {
            LicenseKey = licenseData.Key,
            LicenseUser = licenseData.User,
            Consumptions = licenseData.LocalConsumptions,
        };
        if (overage != null)
        {
            req.MaxOverages = overage.MaxConsumptionOverage;
            req.AllowOverages = overage.IsConsumptionOverageAllowed;
        }

        req.ApplyConfiguration(_configuration, licenseData.ServerId, false);

        using (var resp = _webCommunication.PostRequest("license/consumption", req, null))
        {
            var respDto = _licenseClient.DecodeHttpResponse<AddConsumptionResponseDto>(resp, !licenseData.IsOfflineFloating);

            return respDto;
        }


    }

    /// <summary>
    /// Reports the feature's LocalConsumptions under its code. As in AddConsumption, the decode
    /// flag is the inverse of IsOfflineFloating.
    /// </summary>
    public AddConsumptionResponseDto AddFeatureConsumption(LicenseData licenseData, LicenseFeatureDto licenseFeature)
    {
        var req = new AddFeatureConsumptionRequestDto
        {
            LicenseKey = licenseData.Key,
            LicenseUser = licenseData.User,
            FeatureCode = licenseFeature.Code,
            Consumptions = licenseFeature.LocalConsumptions,
        };
        req.ApplyConfiguration(_configuration, licenseData.ServerId, false);
        using (var resp = _webCommunication.PostRequest("license/feature/consumption", req, null))
        {

            var respDto = _licenseClient.DecodeHttpResponse<AddConsumptionResponseDto>(resp, !licenseData.IsOfflineFloating);
            return respDto;
        }
    }
}
