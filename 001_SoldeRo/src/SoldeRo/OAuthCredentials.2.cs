using System;
using System.Runtime.InteropServices;

namespace SoldeRo;

[Serializable]
[ClassInterface(ClassInterfaceType.None)]
[Guid("3424203B-5B34-4BAD-BDD7-B1333B34027C")]
[ComVisible(true)]
public class OAuthCredentials
{
    public string ClientId { get; set; }
    public string ClientSecret { get; set; }
    /// <summary>
    /// Optional, and not set by the constructor.
    /// </summary>
    public string? CryptoProviderKey { get; set; }

    public OAuthCredentials(string clientId, string clientSecret)
    {
        // Null and empty strings both throw ArgumentNullException, so an empty id is reported as
        // null. The property setters perform no such check.
        this.ClientId = String.IsNullOrEmpty(clientId) ? throw new ArgumentNullException("clientId") : clientId;
        this.ClientSecret = String.IsNullOrEmpty(clientSecret) ? throw new ArgumentNullException("clientSecret") : clientSecret;
    }
}
