using System;
using System.Collections.Generic;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	internal abstract class AutoErrorHandler : BaseErrorHandler
	{
		protected readonly Dictionary<string, Type> _errorCodeToExceptionDictionary = new Dictionary<string, Type>();

		/// <summary>
		/// Mapped types must derive from SoldeRoException and have a public constructor taking one
		/// string.
		/// </summary>
		public override void HandleError(ErrorDto detailedError)
		{
			BaseCheck(detailedError);
			// A missing or unknown code throws inside HandleUnknownError, so the lookup below sees
			// only known codes.
			if (detailedError.ErrorCode == null || !_errorCodeToExceptionDictionary.ContainsKey(detailedError.ErrorCode))
			{
				HandleUnknownError(detailedError);
			}

			var exceptionType = _errorCodeToExceptionDictionary[detailedError.ErrorCode];

			string errorMessage = detailedError.FormattedMessage();

			object[] constructorParams = {errorMessage};

			throw (SoldeRoException)Activator.CreateInstance(exceptionType, constructorParams);
		}
	}
}
