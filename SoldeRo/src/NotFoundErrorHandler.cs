/*
 * Turns a 404 reply into an APINotFoundException after ValidateResult checks the error, using a
 * fixed resolved message rather than the server's own text.
 */
using System.Net;
using SoldeRo;
using SoldeRo.Dto;

internal class NotFoundErrorHandler : ErrorHandler
{
    public override bool CanHandle(HttpStatusCode statusCode)
    {
        return statusCode == HttpStatusCode.NotFound;
    }

    public override void Handle(ErrorDto error)
    {
        this.ValidateResult(error);
        throw new APINotFoundException(StringResolver.GetString(10436));
    }
}
