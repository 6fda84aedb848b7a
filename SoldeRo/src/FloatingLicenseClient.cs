/*
 * Talks to a floating-license server through the transport and configuration held by one shared
 * context, which is the only state this client keeps. Most operations build a request DTO, fill it
 * with Populate from the configuration and the license's server id, and format that id into a
 * resolved endpoint template. Every call sent with SendPostResponse goes through
 * ReadVerifiedResponse before deserialization: the status is validated, then a response header is
 * checked as a signature over the body against the configured certificate chain. Other calls use
 * different transport methods and skip that step.
 */
using System.Linq;
using SoldeRo;

/// <inheritdoc cref="LicenseApiBase" />
internal class FloatingLicenseClient : LicenseApiBase
{
    /// <summary>
    /// Supplies both the configuration and the transport, so every request shares its settings.
    /// </summary>
    private readonly LicenseContext context;

    private SoldeRo.Configuration Configuration => context.ceu;

    private ApiClient Transport => context.ale;

    /// <summary>
    /// A new RequestOptions is built on each access, so no call can alter options another call
    /// sees.
    /// </summary>
    private RequestOptions DefaultOptions => new RequestOptions(RequestKind.Get, RequestFlags.None, true);

    /// <inheritdoc />
    public FloatingLicenseClient(LicenseContext context)
    {
        this.context = context;
        // Reading the property makes a null context or configuration fail at construction instead
        // of at the first request.
        _ = Configuration.CertificateChain;
    }

    /// <summary>
    /// Reads the body into one string before any check, so the text that is status-checked and
    /// signature-verified is exactly the text later deserialized.
    /// </summary>
    private string ReadVerifiedResponse(System.Net.HttpWebResponse response)
    {
        if (response == null)
        {
            throw new UnknownSoldeRoException(
                StringResolver.GetString(8913)
            );
        }

        string text = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
        // The status check runs before the signature check, so a status rejected by
        // ResponseValidator.aeo surfaces without reaching verification.
        ResponseValidator.aeo((int)response.StatusCode, text);
        // The signature comes from a response header and is checked over the whole body; a
        // mismatch throws SignatureMismatchException instead of returning unverified data.
        if (!SignatureVerifier.bhc(response.Headers.Get(StringResolver.GetString(8899)), text, Configuration.CertificateChain))
        {
            throw new SignatureMismatchException(StringResolver.GetString(8764));
        }

        return text;
    }

    private TResponse ReadResponse<TResponse>(System.Net.HttpWebResponse response)
    {
        string result = ReadVerifiedResponse(response);
        return Transport.DeserializeResponse<TResponse>(result);
    }

    /// <inheritdoc />
    public SoldeRo.LicenseData ActivateFloatingLicense(
        string floatingId,
        LicenseID licenseId
    )
    {
        // The null check must come first, because the next test reads licenseId.ServerId.
        if (licenseId == null)
        {
            throw new System.ArgumentNullException(StringResolver.GetString(8708), StringResolver.GetString(8830));
        }

        if (!licenseId.ServerId.HasValue)
        {
            throw new System.ArgumentNullException(StringResolver.GetString(8780), StringResolver.GetString(9653));
        }

        var requestDto = new SoldeRo.Dto.FloatingServerRequestDto();
        requestDto.Populate(Configuration, licenseId.ServerId, false);
        requestDto.FloatingId = floatingId;
        // The server id, not the floatingId, is formatted into the endpoint; the floatingId
        // travels in the request body.
        string url = string.Format(StringResolver.GetString(9506), licenseId.ServerId);
        using System.Net.HttpWebResponse response = Transport.SendPostResponse(url, requestDto, DefaultOptions);
        var data = ReadResponse<SoldeRo.Dto.ActivateLicenseResponseDto>(response);
        // Activation passes null for the two values that FindActivatedLicense fills from the
        // listed item's LicenseKey and User.
        var licenseData = context.aob(data, null, null, true);
        // The caller's floatingId is written onto the result after it is built.
        licenseData.FloatingId = floatingId;
        licenseData.sf(null);
        return licenseData;
    }

