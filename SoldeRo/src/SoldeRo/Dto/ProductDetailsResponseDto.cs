/*
 * Carries a product's details, mapped by DataContract serialization from snake_case member names,
 * and gives the class value equality over the serialized fields.
 */
using System;
using System.Runtime.Serialization;
namespace SoldeRo.Dto {
    [DataContract]
    internal class ProductDetailsResponseDto {
        #region Properties
        [DataMember(Name = "product_name")]
        public string ProductName { get; set; }

        [DataMember(Name = "short_code")]
        public string ProductCode { get; set; }

        [DataMember(Name = "allow_trial")]
        public bool IsTrialAllowed { get; set; }

        [DataMember(Name = "trial_days")]
        public uint TrialPeriod { get; set; }

        [DataMember(Name = "authorization_method")]
        public string AuthorizationMethod { get; set; }

        /// <summary>
        /// With no DataMember attribute on a DataContract class, this key is never read or written
        /// by serialization and must be set in code.
        /// </summary>
        public string PublicRsaKey { get; set; }

        #endregion


        #region System.Object Members 

        public override bool Equals(object obj) {
            // Equality compares the five serialized properties by value and ignores PublicRsaKey.
            // Strings compare ordinally, and two nulls count as equal.
            if (obj is ProductDetailsResponseDto && ((ProductDetailsResponseDto)obj).ProductName == this.ProductName &&
                ((ProductDetailsResponseDto)obj).ProductCode == this.ProductCode && ((ProductDetailsResponseDto)obj).IsTrialAllowed == this.IsTrialAllowed &&
                ((ProductDetailsResponseDto)obj).TrialPeriod == this.TrialPeriod &&
                ((ProductDetailsResponseDto)obj).AuthorizationMethod == this.AuthorizationMethod)
                return true;
            return false;
        }

        public override int GetHashCode() {
            // Hashing only ProductCode stays consistent with Equals, because equal objects share
            // it. A null code hashes to 0.
            return this.ProductCode?.GetHashCode() ?? 0;
        }
        #endregion
    }
}
