using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    /// <summary>
    /// OAuth credentials
    /// </summary>
    [ComVisible(true)]
    [Serializable]
    [Guid("3424203B-5B34-4BAD-BDD7-B1333B34027C")]
    [ClassInterface(ClassInterfaceType.None)]
    public class OAuthCredentials
    {
        /// <param name="clientId">The generated (internal) ID of the OAuth2 client.</param>
        /// <param name="clientSecret">The generated shared secret of the OAuth2 client.</param>
        public OAuthCredentials(string clientId, string clientSecret)
        {
            // Empty is treated like null and also throws ArgumentNullException. The setters do no
            // such check. ClassInterfaceType.None means no class interface is generated for COM.
            if (!string.IsNullOrEmpty(clientId)) ClientId = clientId;
            else throw new ArgumentNullException("clientId");

            if (!string.IsNullOrEmpty(clientSecret)) ClientSecret = clientSecret;
            else throw new ArgumentNullException("clientSecret");
        }

        /// <summary>
        /// Your OAuth2 client ID
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Your OAuth2 client Secret
        /// </summary>
        public string ClientSecret { get; set; }

        /// <summary>
        /// You can override default crypto provider key
        /// </summary>
        public string CryptoProviderKey { get; set; }
    }
}
