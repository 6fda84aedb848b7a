/*
 * Supplies TLS 1.2 and TLS 1.1 SslProtocols values as constants cast from integers.
 */
namespace System.Security.Authentication
{
    public static class SslProtocolsExtensions
    {
        public const SslProtocols Tls12 = (SslProtocols)3072;
        public const SslProtocols Tls11 = (SslProtocols)768;
    }
}