    /// <inheritdoc />
    public string BorrowFloatingLicense(
        string id,
        LicenseID licenseId,
        string borrowedUntil,
        bool isEarlyCheckIn
    )
    {
        if (licenseId == null)
        {
            throw new System.ArgumentNullException(StringResolver.GetString(9397));
        }

        if (!licenseId.ServerId.HasValue)
        {
            throw new System.ArgumentNullException(StringResolver.GetString(10146), StringResolver.GetString(10133));
        }

        var requestDto = new SoldeRo.Dto.FloatingServerRequestDto();
        requestDto.Populate(Configuration, licenseId.ServerId, false);
        requestDto.FloatingId = id;
        requestDto.BorrowedUntil = borrowedUntil;
        // isEarlyCheckIn does not reach the request; only the id and borrowedUntil are added to
        // the populated DTO.
        string endpoint = string.Format(StringResolver.GetString(10210), licenseId.ServerId);
        using System.Net.HttpWebResponse response = Transport.SendPostResponse(endpoint, requestDto, DefaultOptions);
        var result = ReadResponse<SoldeRo.Dto.BorrowLicenseResponseDto>(response);
        // Returns the BorrowedUntil string from the verified server response, not the argument
        // passed in.
        return result.BorrowedUntil;
    }

    /// <inheritdoc />
    public SoldeRo.LicenseData FindActivatedLicense(LicenseID licenseId)
    {
        var licenses = GetActivatedLicenses();
        // Searches the full activated list from GetActivatedLicenses, which is never null; if two
        // entries share the server id, the first one wins.
        var item = licenses.FirstOrDefault((SoldeRo.Dto.ActivateLicenseResponseDto li) => li.Id == licenseId.ServerId);
        return context.aob(item, item.LicenseKey, item.User, true);
    }

    /// <inheritdoc />
    public SoldeRo.FloatingServerInfo GetFloatingServerInfo()
    {
        // Throws SoldeRoException on every call and contacts no server.
        throw new SoldeRoException(StringResolver.GetString(10182));
    }

    /// <inheritdoc />
    public bool CheckServerStatus()
    {
        string content = Transport.GetRawResponse(StringResolver.GetString(10030), DefaultOptions);
        // Status is decided by an ordinal, case-sensitive substring test on the raw text, with no
        // signature check.
        return content.Contains(StringResolver.GetString(10097));
    }

    /// <inheritdoc />
    public bool ReturnFloatingLicense(string id, LicenseID licenseId)
    {
        if (licenseId == null)
        {
            throw new System.ArgumentNullException(StringResolver.GetString(9911));
        }

        if (!licenseId.ServerId.HasValue)
        {
            throw new System.ArgumentNullException(StringResolver.GetString(9913));
        }

        SoldeRo.Dto.FloatingServerRequestDto val = new SoldeRo.Dto.FloatingServerRequestDto();
        val.Populate(Configuration, licenseId.ServerId, false);
        val.FloatingId = id;
        string value = string.Format(StringResolver.GetString(9890), licenseId.ServerId);
        // Success means the post returned exactly an empty string, so a null or any non-empty body
        // yields false.
        return string.Equals(Transport.PostObject(value, val, DefaultOptions), string.Empty);
    }

    /// <inheritdoc />
    public SoldeRo.Dto.LicenseFeatureDto GetFloatingFeature(
        LicenseID licenseId,
        string featureCode,
        string floatingId
    )
    {
        var requestDto = new SoldeRo.Dto.FloatingServerRequestDto();
        requestDto.Populate(Configuration, licenseId.ServerId, false);
        requestDto.FloatingId = floatingId;
        requestDto.FeatureCode = featureCode;
        string url = string.Format(StringResolver.GetString(9964), licenseId.ServerId);
        using System.Net.HttpWebResponse response = Transport.SendPostResponse(url, requestDto, DefaultOptions);
        return ReadResponse<SoldeRo.Dto.LicenseFeatureDto>(response);
    }

    /// <inheritdoc />
    public void ReleaseFloatingFeature(
        LicenseID licenseId,
        string featureCode,
        string floatingId
    )
    {
        var requestDto = new SoldeRo.Dto.FloatingServerRequestDto();
        requestDto.Populate(Configuration, licenseId.ServerId, false);
        requestDto.FloatingId = floatingId;
        requestDto.FeatureCode = featureCode;
        string endpoint = string.Format(StringResolver.GetString(9753), licenseId.ServerId);
        // The result of PostObject is discarded, so this method reports nothing back to the
        // caller.
        Transport.PostObject(endpoint, requestDto, DefaultOptions);
    }

