/*
 * Converts a 401 reply into an exception, checked in a fixed order: OAuth-style Error plus
 * ErrorDescription first, then specific ErrorCode values, with ConfigurationException as the
 * fallback, so every path throws.
 */
using System.Net;
using System.Security.Authentication;
using SoldeRo;
using SoldeRo.Dto;

internal class UnauthorizedErrorHandler : ErrorHandler
{
    public override bool CanHandle(HttpStatusCode statusCode)
    {
        return statusCode == HttpStatusCode.Unauthorized;
    }

    public override void Handle(ErrorDto error)
    {
        this.ValidateResult(error);
        // Both fields must be non-empty; with only one set, control falls through to the ErrorCode
        // checks.
        if (!string.IsNullOrEmpty(error.Error) && !string.IsNullOrEmpty(error.ErrorDescription))
        {
            throw new OAuthException(error.ErrorDescription, error.Error);
        }

        string errorCode = error.ErrorCode;
        if (errorCode == StringResolver.GetString(11041))
        {
            throw new InvalidCredentialException(StringResolver.GetString(10911) + error.FormattedMessage());
        }

        if (errorCode == StringResolver.GetString(11018))
        {
            // Here the resolved text follows the server message, whereas the first credential case
            // puts its resolved text before it.
            throw new ConfigurationException(error.FormattedMessage() + StringResolver.GetString(10996));
        }

        if (errorCode == StringResolver.GetString(10915))
        {
            throw new InvalidCredentialException(error.FormattedMessage());
        }

        // Any other code, including a null ErrorCode, lands here.
        throw new ConfigurationException(error.FormattedMessage());
    }
}
