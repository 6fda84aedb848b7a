/*
 * Holds a deserialized trial-key response: the "license" member must be present, while
 * "license_type" may be absent and stay null.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetTrialKeyResponseDto
    {
        [DataMember(Name = "license", IsRequired = true)]
        public string LicenseKey { get; private set; }

        [DataMember(Name = "license_type")]
        public string LicenseType { get; private set; }
    }
}
