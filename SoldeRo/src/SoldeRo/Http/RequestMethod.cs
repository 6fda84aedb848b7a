/*
 * HTTP verb strings; CreateRequest compares against Head to choose the base URL.
 */
namespace SoldeRo.Http
{
	internal static class RequestMethod
	{
		public const string Post = "POST";
		public const string Put = "PUT";
		public const string Get = "GET";
		public const string Head = "HEAD";
	}
}
