using System.Net;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	/// <summary>
	/// Handles error bodies that arrive with HTTP 200. Only these five codes map; others end as
	/// UnknownSoldeRoException.
	/// </summary>
	internal class HttpStatusOkErrorHandler : AutoErrorHandler
	{
		public HttpStatusOkErrorHandler()
		{
			_errorCodeToExceptionDictionary["license_not_enabled"] = typeof(LicenseDisabledException);
			_errorCodeToExceptionDictionary["license_not_active"] = typeof(LicenseInactiveException);
			_errorCodeToExceptionDictionary["license_activated_max_times"] = typeof(LicenseActivationException);
			_errorCodeToExceptionDictionary["trial_expired"] = typeof(TrialLicenseExpiredException);
			_errorCodeToExceptionDictionary["license_expired"] = typeof(LicenseExpiredException);
		}

		public override bool CanHandle(HttpStatusCode statusCode)
		{
			return statusCode == HttpStatusCode.OK;
		}
	}
}
