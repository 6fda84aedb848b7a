/*
 * Extends the license check response with offline signature, date and hardware fields; none is
 * required on read, and because EmitDefaultValue is not set to false, null values are still
 * written.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

[DataContract]
internal class OfflineCheckResponseDto : LicenseCheckResponseDto
{
    [DataMember(Name = "license_signature_v2", IsRequired = false)]
    public string SignatureV2 { get; set; } = null!;

    [DataMember(Name = "offline_signature", IsRequired = false)]
    public string OfflineSignature { get; set; } = null!;

    [DataMember(Name = "date", IsRequired = false)]
    public string Date { get; set; } = null!;

    [DataMember(Name = "hardware_id", IsRequired = false)]
    public string HardwareID { get; set; } = null!;
}
