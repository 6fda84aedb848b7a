/*
 * Extends the license request with a feature code and user, each omitted from serialized output
 * while null.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

[DataContract]
internal class FloatingFeatureRequestDto : LicenseRequestDto
{
    [DataMember(Name = "feature", EmitDefaultValue = false)]
    public string Code { get; set; } = null!;

    [DataMember(Name = "user", EmitDefaultValue = false)]
    public string User { get; set; } = null!;
}
