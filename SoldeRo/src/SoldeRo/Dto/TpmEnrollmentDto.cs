/*
 * Wraps a signing public key for TPM enrollment; its member lacks EmitDefaultValue false, so a
 * null key is still written.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

[DataContract]
internal class TpmEnrollmentDto
{
    public TpmEnrollmentDto()
    {
    }

    public TpmEnrollmentDto(string signingPublicKey) => this.SigningPublicKey = signingPublicKey;

    [DataMember(Name = "signing_public_key")]
    public string SigningPublicKey { get; set; } = null!;
}
