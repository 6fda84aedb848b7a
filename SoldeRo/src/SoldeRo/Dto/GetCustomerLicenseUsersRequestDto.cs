/*
 * Request DTO that sends a customer email under the JSON name "customer", plus whatever
 * BaseRequestDto adds.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
  /// <summary>
  /// With DataContract, only members marked DataMember are serialized, so any new field needs that
  /// attribute.
  /// </summary>
  [DataContract]
  internal class GetCustomerLicenseUsersRequestDto : BaseRequestDto
  {
    /// <summary>
    /// The customer email.
    /// </summary>
    [DataMember(Name = "customer")]
    public string CustomerEmail { get; set; }
  }
}
