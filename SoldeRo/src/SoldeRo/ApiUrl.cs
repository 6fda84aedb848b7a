/*
 * Holds the relative endpoint paths of the licensing web API as compile-time string constants, so
 * each request names one shared constant instead of a literal. The values are path segments only,
 * with no host or leading slash.
 */
namespace SoldeRo
{
    internal static class ApiUrl
    {
        public const string ActivateLicense = "activate_license";
        public const string DeactivateLicense = "deactivate_license";
        public const string CheckLicense = "check_license";
        /// <summary>
        /// Constant names can differ from the server paths: GetFiles sends "installation_file" and
        /// GetAllVersions sends "versions".
        /// </summary>
        public const string GetFiles = "installation_file";
        public const string GetAllVersions = "versions";
        public const string GetTrialKey = "trial_key";
        public const string AddConsumption = "add_consumption";
        public const string AddFeatureConsumption = "add_feature_consumption";
        public const string SendDeviceData = "track_device_variables";
        public const string ChangePassword = "change_password";
        public const string ProductDetails = "product_details";
        /// <summary>
        /// Floating-server endpoints sit under a shared "floating/" prefix.
        /// </summary>
        public const string FloatingRelease = "floating/release";
        public const string GetCustomerLicenseUsers = "customer_license_users";
        public const string SSOUrl = "sso_url";

        public const string FloatingPing = "floating/health";

        public const string FloatingSettings = "floating/settings";

        public const string FloatingRegister = "floating/register";

        public const string FloatingUnregister = "floating/unregister";

        public const string FloatingLicense = "floating/license";
    }
}
