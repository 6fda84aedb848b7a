/*
 * Response to a trial license request, carrying the license type, a trial flag, the license key,
 * the license user and an initial password.
 */
using System.Runtime.Serialization;


namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetTrialLicenseResponseDto
    {
        [DataMember(Name = "license_type")]
        public string LicenseType { get; private set; }

        /// <summary>
        /// The setters are private and nothing in the class sets them, so values come from
        /// deserialization. A false IsTrial and null strings are omitted when serialized.
        /// </summary>
        [DataMember(Name = "is_trial", EmitDefaultValue = false)]
        public bool IsTrial { get; private set; }

        [DataMember(Name = "license", EmitDefaultValue = false)]
        public string LicenseKey { get; private set; }

        [DataMember(Name = "license_user", EmitDefaultValue = false)]
        public string LicenseUser { get; private set; }

        [DataMember(Name = "initial_password", EmitDefaultValue = false)]
        public string UserPassword { get; private set; }
    }
}
