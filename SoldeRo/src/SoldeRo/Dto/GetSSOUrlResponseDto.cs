/*
 * Response to an SSO URL request: one primary URL plus a list of alternate URLs.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetSSOUrlResponseDto
    {
        [DataMember(Name = "url")]
        public string URL { get; set; }

        [DataMember(Name = "alternate_urls")]
        public System.Collections.Generic.List<string> AlternateUrls { get; set; }
    }
}
