/*
 * Registers, for HTTP 400 replies, which exception type each error key stands for, with every key
 * read through StringResolver.GetString by numeric id rather than written inline. The constructor
 * fills the inherited Items table once per instance, and nothing else in the class changes it
 * afterwards. CanHandle accepts only BadRequest, and ErrorResponseDispatcher keeps one instance
 * under that status, so this table is consulted only for 400 replies.
 */
using System.Net;
using SoldeRo;
using SoldeRo.Dto;

/// <summary>
/// Adds no lookup or throwing logic of its own; turning an error into one of these types is left to
/// the ExceptionMap base, which this class feeds only through Items and CanHandle.
/// </summary>
internal class BadRequestExceptionMap : ExceptionMap
{
    /// <summary>
    /// Entries are keyed only by the resolved string, so the order of assignments carries no
    /// meaning except where the same id appears twice, as 11744 and 20990 do; which type ends up
    /// stored for those depends on how Items treats a repeated key.
    /// </summary>
    public BadRequestExceptionMap()
    {
        // Several different ids lead to the same type, for example 10763 and 10875 both give
        // ProductNotFoundException, so code catching a type cannot tell which server key produced
        // it.
        this.Items[StringResolver.GetString(10349)] = typeof(ProductVersionNotSupported);
        this.Items[StringResolver.GetString(10953)] = typeof(AppVersionNotFoundException);
        this.Items[StringResolver.GetString(10811)] = typeof(DeviceNotLicensedException);
        this.Items[StringResolver.GetString(10772)] = typeof(LicenseNotFoundException);
        this.Items[StringResolver.GetString(10763)] = typeof(ProductNotFoundException);
        this.Items[StringResolver.GetString(10875)] = typeof(ProductNotFoundException);
        this.Items[StringResolver.GetString(10832)] = typeof(ConfigurationException);
        // These keys get no narrower type than SoldeRoException, so only a handler catching that
        // broad type will see them.
        this.Items[StringResolver.GetString(10816)] = typeof(SoldeRoException);
        this.Items[StringResolver.GetString(11709)] = typeof(SoldeRoException);
        this.Items[StringResolver.GetString(11674)] = typeof(LicenseStateException);
        this.Items[StringResolver.GetString(11762)] = typeof(MissingEmailException);
        this.Items[StringResolver.GetString(11744)] = typeof(SoldeRoException);
        this.Items[StringResolver.GetString(11731)] = typeof(ConfigurationException);
        this.Items[StringResolver.GetString(11727)] = typeof(ConfigurationException);
        this.Items[StringResolver.GetString(11564)] = typeof(ConfigurationException);
        this.Items[StringResolver.GetString(11522)] = typeof(ConfigurationException);
        this.Items[StringResolver.GetString(11632)] = typeof(LicenseDisabledException);
        this.Items[StringResolver.GetString(11628)] = typeof(LicenseInactiveException);
        this.Items[StringResolver.GetString(11615)] = typeof(LicenseActivationException);
        this.Items[StringResolver.GetString(11443)] = typeof(LicenseActivationException);
        this.Items[StringResolver.GetString(11409)] = typeof(TrialLicenseExpiredException);
        this.Items[StringResolver.GetString(11399)] = typeof(LicenseExpiredException);
        // Two separate ids both become NotEnoughConsumptionException.
        this.Items[StringResolver.GetString(11511)] = typeof(NotEnoughConsumptionException);
        this.Items[StringResolver.GetString(11479)] = typeof(NotEnoughConsumptionException);
        this.Items[StringResolver.GetString(11303)] = typeof(InvalidLicenseFeatureException);
        this.Items[StringResolver.GetString(12044)] = typeof(MaxFloatingReachedException);
        this.Items[StringResolver.GetString(12155)] = typeof(DeviceBlacklistedException);
        this.Items[StringResolver.GetString(12143)] = typeof(PasswordChangeNotAllowedException);
        this.Items[StringResolver.GetString(11744)] = typeof(MissingParametersException);
        this.Items[StringResolver.GetString(11966)] = typeof(InvalidAuthMethodException);
        this.Items[StringResolver.GetString(11888)] = typeof(VMIsNotAllowedException);
        this.Items[StringResolver.GetString(11847)] = typeof(CannotBeActivatedNowException);
        this.Items[StringResolver.GetString(20922)] = typeof(BorrowLicenseException);
        this.Items[StringResolver.GetString(20871)] = typeof(BorrowLicenseException);
        this.Items[StringResolver.GetString(20990)] = typeof(DateHeaderInvalidException);
        this.Items[StringResolver.GetString(20970)] = typeof(InvalidApiKeyException);
        this.Items[StringResolver.GetString(20789)] = typeof(ReadOnlyApiKeyException);
        this.Items[StringResolver.GetString(20835)] = typeof(RevokedApiKeyException);
        this.Items[StringResolver.GetString(20824)] = typeof(ApiKeyProductNotAllowedException);
        this.Items[StringResolver.GetString(20638)] = typeof(CustomerNotFoundException);
        this.Items[StringResolver.GetString(20711)] = typeof(LicenseServerException);
        this.Items[StringResolver.GetString(20990)] = typeof(RequestDateInvalidException);
        this.Items[StringResolver.GetString(21132)] = typeof(InvalidLicenseFeatureCodeException);
        this.Items[StringResolver.GetString(21047)] = typeof(FeatureNotFloatingException);
        this.Items[StringResolver.GetString(21006)] = typeof(FloatingFeatureDeviceNotInUseException);
        this.Items[StringResolver.GetString(21973)] = typeof(NegativeConsumptionsNotAllowedException);
        // Four ids all become OAuthException, the same type UnauthorizedErrorHandler raises for
        // 401 replies that carry both Error and ErrorDescription.
        this.Items[StringResolver.GetString(22405)] = typeof(OAuthException);
        this.Items[StringResolver.GetString(22469)] = typeof(OAuthException);
        this.Items[StringResolver.GetString(22321)] = typeof(OAuthException);
        this.Items[StringResolver.GetString(22387)] = typeof(OAuthException);
        this.Items[StringResolver.GetString(22203)] = typeof(UserNotFoundException);
        this.Items[StringResolver.GetString(22151)] = typeof(ProductNotBundleException);
        this.Items[StringResolver.GetString(22252)] = typeof(BundleMismatchException);
        // The five ids from here to the end of the constructor all map to TpmException.
        this.Items[StringResolver.GetString(22236)] = typeof(TpmException);
        this.Items[StringResolver.GetString(22068)] = typeof(TpmException);
        this.Items[StringResolver.GetString(22052)] = typeof(TpmException);
        this.Items[StringResolver.GetString(22035)] = typeof(TpmException);
        this.Items[StringResolver.GetString(22026)] = typeof(TpmException);
    }

    /// <summary>
    /// Only an exact 400 matches; another 4xx status such as 403 is not accepted here, and the
    /// dispatcher has no entry for it either, so it goes to HandleUnsupported.
    /// </summary>
    public override bool CanHandle(HttpStatusCode statusCode)
    {
        return statusCode == HttpStatusCode.BadRequest;
    }
}
