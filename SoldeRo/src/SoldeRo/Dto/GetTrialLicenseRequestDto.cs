/*
 * Request body for obtaining a trial license, carrying optional customer contact and address
 * fields plus a license policy. SetCustomerDetails fills them from a Customer object, and each
 * member is skipped during serialization when null, so details that were never set do not appear
 * in the payload.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetTrialLicenseRequestDto : BaseRequestDto
    {
        /// <summary>
        /// Every member here uses IsRequired = false and EmitDefaultValue = false, so a null string
        /// is left out of the serialized body instead of being sent as null.
        /// </summary>
        [DataMember(Name = "email", IsRequired = false, EmitDefaultValue = false)]
        public string Email { get; set; }

        [DataMember(Name = "first_name", IsRequired = false, EmitDefaultValue = false)]
        public string FirstName { get; set; }

        [DataMember(Name = "last_name", IsRequired = false, EmitDefaultValue = false)]
        public string LastName { get; set; }

        [DataMember(Name = "company_name", IsRequired = false, EmitDefaultValue = false)]
        public string Company { get; set; }

        [DataMember(Name = "phone", IsRequired = false, EmitDefaultValue = false)]
        public string Phone { get; set; }

        [DataMember(Name = "reference", IsRequired = false, EmitDefaultValue = false)]
        public string Reference { get; set; }

        [DataMember(Name = "address", IsRequired = false, EmitDefaultValue = false)]
        public string Address { get; set; }

        [DataMember(Name = "city", IsRequired = false, EmitDefaultValue = false)]
        public string City { get; set; }

        [DataMember(Name = "state", IsRequired = false, EmitDefaultValue = false)]
        public string State { get; set; }

        [DataMember(Name = "country", IsRequired = false, EmitDefaultValue = false)]
        public string Country { get; set; }

        [DataMember(Name = "postcode", IsRequired = false, EmitDefaultValue = false)]
        public string Postcode { get; set; }

        [DataMember(Name = "license_policy", IsRequired = false, EmitDefaultValue = false)]
        public string LicensePolicy { get; set; }

        /// <summary>
        /// Overwrites the license policy and all customer fields of this request, so earlier values
        /// are replaced. A field the customer leaves null becomes null here and is then omitted.
        /// </summary>
        public void SetCustomerDetails(Customer customer, string licensePolicy)
        {
            // Assigned before the null check, so a null customer still yields a request with
            // license_policy and none of the customer keys from this class.
            LicensePolicy = licensePolicy;
            if (customer != null)
            {
                Email = customer.Email;
                Phone = customer.Phone;
                Postcode = customer.Postcode;
                LastName = customer.LastName;
                City = customer.City;
                Country = customer.Country;
                State = customer.State;
                FirstName = customer.FirstName;
                Reference = customer.Reference;
                Address = customer.Address;
                Company = customer.Company;
            }
        }
    }
}
