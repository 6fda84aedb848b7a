using System.Runtime.Serialization;

namespace SoldeRo.Dto;

/// <summary>
/// Pairs an offline request with a signature over it, sent as "request" and "signature".
/// </summary>
[DataContract]
internal class V2OfflineLicenseRequestWrapper
{
    [DataMember(Name = "request")]
    public OfflineLicenseRequestDto Request { get; set; }

    [DataMember(Name = "signature")]
    public string Signature { get; set; }
}
