/*
 * Adds a new password, sent as new_password, to the inherited license request fields.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

[DataContract]
internal class PasswordChangeRequestDto : LicenseRequestDto
{
    [DataMember(Name = "new_password", EmitDefaultValue = false)]
    public string NewPassword { get; set; } = null!;
}
