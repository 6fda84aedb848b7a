/*
 * Bundle check result holding per-product license check responses keyed by product code.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class CheckBundleResponseDto
    {
        /// <summary>
        /// IsRequired makes deserialization fail when the licenses key is absent.
        /// </summary>
        [DataMember(Name = "licenses", IsRequired = true)]
        public Dictionary<string, LicenseCheckResponseDto> Licenses
        {
            get { return _licenses; }
            set { _licenses = value; }
        }

        /// <summary>
        /// With the same product code twice, the later entry replaces the earlier one. An empty
        /// array gives an empty map. Deserialization fills Licenses without running this
        /// constructor.
        /// </summary>
        public CheckBundleResponseDto(LicenseCheckResponseDto[] licenses)
        {
            Licenses = new Dictionary<string, LicenseCheckResponseDto>();
            foreach (LicenseCheckResponseDto licResp in licenses)
            {
                Licenses[licResp.ProductDetails.ProductCode] = licResp;
            }
        }

        private Dictionary<string, LicenseCheckResponseDto> _licenses;
    }
}
