/*
 * Constants aliasing SecurityProtocolType members. SystemDefault is default(SecurityProtocolType),
 * the enum's zero value.
 */
namespace System.Net
{
	internal static class SecurityProtocolTypeExtensions
	{
		public const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
		public const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
		public const SecurityProtocolType SystemDefault = default(SecurityProtocolType);
	}
}
