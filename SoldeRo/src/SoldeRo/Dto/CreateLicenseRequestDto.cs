using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
  /// <summary>
  /// Request body for license creation. Quantity is unsigned, so it is never negative.
  /// </summary>
  [DataContract]
  internal class CreateLicenseRequestDto
  {
    /// <summary>
    /// The product identifier.
    /// </summary>
    [DataMember(Name = "product")]
    public string ProductId { get; set; }

    /// <summary>
    /// The quantity.
    /// </summary>
    [DataMember(Name = "quantity")]
    public uint Quantity { get; set; }
  }
}
