namespace System.Net
{
	/// <summary>
	/// C# const values are copied into callers at compile time, so changing them requires
	/// rebuilding callers.
	/// </summary>
	internal static class SslProtocolsExtensions
	{
		public const Security.Authentication.SslProtocols Tls12 = Security.Authentication.SslProtocols.Tls12;
		public const Security.Authentication.SslProtocols Tls11 = Security.Authentication.SslProtocols.Tls11;
	}
}
