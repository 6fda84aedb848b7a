/*
 * Request that extends the base request with a customer value, serialized under the customer key.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class GetCustomerLicenseUsersRequestDto : BaseRequestDto
    {
        [DataMember(Name = "customer")]
        public string CustomerEmail
        {
            get { return _customerEmail; }
            set { _customerEmail = value; }
        }

        private string _customerEmail;
    }
}
