/*
 * SSO borrow request that extends the base request with an ID token or code, a customer account
 * code, a redirect URI and the borrowed_until value, all as strings.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class BorrowLicenseSSORequestDto : BaseRequestDto
    {
        /// <summary>
        /// Token and Code are both optional and are left out of the output when null, so a caller
        /// can send either one.
        /// </summary>
        [DataMember(Name = "id_token", IsRequired = false, EmitDefaultValue = false)]
        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        [DataMember(Name = "code", IsRequired = false, EmitDefaultValue = false)]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        [DataMember(Name = "customer_account_code")]
        public string CustomerAccount
        {
            get { return _customerAccount; }
            set { _customerAccount = value; }
        }

        [DataMember(Name = "redirect_uri", EmitDefaultValue = false)]
        public string RedirectUri
        {
            get { return _redirectUri; }
            set { _redirectUri = value; }
        }
        /// <summary>
        /// Unlike the optional members above, customer_account_code and borrowed_until have no
        /// EmitDefaultValue = false, so they are written even when null.
        /// </summary>
        [DataMember(Name = "borrowed_until")]
        public string BorrowedUntil
        {
            get { return _borrowedUntild; }
            set { _borrowedUntild = value; }
        }

        private string _token;
        private string _code;
        private string _customerAccount;
        private string _redirectUri;
        private string _borrowedUntild;
    }
}
