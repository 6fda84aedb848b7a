/*
 * Routes an error response to a handler chosen by its HTTP status code. The constructor fills a
 * fixed map from five status codes to handler objects. CanHandle only checks that map. HandleError
 * looks up the handler for the ErrorDto's StatusCode and delegates to it. Codes outside the map go
 * first to the base class's HandleUnknownError.
 */
using SoldeRo.Dto;
using System;
using System.Collections.Generic;
using System.Net;

namespace SoldeRo.ErrorHandler
{
    internal class HttpErrorHandlerController : BaseErrorHandler
    {
        /// <summary>
        /// Holds one handler instance per status code, created once and reused for every error.
        /// </summary>
        private readonly Dictionary<HttpStatusCode, IHandleError> _errorHandlers;

        public HttpErrorHandlerController()
        {
            _errorHandlers = new Dictionary<HttpStatusCode, IHandleError>
            {
                { HttpStatusCode.Unauthorized, new HttpUnauthorizedErrorHandler() },
                { HttpStatusCode.InternalServerError, new HttpInternalServerErrorHandler() },
                { HttpStatusCode.BadRequest, new HttpBadRequestErrorHandler() },
                { HttpStatusCode.OK, new HttpStatusOkErrorHandler() },
                { HttpStatusCode.NotFound, new HttpNotFoundErrorHandler() },
            };
        }

        public override bool CanHandle(HttpStatusCode statusCode)
        {
            return _errorHandlers.ContainsKey(statusCode);
        }

        public override void HandleError(ErrorDto detailedError)
        {
            if (detailedError == null)
            {
                throw new ArgumentNullException(nameof(detailedError));
            }

            if (!CanHandle(detailedError.StatusCode))
            {
                HandleUnknownError(detailedError);
            }

            _errorHandlers[detailedError.StatusCode].HandleError(detailedError);
        }
    }
}
