/*
 * Builds a registration request carrying a client id, sent as user, plus optional license
 * credentials.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto;

[DataContract]
internal class RegisterClientRequestDto : LicenseRequestDto
{
    public RegisterClientRequestDto(string clientId, LicenseID licID)
    {
        this.ClientId = clientId;
        // A null licID leaves key, username and password null, so they are omitted.
        if (licID != null)
        {
            this.LicenseKey = licID.Key;
            this.LicenseUser = licID.User;
            this.LicenseUserPwd = licID.Password;
        }
    }

    [DataMember(Name = "user", EmitDefaultValue = false)]
    public string ClientId { get; set; }
}
