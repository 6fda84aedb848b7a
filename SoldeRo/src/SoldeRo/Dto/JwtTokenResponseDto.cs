/*
 * Token response holding the access token plus its expiry, both as a date string and as a seconds
 * count; ToString returns the bare token.
 */
using System;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class JwtTokenResponseDto
    {
        [DataMember(Name = "token")]
        public string AccessToken { get; set; }

        [DataMember(Name = "expires_at")]
        public string ExpiresAtString { get; set; }

        /// <summary>
        /// Not stored: DateUtils.ParseDate parses the string again on every read.
        /// </summary>
        public DateTime ExpiresAt => DateUtils.ParseDate(ExpiresAtString);

        [DataMember(Name = "expires_in")]
        public decimal ExpiresIn { get; set; }

        /// <summary>
        /// The cast truncates toward zero, so an expires_in of 59.9 gives 59 seconds.
        /// </summary>
        public int ExpiresInSeconds => (int)ExpiresIn;

        public override string ToString()
        {
            return AccessToken;
        }
    }
}
