/*
 * Product details request with two optional flags and an environment string. False flags and a
 * null env are left out of the payload, so a request with both flags false sends neither key.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetProductDetailsDto : BaseRequestDto
    {
        [DataMember(Name = "include_latest_version", IsRequired = false, EmitDefaultValue = false)]
        public bool IncludeLatestVersion { get; set; }

        [DataMember(Name = "include_custom_fields", IsRequired = false, EmitDefaultValue = false)]
        public bool IncludeCustomFields { get; set; }

        [DataMember(Name = "env", IsRequired = false, EmitDefaultValue = false)]
        public string Env { get; set; }
    }
}
