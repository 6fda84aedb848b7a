using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

/// <summary>
/// Reply to an offline bundle activation: one entry per licence in the bundle, plus an optional
/// bundle signature.
/// </summary>
[DataContract]
internal class ActivateBundleOfflineResponseDto
{
    /// <summary>
    /// IsRequired makes deserialization fail when the reply has no "licenses" member.
    /// </summary>
    [DataMember(Name = "licenses", IsRequired = true)]
    public List<ActivateLicenseOfflineResponseDto> ActivateLicenseOfflineResponses
    {
        get;
        set;
    }

    [DataMember(Name = "bundle_signature_v2", IsRequired = false, EmitDefaultValue = false)]
    public string BundleSignature
    {
        get;
        set;
    }
}
