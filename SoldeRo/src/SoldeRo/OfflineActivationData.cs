/*
 * Data-contract shape for offline activation payloads, serialized under the lowercase names
 * "data", "guard" and "isActivation".
 */
using System.Runtime.Serialization;

namespace SoldeRo;

[DataContract]
class OfflineActivationData
{
    [DataMember(Name = "data")]
    public string Data { get; set; }

    [DataMember(Name = "guard")]
    public OfflineActivationGuard Guard { get; set; }

    [DataMember(Name = "isActivation")]
    public bool IsActivation { get; set; } = false;
}
