/*
 * For HTTP 404, throws APINotFoundException with a fixed message; after BaseCheck the body's error
 * code and message are ignored.
 */
using System.Net;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	internal class HttpNotFoundErrorHandler : BaseErrorHandler
	{
		public override bool CanHandle(HttpStatusCode statusCode)
		{
			return statusCode == HttpStatusCode.NotFound;
		}

		public override void HandleError(ErrorDto detailedError)
		{
			BaseCheck(detailedError);
			throw new APINotFoundException("API endpoint not found.");
		}
	}
}
