/*
 * Request to a floating server that names the floating user under the username key, with an
 * optional feature code and borrow end; each field is omitted when null.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class FloatingServerRequestDto : BaseRequestDto
    {
        [DataMember(Name = "username", IsRequired = false, EmitDefaultValue = false)]
        public string FloatingId { get; set; }

        [DataMember(Name = "feature", IsRequired = false, EmitDefaultValue = false)]
        public string FeatureCode { get; set; }

        [DataMember(Name = "borrowed_until", IsRequired = false, EmitDefaultValue = false)]
        public string BorrowedUntil { get; set; }
    }
}
