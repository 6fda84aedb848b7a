/*
 * Request body for borrowing a license through single sign-on. It adds an ID token or
 * authorization code, a customer account, a redirect URI and a borrow end as a string to
 * BaseRequestDto.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class BorrowLicenseSSORequestDto : BaseRequestDto
    {
        [DataMember(Name = "id_token", IsRequired = false, EmitDefaultValue = false)]
        public string Token { get; set; }

        [DataMember(Name = "code", IsRequired = false, EmitDefaultValue = false)]
        public string Code { get; set; }

        /// <summary>
        /// Unlike the token, code and redirect URI, this and borrowed_until keep the default
        /// EmitDefaultValue, so they are written even when null.
        /// </summary>
        [DataMember(Name = "customer_account_code")]
        public string CustomerAccount { get; set; }

        [DataMember(Name = "redirect_uri", EmitDefaultValue = false)]
        public string RedirectUri { get; set; }

        [DataMember(Name = "borrowed_until")]
        public string BorrowedUntil { get; set; }
    }
}
