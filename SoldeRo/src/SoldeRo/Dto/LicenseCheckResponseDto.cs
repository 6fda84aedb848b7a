/*
 * Response to a license check: three required status flags, details of the installation file and
 * release, license key and signature data, borrowing state and the owning company. Only the flags
 * are required in the payload. BorrowedUntil converts the borrowed_until string on every read, and
 * OfflineCheckResponseDto extends this class with offline signature fields.
 */
using System;
using System.Runtime.Serialization;
using SoldeRo.Dto;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class LicenseCheckResponseDto : BaseResponseDto
    {
        /// <summary>
        /// IsRequired = true on the three flags means deserialization fails when the payload lacks
        /// any of them.
        /// </summary>
        [DataMember(Name = "license_enabled", IsRequired = true)]
        public Boolean IsEnabled { get; set; }

        [DataMember(Name = "license_active", IsRequired = true)]
        public Boolean IsActive { get; set; }

        [DataMember(Name = "is_expired", IsRequired = true)]
        public Boolean IsExpired { get; set; }

        [DataMember(Name = "installation_file")]
        public string InstallationFile { get; set; }

        [DataMember(Name = "version")]
        public string Version { get; set; }

        [DataMember(Name = "hash_md5")]
        public string Md5Hash { get; set; }

        [DataMember(Name = "requires_version", IsRequired = false, EmitDefaultValue = false)]
        public string RequiredVersion { get; set; }

        [DataMember(Name = "release_date", IsRequired = false, EmitDefaultValue = false)]
        public string ReleassDate { get; set; }

        [DataMember(Name = "eula_link", IsRequired = false, EmitDefaultValue = false)]
        public string EulaLink { get; set; }

        [DataMember(Name = "release_notes_link", IsRequired = false, EmitDefaultValue = false)]
        public string ReleaseNotesLink { get; set; }

        [DataMember(Name = "channel", IsRequired = false, EmitDefaultValue = false)]
        public string Channel { get; set; }

        [DataMember(Name = "size", IsRequired = false, EmitDefaultValue = false)]
        public string Size { get; set; }

        [DataMember(Name = "environment", IsRequired = false, EmitDefaultValue = false)]
        public string Environment { get; set; }

        [DataMember(Name = "license_signature", IsRequired = false, EmitDefaultValue = false)]
        public string LicenseSignature { get; set; }

        [DataMember(Name = "license_key", IsRequired = false, EmitDefaultValue = false)]
        public string LicenseKey { get; set; }

        [DataMember(Name = "username", IsRequired = false, EmitDefaultValue = false)]
        public string User { get; set; }

        /// <summary>
        /// With EmitDefaultValue = false, false is left out when serializing, and a missing key
        /// deserializes to false, so the two read the same.
        /// </summary>
        [DataMember(Name = "is_borrowed", IsRequired = false, EmitDefaultValue = false)]
        public Boolean IsBorrowed { get; set; }

        [DataMember(Name = "borrowed_until", IsRequired = false, EmitDefaultValue = false)]
        public string BorrowedUntilStr { get; set; }

        /// <summary>
        /// Not a data member, so it is never serialized. It parses BorrowedUntilStr through
        /// DateUtils.ParseDate each time it is read.
        /// </summary>
        public DateTime BorrowedUntil => DateUtils.ParseDate(BorrowedUntilStr);

        [DataMember(Name = "order_store_id", IsRequired = false, EmitDefaultValue = false)]
        public string OrderStoreId { get; set; }

        /// <summary>
        /// Internal yet still a data member, since the data contract serializer handles non-public
        /// members marked with DataMember.
        /// </summary>
        [DataMember(Name = "company", IsRequired = false, EmitDefaultValue = false)]
        internal Company Company { get; set; }
    }
}
