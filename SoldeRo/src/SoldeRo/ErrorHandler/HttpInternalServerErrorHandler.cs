/*
 * Turns every HTTP 500 ErrorDto into a LicenseServerException carrying its formatted message;
 * BaseCheck first rejects null input and other statuses.
 */
using System.Net;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	internal class HttpInternalServerErrorHandler : BaseErrorHandler
	{
		public override bool CanHandle(HttpStatusCode statusCode)
		{
			return statusCode == HttpStatusCode.InternalServerError;
		}

		public override void HandleError(ErrorDto detailedError)
		{
			BaseCheck(detailedError);
			throw new LicenseServerException(detailedError.FormattedMessage());
		}
	}
}
