/*
 * Constants for the TLS 1.2 and 1.1 members of SslProtocols, declared in the System.Net namespace
 * so they are reachable wherever it is imported.
 */
namespace System.Net
{
	internal static class SslProtocolsExtensions
	{
		public const global::System.Security.Authentication.SslProtocols Tls12 = global::System.Security.Authentication.SslProtocols.Tls12;
		public const global::System.Security.Authentication.SslProtocols Tls11 = global::System.Security.Authentication.SslProtocols.Tls11;
	}
}
