/*
 * Maps the error codes the license server sends with HTTP 400 to exception types.
 * AutoErrorHandler.HandleError checks the status with CanHandle, looks the code up in this table
 * and creates the mapped type with the ErrorDto's formatted message. A code that isn't in the
 * table goes to HandleUnknownError instead.
 */
using System.Net;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	/// <summary>
	/// The constructor fills the table once per instance, and no shown code changes it afterwards,
	/// so every instance holds the same mapping.
	/// </summary>
	internal class HttpBadRequestErrorHandler : AutoErrorHandler
	{
		public HttpBadRequestErrorHandler()
		{
			// Error codes for HTTP 400. The indexer overwrites, so a repeated key keeps the later
			// type. Several codes share one exception type, and unlisted codes end as
			// UnknownSoldeRoException.
			_errorCodeToExceptionDictionary["version_not_found"] = typeof(AppVersionNotFoundException);
			_errorCodeToExceptionDictionary["device_not_found"] = typeof(DeviceNotLicensedException);
			_errorCodeToExceptionDictionary["license_not_found"] = typeof(LicenseNotFoundException);
			// Both product codes map to ProductNotFoundException, so callers can tell them apart
			// only by the message text.
			_errorCodeToExceptionDictionary["unknown_product"] = typeof(ProductNotFoundException);
			_errorCodeToExceptionDictionary["unknown_product_code"] = typeof(ProductNotFoundException);
			_errorCodeToExceptionDictionary["missing_headers"] = typeof(ConfigurationException);
			// Activator creates these types, so SoldeRoException must be concrete and accept a
			// single string.
			_errorCodeToExceptionDictionary["license_key_required"] = typeof(SoldeRoException);
			_errorCodeToExceptionDictionary["license_key_or_license_user_required"] = typeof(SoldeRoException);
			_errorCodeToExceptionDictionary["active_license_required"] = typeof(LicenseStateException);
			_errorCodeToExceptionDictionary["email_missing"] = typeof(MissingEmailException);
			_errorCodeToExceptionDictionary["missing_parameters"] = typeof(SoldeRoException);
			_errorCodeToExceptionDictionary["missing_hardware_id"] = typeof(ConfigurationException);
			_errorCodeToExceptionDictionary["authorization_missing_params"] = typeof(ConfigurationException);
			_errorCodeToExceptionDictionary["authorization_invalid_headers"] = typeof(ConfigurationException);
			_errorCodeToExceptionDictionary["hmac_required"] = typeof(ConfigurationException);
			_errorCodeToExceptionDictionary["invalid_api_key"] = typeof(ConfigurationException);
			_errorCodeToExceptionDictionary["license_not_enabled"] = typeof(LicenseDisabledException);
			_errorCodeToExceptionDictionary["license_not_active"] = typeof(LicenseInactiveException);
			// Activation and transfer limits share LicenseActivationException; only the formatted
			// message tells which limit was hit.
			_errorCodeToExceptionDictionary["license_activated_max_times"] = typeof(LicenseActivationException);
			_errorCodeToExceptionDictionary["license_transferred_max_times"] = typeof(LicenseActivationException);
			_errorCodeToExceptionDictionary["trial_expired"] = typeof(TrialLicenseExpiredException);
			_errorCodeToExceptionDictionary["license_expired"] = typeof(LicenseExpiredException);
			// License-level and feature-level consumption shortfalls both raise
			// NotEnoughConsumptionException.
			_errorCodeToExceptionDictionary["license_not_enough_consumptions"] = typeof(NotEnoughConsumptionException);
			_errorCodeToExceptionDictionary["feature_not_enough_consumptions"] = typeof(NotEnoughConsumptionException);
			_errorCodeToExceptionDictionary["unsupported_product_feature"] = typeof(InvalidLicenseFeatureException);
			_errorCodeToExceptionDictionary["floating_not_available"] = typeof(MaxFloatingReachedException);
			_errorCodeToExceptionDictionary["blacklisted"] = typeof(DeviceBlacklistedException);
			_errorCodeToExceptionDictionary["change_password_not_allowed"] = typeof(PasswordChangeNotAllowedException);
			// This assignment replaces the earlier SoldeRoException entry for the same key.
			_errorCodeToExceptionDictionary["missing_parameters"] = typeof(MissingParametersException);
			_errorCodeToExceptionDictionary["invalid_product_auth_method"] = typeof(InvalidAuthMethodException);
			_errorCodeToExceptionDictionary["vm_not_allowed"] = typeof(VMIsNotAllowedException);
			_errorCodeToExceptionDictionary["license_start_date_error"] = typeof(CannotBeActivatedNowException);
		}

		/// <summary>
		/// Only 400 passes. BaseCheck throws ArgumentException for any other status before the
		/// table is consulted.
		/// </summary>
		public override bool CanHandle(HttpStatusCode statusCode)
		{
			return statusCode == HttpStatusCode.BadRequest;
		}
	}
}
