/*
 * Raises LicenseServerException carrying the error's FormattedMessage, after ValidateResult, for
 * server-side failure statuses.
 */
using System.Net;
using SoldeRo;
using SoldeRo.Dto;

internal class ServerErrorHandler : ErrorHandler
{
    public override void Handle(ErrorDto error)
    {
        this.ValidateResult(error);
        throw new LicenseServerException(error.FormattedMessage());
    }

    public override bool CanHandle(HttpStatusCode statusCode)
    {
        // Four statuses qualify, but this check matters only where CanHandle is called directly.
        return statusCode == HttpStatusCode.InternalServerError
            || statusCode == HttpStatusCode.BadGateway
            || statusCode == HttpStatusCode.ServiceUnavailable
            || statusCode == HttpStatusCode.GatewayTimeout;
    }
}
