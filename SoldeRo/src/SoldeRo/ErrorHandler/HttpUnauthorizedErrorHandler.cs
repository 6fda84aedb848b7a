/*
 * Turns HTTP 401 ErrorDto into exceptions by exact match on ErrorCode; a null or unlisted code
 * falls through to a plain ConfigurationException with the formatted message.
 */
using System.Net;
using System.Security.Authentication;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	internal class HttpUnauthorizedErrorHandler : BaseErrorHandler
	{
		public override bool CanHandle(HttpStatusCode statusCode)
		{
			return statusCode == HttpStatusCode.Unauthorized;
		}

		/// <summary>
		/// authentication_failure throws InvalidCredentialException, which is not a
		/// SoldeRoException. Every other 401 becomes ConfigurationException.
		/// </summary>
		public override void HandleError(ErrorDto detailedError)
		{
			BaseCheck(detailedError);
			if (detailedError.ErrorCode == "authentication_failure")
			{
				throw new InvalidCredentialException("Invalid credential. " + detailedError.FormattedMessage());
			}

			// signature_mismatch appends a hint about the Shared or Management key to the message;
			// the exception type is the same as the fallback's.
			if(detailedError.ErrorCode == "signature_mismatch")
			{
				throw new ConfigurationException(detailedError.FormattedMessage() + " Probably invalid Shared or Management key in Configuration.");
			}

			throw new ConfigurationException(detailedError.FormattedMessage());
		}
	}
}
