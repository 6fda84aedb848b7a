/*
 * Common base for status-specific handlers: BaseCheck rejects null input and any status the
 * subclass's CanHandle refuses, and HandleUnknownError builds and throws UnknownSoldeRoException
 * for codes that no mapping covers.
 */
using System;
using System.Net;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	internal abstract class BaseErrorHandler : IHandleError
	{
		public abstract void HandleError(ErrorDto detailedError);

		public abstract bool CanHandle(HttpStatusCode statusCode);

		protected void BaseCheck(ErrorDto detailedError)
		{
			if (detailedError == null)
			{
				throw new ArgumentNullException("detailedError");
			}

			if (!CanHandle(detailedError.StatusCode))
			{
				throw new ArgumentException($"Cannot handle {detailedError.StatusCode} responses.");
			}
		}

		/// <summary>
		/// Example: status BadRequest, code "x" and formatted message "y" give "Unknown error
		/// encountered.\nStatus code BadRequest, error code x. y".
		/// </summary>
		protected void HandleUnknownError(ErrorDto detailedError)
		{
			string exceptionMessage = "Unknown error encountered.\n";
			exceptionMessage += $"Status code {detailedError.StatusCode}";
			if (!string.IsNullOrEmpty(detailedError.ErrorCode))
			{
				exceptionMessage += ", error code " + detailedError.ErrorCode;
			}

			exceptionMessage += ".";

			var formattedErrors = detailedError.FormattedMessage();
			if (!string.IsNullOrEmpty(formattedErrors))
			{
				exceptionMessage += " " + formattedErrors;
			}

			throw new UnknownSoldeRoException(exceptionMessage);
		}
	}
}
