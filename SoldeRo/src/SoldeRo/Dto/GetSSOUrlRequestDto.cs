/*
 * Request body asking for an SSO URL, adding a customer account code and response type to the base
 * request fields.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetSSOUrlRequestDto : BaseRequestDto
    {
        [DataMember(Name = "customer_account_code")]
        public string CustomerAccountCode { get; set; }

        [DataMember(Name = "response_type")]
        public string ResponseType { get; set; }
    }
}
