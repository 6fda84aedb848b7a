/*
 * Adds an optional version, left out when null, to the license request fields when asking for an
 * installation file.
 */
using System;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetInstallationFileRequestDto : LicenseRequestDto
    {
        [DataMember(Name = "version", EmitDefaultValue = false)]
        public string Version { get; set; }
    }
}
