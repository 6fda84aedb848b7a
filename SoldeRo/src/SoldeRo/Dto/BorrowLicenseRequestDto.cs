/*
 * Request body for borrowing a license: the base registration fields built from a product ID and
 * license ID, plus a borrowed_until string.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class BorrowLicenseRequestDto : RegisterClientRequestDto
    {
        public BorrowLicenseRequestDto(string productId, LicenseID licId) : base(productId, licId)
        {
        }

        [DataMember(Name = "borrowed_until")]
        public string BorrowedUntil
        {
            get { return _borrowedUntil; }
            set { _borrowedUntil = value; }
        }

        private string _borrowedUntil;
    }
}
