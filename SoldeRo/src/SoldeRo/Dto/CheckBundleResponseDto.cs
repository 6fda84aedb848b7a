/*
 * Bundle check response that maps product codes to license check results, built from an array of
 * per-license responses.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class CheckBundleResponseDto
    {
        [DataMember(Name = "licenses", IsRequired = true)]
        public Dictionary<string, LicenseCheckResponseDto> Licenses { get; set; }

        public CheckBundleResponseDto(LicenseCheckResponseDto[] licensesResponses)
        {
            Licenses = new Dictionary<string, LicenseCheckResponseDto>();
            foreach (var license in licensesResponses)
            {
                // The indexer assigns rather than adds, so a later license with the same product
                // code replaces an earlier one instead of throwing.
                Licenses[license.ProductDetails.ProductCode] = license;
            }
        }
    }
}