    /// <inheritdoc />
    public SoldeRo.Dto.AddConsumptionResponseDto AddConsumption(
        SoldeRo.LicenseData license,
        SoldeRo.OverageRequest overageRequest
    )
    {
        // The user sent is the license's FloatingId, and the consumptions are the ones the license
        // holds locally.
        var request = new SoldeRo.Dto.AddConsumptionRequestDto
        {
            LicenseKey = license.Key,
            LicenseUser = license.FloatingId,
            Consumptions = license.LocalConsumptions
        };
        // Overage limits are set only when an overage request is given; otherwise the DTO keeps
        // its default values for them.
        if (overageRequest != null)
        {
            request.MaxOverages = overageRequest.MaxConsumptionOverage;
            request.AllowOverages = overageRequest.IsConsumptionOverageAllowed;
        }

        request.Populate(Configuration, license.ServerId, false);
        string endpoint = string.Format(StringResolver.GetString(9820), license.ServerId);
        using System.Net.HttpWebResponse response = Transport.SendPostResponse(endpoint, request, DefaultOptions);
        return ReadResponse<SoldeRo.Dto.AddConsumptionResponseDto>(response);
    }

    /// <inheritdoc />
    public SoldeRo.Dto.AddConsumptionResponseDto AddFeatureConsumption(
        SoldeRo.LicenseData license,
        SoldeRo.Dto.LicenseFeatureDto feature
    )
    {
        // Unlike AddConsumption, the user here is license.User, and the consumptions come from the
        // feature rather than the license.
        var request = new SoldeRo.Dto.AddFeatureConsumptionRequestDto
        {
            LicenseKey = license.Key,
            LicenseUser = license.User,
            FeatureCode = feature.Code,
            Consumptions = feature.LocalConsumptions
        };
        request.Populate(Configuration, license.ServerId, false);
        string endpoint = string.Format(StringResolver.GetString(10547), license.ServerId);
        using System.Net.HttpWebResponse response = Transport.SendPostResponse(endpoint, request, DefaultOptions);
        return ReadResponse<SoldeRo.Dto.AddConsumptionResponseDto>(response);
    }

    /// <inheritdoc />
    public System.Collections.Generic.List<SoldeRo.Dto.ActivateLicenseResponseDto>
        GetActivatedLicenses()
    {
        var requestDto = new SoldeRo.Dto.BaseRequestDto();
        // This is the only request in this client populated with no server id and true as the
        // third argument.
        requestDto.Populate(Configuration, null, true);
        // A null result from the transport becomes an empty list, so callers can enumerate without
        // a null check.
        return Transport.SendRequest<SoldeRo.Dto.BaseRequestDto, System.Collections.Generic.List<SoldeRo.Dto.ActivateLicenseResponseDto>>(StringResolver.GetString(10500), requestDto, DefaultOptions) 
               ?? new System.Collections.Generic.List<SoldeRo.Dto.ActivateLicenseResponseDto>();
    }

    /// <inheritdoc />
    public SoldeRo.Dto.JwtTokenResponseDto LoginWithCredentials(
        string username,
        string password
    )
    {
        var requestDto = new SoldeRo.Dto.UsernamePasswordDto();
        requestDto.Populate(Configuration, null, false);
        requestDto.Username = username;
        requestDto.Password = password;
        // Passes null options rather than DefaultOptions, and the response goes through PostObject
        // instead of the verified read path.
        return Transport.PostObject<SoldeRo.Dto.UsernamePasswordDto, SoldeRo.Dto.JwtTokenResponseDto>(StringResolver.GetString(10610), requestDto, null);
    }

    /// <inheritdoc />
    public SoldeRo.Dto.JwtTokenResponseDto RequestAnonymousToken()
    {
        // Builds the same DTO type as LoginWithCredentials but leaves Username and Password unset,
        // so only the populated configuration fields are sent.
        var requestDto = new SoldeRo.Dto.UsernamePasswordDto();
        requestDto.Populate(Configuration, null, false);
        return Transport.PostObject<SoldeRo.Dto.UsernamePasswordDto, SoldeRo.Dto.JwtTokenResponseDto>(StringResolver.GetString(10453), requestDto, null);
    }
}
