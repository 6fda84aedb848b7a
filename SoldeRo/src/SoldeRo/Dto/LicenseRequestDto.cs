/*
 * Holds the license credentials and options shared by the request types that derive from it; every
 * member sets EmitDefaultValue false, so null values and false are left out when serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

[DataContract]
internal class LicenseRequestDto : BaseRequestDto
{
    [DataMember(Name = "license_key", EmitDefaultValue = false)]
    public string LicenseKey { get; set; } = null!;

    [DataMember(Name = "username", EmitDefaultValue = false)]
    public string LicenseUser { get; set; } = null!;

    [DataMember(Name = "password", EmitDefaultValue = false)]
    public string LicenseUserPwd { get; set; } = null!;

    [DataMember(Name = "channel", IsRequired = false, EmitDefaultValue = false)]
    public string Channel { get; set; } = null!;

    [DataMember(Name = "env", IsRequired = false, EmitDefaultValue = false)]
    public string Environment { get; set; } = null!;

    /// <summary>
    /// Since false is the default value, this key is written only when it is set to true.
    /// </summary>
    [DataMember(Name = "include_expired_features", IsRequired = false, EmitDefaultValue = false)]
    public bool IncludeExpiredFeatures { get; set; } = false;

    /// <summary>
    /// Starts as an empty dictionary rather than null, so it is still written, as an empty map,
    /// unless replaced with null.
    /// </summary>
    [DataMember(Name = "variables", IsRequired = false, EmitDefaultValue = false)]
    public Dictionary<string, string> DeviceVariables { get; set; } = new Dictionary<string, string>();

    [DataMember(Name = "tpm_enrollment", IsRequired = false, EmitDefaultValue = false)]
    public TpmEnrollmentDto TpmEnrollment { get; set; }
}
