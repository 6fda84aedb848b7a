/*
 * Routes an ErrorDto to the handler registered for its HTTP status code, after rejecting null and
 * checking that a handler exists for that status. The routing table is built once in the
 * constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Net;
using SoldeRo.Dto;

internal class ErrorResponseDispatcher : ErrorHandler
{
    private readonly Dictionary<HttpStatusCode, BaseErrorHandler> _apiErrors;

    public ErrorResponseDispatcher()
    {
        // Each status maps to one handler; ServerErrorHandler is listed only under 500 even though
        // its own CanHandle also accepts 502, 503 and 504, so those statuses go to
        // HandleUnsupported here.
        this._apiErrors = new Dictionary<HttpStatusCode, BaseErrorHandler>
        {
            { HttpStatusCode.Unauthorized, new UnauthorizedErrorHandler() },
            { HttpStatusCode.InternalServerError, new ServerErrorHandler() },
            { HttpStatusCode.BadRequest, new BadRequestExceptionMap() },
            { HttpStatusCode.OK, new OkExceptionMap() },
            { HttpStatusCode.NotFound, new NotFoundErrorHandler() },
        };
    }

    public override bool CanHandle(HttpStatusCode statusCode)
    {
        return this._apiErrors.ContainsKey(statusCode);
    }

    public override void Handle(ErrorDto error)
    {
        if (error == null)
        {
            throw new ArgumentNullException(StringResolver.GetString(22086));
        }

        if (!this.CanHandle(error.StatusCode))
        {
            this.HandleUnsupported(error);
        }

        // The handler is picked by status alone; its own CanHandle is not consulted.
        this._apiErrors[error.StatusCode].Handle(error);
    }
}
