/*
 * Maps error keys that can arrive inside HTTP 200 replies to license-state exception types, so a
 * successful status can still end in an exception. The dispatcher holds one instance under
 * HttpStatusCode.OK.
 */
using System.Net;
using SoldeRo;
using SoldeRo.Dto;
internal class OkExceptionMap : ExceptionMap
{
    public OkExceptionMap()
    {
        this.Items[StringResolver.GetString(10259)] = typeof(LicenseDisabledException);
        this.Items[StringResolver.GetString(10307)] = typeof(LicenseInactiveException);
        this.Items[StringResolver.GetString(11198)] = typeof(LicenseActivationException);
        this.Items[StringResolver.GetString(11253)] = typeof(TrialLicenseExpiredException);
        this.Items[StringResolver.GetString(11216)] = typeof(LicenseExpiredException);
    }

    public override bool CanHandle(HttpStatusCode statusCode)
    {
        return statusCode == HttpStatusCode.OK;
    }
}
