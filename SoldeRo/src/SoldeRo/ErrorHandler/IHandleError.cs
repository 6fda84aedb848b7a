/*
 * Contract for handlers that choose HTTP statuses and turn an ErrorDto into an exception.
 */
using System.Net;
using SoldeRo.Dto;

namespace SoldeRo.ErrorHandler
{
	internal interface IHandleError
	{
		void HandleError(ErrorDto detailedError);

		bool CanHandle(HttpStatusCode statusCode);
	}
}
