/*
 * Pairs an offline license request with a signature string under the keys request and signature.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class V2OfflineLicenseRequestWrapper
    {
        /// <summary>
        /// The serializer reads and writes these private fields directly; the properties below only
        /// expose them.
        /// </summary>
        [DataMember(Name = "request")] private OfflineLicenseRequestDto _request;
        [DataMember(Name = "signature")] private string _signature;

        public OfflineLicenseRequestDto Request
        {
            get { return _request; }
            set { _request = value; }
        }

        public string Signature
        {
            get { return _signature; }
            set { _signature = value; }
        }
    }
}
