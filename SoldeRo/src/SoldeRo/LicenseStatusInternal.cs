/*
 * Keeps a license status as a bit mask in one ulong, serialized under the data-contract name
 * "status". The Is methods each test one bit, SetFlag turns bits on or off, and IsLicenseValid
 * needs the whole value to equal 3.
 */
using System.Runtime.Serialization;

namespace SoldeRo
{
    [DataContract]
    internal class LicenseStatusInternal
    {

        public enum StatusFlag
        {
            [EnumMember]
            Active             = 1,
            [EnumMember]
            Enabled            = 2,
            [EnumMember]
            Expired            = 4,
            [EnumMember]
            Deleted            = 8,
            /// <summary>
            /// LicenseValidState is Active|Enabled (1|2), not a bit of its own, so SetFlag with it
            /// sets or clears both bits at once.
            /// </summary>
            [EnumMember]
            LicenseValidState  = 3
        }

        [DataMember(Name = "status")]
        ulong _status;

        public LicenseStatusInternal()
        {
            // A new instance starts at 3, so IsLicenseValid is true until a flag changes.
            _status = (ulong)StatusFlag.LicenseValidState;
        }

        public LicenseStatusInternal(ulong status)
        {
            _status = status;
        }

        public bool IsActive() { return (_status & (ulong)StatusFlag.Active)  != 0; }
        public bool IsEnabled() { return (_status & (ulong)StatusFlag.Enabled) != 0; }
        public bool IsExpired() { return (_status & (ulong)StatusFlag.Expired) != 0; }
        public bool IsDeleted() { return (_status & (ulong)StatusFlag.Deleted) != 0; }
        /// <summary>
        /// Exact equality, not a bit test: status 7 (Active, Enabled, Expired) has both bits yet is
        /// not valid.
        /// </summary>
        public bool IsLicenseValid() { return _status == (ulong)StatusFlag.LicenseValidState; }

        public static implicit operator ulong(LicenseStatusInternal st)
        {
            return st._status;
        }

        public void SetFlag(StatusFlag status, bool value)
        {
            if (value)
            {
                _status |= (ulong)status;
            }
            else
            {
                _status &= ~((ulong)status);
            }
        }

        public bool MatchesStatusValue(ulong status)
        {
            return _status == status;
        }

        public bool IsSameStatus(LicenseStatusInternal other)
        {
            return other._status == _status;
        }
    }
}
