/*
 * Builds an ILicenseService from a configuration after rejecting null.
 */
using SoldeRo.ErrorHandler;
using SoldeRo.Http;

namespace SoldeRo
{
    internal class LicenseServiceFactory
    {
        public static ILicenseService Create(SoldeRoConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new System.ArgumentNullException("Configuration cannot be null");
            }

            // The web client and the service share one configuration, and each call creates new
            // client and error-handler instances.
            return new LicenseService(new WebApiClientNet3(configuration, new HttpErrorHandlerController()), configuration);
        }
    }
}
