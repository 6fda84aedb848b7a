/*
 * Request body to create a license, serialized as a product string and a quantity.
 */
using System;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class CreateLicenseRequestDto
    {
        [DataMember(Name = "product")]
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        /// <summary>
        /// Unsigned, so a negative quantity cannot be set. Zero is still serialized because
        /// EmitDefaultValue keeps its default.
        /// </summary>
        [DataMember(Name = "quantity")]
        public UInt32 Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        
        private string _productId;
        private uint _quantity;
    }
}
