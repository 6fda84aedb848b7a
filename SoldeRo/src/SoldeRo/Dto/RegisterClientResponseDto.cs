/*
 * Carries the fields of a register-client reply through DataContract serialization. License text
 * can come under either LicenseJson or license_json, each bound to its own property, so a reader
 * must check both.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

[DataContract]
internal class RegisterClientResponseDto
{
    /// <summary>
    /// With EmitDefaultValue false, a null value is left out when serialized.
    /// </summary>
    [DataMember(Name = "LicenseJson", EmitDefaultValue = false)]
    public string LicenseResponseOld
    {
        get;
        set;
    }

    [DataMember(Name = "license_json", EmitDefaultValue = false)]
    public string LicenseResponse
    {
        get;
        set;
    }

    [DataMember(Name = "license_key", IsRequired = false, EmitDefaultValue = false)]
    public string LicenseKey
    {
        get;
        set;
    }

    [DataMember(Name = "username", IsRequired = false, EmitDefaultValue = false)]
    public string LicenseUser
    {
        get;
        set;
    }
}
