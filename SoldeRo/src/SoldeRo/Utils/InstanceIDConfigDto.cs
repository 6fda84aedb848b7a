/*
 * Data contract whose two strings serialize as api-version and format, omitted when null.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Utils
{
    [DataContract]
    internal class InstanceIDConfigDto
    {
        [DataMember(Name = "api-version", EmitDefaultValue = false)]
        public string ApiVersion { get; set; }

        [DataMember(Name = "format", EmitDefaultValue = false)]
        public string Format { get; set; }
    }
}
