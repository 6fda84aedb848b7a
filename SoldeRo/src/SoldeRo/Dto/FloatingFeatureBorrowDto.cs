/*
 * Request for borrowing one floating feature: a feature code and a borrow end on top of
 * LicenseRequestDto's credential fields, plus an optional SSO token, code and customer account.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class FloatingFeatureBorrowDto : LicenseRequestDto
    {
        [DataMember(Name = "id_token", IsRequired = false, EmitDefaultValue = false)]
        public string Token { get; set; }

        [DataMember(Name = "code", IsRequired = false, EmitDefaultValue = false)]
        public string Code { get; set; }

        [DataMember(Name = "customer_account_code", IsRequired = false, EmitDefaultValue = false)]
        public string CustomerAccount { get; set; }

        [DataMember(Name = "redirect_uri", EmitDefaultValue = false)]
        public string RedirectUri { get; set; }

        /// <summary>
        /// Feature and borrowed_until keep the default EmitDefaultValue, so they are written even
        /// when null.
        /// </summary>
        [DataMember(Name = "feature")]
        public string FeatureCode { get; set; }

        [DataMember(Name = "borrowed_until")]
        public string BorrowedUntil { get; set; }

        /// <summary>
        /// Copies user, password, key and server id from the license id; a null licenseId leaves
        /// all four null through the null-conditional reads.
        /// </summary>
        public FloatingFeatureBorrowDto(string featureCode, LicenseID licenseId)
        {
            FeatureCode = featureCode;
            LicenseUser = licenseId?.User;
            LicenseUserPwd = licenseId?.Password;
            LicenseKey = licenseId?.Key;
            ServerId = licenseId?.ServerId;
        }

        /// <summary>
        /// Sets just the feature code and server id, leaving user, password and key unset.
        /// </summary>
        public FloatingFeatureBorrowDto(string featureCode, long? serverId)
        {
            FeatureCode = featureCode;
            ServerId = serverId;
        }
    }
}
