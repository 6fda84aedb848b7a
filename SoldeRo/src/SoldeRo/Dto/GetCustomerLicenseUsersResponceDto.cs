using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
  /// <summary>
  /// Reply listing a customer's license users. Users stays null, not empty, when its key is absent.
  /// </summary>
  [DataContract]
  internal class GetCustomerLicenseUsersResponceDto
  {
    /// <summary>
    /// The customer.
    /// </summary>
    [DataMember(Name = "customer")]
    public Customer Customer { get; set; }

    /// <summary>
    /// List of license users
    /// </summary>
    [DataMember(Name = "users")]
    public LicenseUser[] Users { get; set; }
  }
}
