/*
 * Borrow response carrying the maximum borrow time and the borrowed_until string returned for the
 * license.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class BorrowLicenseResponseDto
    {
        /// <summary>
        /// IsRequired false lets a response without this key deserialize, leaving zero.
        /// EmitDefaultValue false omits a zero value when serializing.
        /// </summary>
        [DataMember(Name = "max_borrow_time", IsRequired = false, EmitDefaultValue = false)]
        public int MaxBorrowPeriod
        {
            get { return _maxBorrowPeriod; }
            set { _maxBorrowPeriod = value; }
        }

        [DataMember(Name = "borrowed_until")]
        public string BorrowedUntil
        {
            get { return _borrowedUntild; }
            set { _borrowedUntild = value; }
        }

        private int _maxBorrowPeriod;
        private string _borrowedUntild;
    }
}
