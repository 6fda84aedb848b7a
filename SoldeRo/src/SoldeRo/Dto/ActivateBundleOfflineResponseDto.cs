/*
 * Data-contract shape of an offline bundle activation response: a required list of per-license
 * activation results, plus an optional bundle signature that is left out of the output when null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class ActivateBundleOfflineResponseDto
    {
        [DataMember(Name = "licenses", IsRequired = true)]
        public List<ActivateLicenseOfflineResponseDto> ActivateLicenseOfflineResponses { get; set; }

        [DataMember(Name = "bundle_signature_v2", IsRequired = false, EmitDefaultValue = false)]
        public string BundleSignature { get; set; }
    }
}
