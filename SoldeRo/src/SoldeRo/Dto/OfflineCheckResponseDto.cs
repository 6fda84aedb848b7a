/*
 * Offline license check response: everything from LicenseCheckResponseDto plus a version-two
 * license signature, an offline signature, a date and a hardware ID, all optional in the payload.
 */
using System.Runtime.Serialization;
using SoldeRo.Dto;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class OfflineCheckResponseDto : LicenseCheckResponseDto
    {
        [DataMember(Name = "license_signature_v2", IsRequired = false)]
        public string SignatureV2 { get; set; }

        [DataMember(Name = "offline_signature", IsRequired = false)]
        public string OfflineSignature { get; set; }

        [DataMember(Name = "date", IsRequired = false)]
        public string Date { get; set; }

        [DataMember(Name = "hardware_id", IsRequired = false)]
        public string HardwareID { get; set; }
    }
}
