using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    /// <summary>
    /// Reply pairing the customer record with its license users; Users may be null when the key is
    /// absent.
    /// </summary>
    [DataContract]
    class GetCustomerLicenseUsersResponceDto
    {
        [DataMember(Name = "customer")]
        public Customer Customer
        {
            get { return _customer; }
            set { _customer = value; }
        }

        [DataMember(Name = "users")]
        public LicenseUser[] Users
        {
            get { return _users; }
            set { _users = value; }
        }

        private Customer _customer;
        private LicenseUser[] _users;
    }
}
