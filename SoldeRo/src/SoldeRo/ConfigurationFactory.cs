using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    /// <summary>
    /// Represents the environment setup.
    /// </summary>
    [ComVisible(true), Guid("B4037E1F-4F8D-399A-A965-BD63ABA03295"), ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class ConfigurationFactory : IConfigurationFactory
    {
            /// <summary>
            /// Creates a new Configuration with optional extended settings.
            /// </summary>
            /// <param name="apiKey">apiKey Available from the SoldeRo's online dashboard.</param>
            /// <param name="sharedKey">sharedKey Available from the SoldeRo's online dashboard.</param>
            /// <param name="productCode">productCode Identifier of the product. Available from the SoldeRo's online dashboard.</param>
            /// <param name="appName">application name Identifier of the application. Available from the SoldeRo's online dashboard.</param>
            /// <param name="appVersion">application version Current version of the software.</param>
            /// <param name="extendedOptions">Optional extended configuration fields.</param>
            public Configuration CreateConfiguration(string apiKey, string sharedKey, string productCode, string appName, string appVersion, ExtendedOptions extendedOptions = null)
        {
            // All arguments, including a null extendedOptions, are passed through unchecked, so
            // any validation happens in the Configuration constructor.
            return new Configuration(apiKey, sharedKey, productCode, appName, appVersion, extendedOptions);
        } 
            /// <summary>
            /// Creates a new Configuration with optional extended settings.
            /// </summary>        
            /// <param name="OAuthCredentials">OAuthCredentials OAuth credentials.</param>
            /// <param name="productCode">productCode Identifier of the product. Available from the SoldeRo's online dashboard.</param>
            /// <param name="appName">application name Identifier of the application. Available from the SoldeRo's online dashboard.</param>
            /// <param name="appVersion">application version Current version of the software.</param>
            /// <param name="extendedOptions">Optional extended configuration fields.</param>
            public Configuration CreateOAuthConfiguration(OAuthCredentials OAuthCredentials, string productCode, string appName, string appVersion, ExtendedOptions extendedOptions = null)
        {
            // Same as the key-based overload, except OAuthCredentials replaces the API and shared
            // keys. The arguments are not checked here.
            return new Configuration(OAuthCredentials, productCode, appName, appVersion, extendedOptions);
        }

        /// <summary>
        /// Creates a new Extended Configuration with optional settings.
        /// </summary>
        /// <param name="licenseFilePath">licenseFilePath Path of the license file (if file is on the application start folder, then contains filename only, otherwise full path). If set to NULL then the default value will be used for this parameter.</param>
        /// <param name="hardwareID">hardwareID Unique identifier of a machine. If set to NULL then the default value will be used for this parameter.</param>
        /// <param name="enableLogging">enableLogging Enables/disables logging of license check-ups. If set to NULL then the default value will be used for this parameter.</param>
        /// <param name="networkTimeout">networkTimeout Setup the timeout limit in seconds for the https request. If set to NULL then the default value will be used for this parameter.</param>
        /// <param name="collectNetworkInfo">collectNetworkInfo Enables/disables the IP address detection. If set to NULL then the default value will be used for this parameter.</param>
        /// <param name="serviceURL">serviceURL Use an alternate license service (NULL by default, empty string uses default).</param>
        public ExtendedOptions CreateExtendedOptions(string licenseFilePath, string hardwareID, bool enableLogging = false, int networkTimeout = 7, bool collectNetworkInfo = false, string serviceURL = null)
        {            
            // The initializer runs after the parameterless constructor, so every property listed
            // here replaces whatever that constructor set. Null strings are assigned as given. For
            // example, omitting the last four arguments gives EnableLogging false,
            // CollectNetworkInfo false, NetworkTimeout 7 and AlternateServiceURL null.
            return new ExtendedOptions()
            {
                LicenseFilePath = licenseFilePath,
                HardwareID = hardwareID,
                EnableLogging = enableLogging,
                CollectNetworkInfo = collectNetworkInfo,
                AlternateServiceURL = serviceURL,
                NetworkTimeout = networkTimeout,
            };
        }

        /// <summary>
        /// Creates a new Extended Configuration with default settings.
        /// </summary>
        public ExtendedOptions CreateExtendedOptionsDefault()
        {
            // Only the ExtendedOptions constructor decides these values. Nothing here ties them to
            // the default arguments of CreateExtendedOptions, so the two methods can yield
            // different settings.
            return new ExtendedOptions();
        }

        /// <summary>
        /// Creates a new Proxy Settings object.
        /// </summary>
        /// <param name="user">Username for the proxy server authentication.</param>
        /// <param name="password">Password for the proxy server authentication.</param>
        /// <param name="proxyUri">Optional full connection url auth.</param>
        public ProxySettings CreateProxySettings(string user, string password, string proxyUri = null)
        {
            // The credentials and proxyUri go to ProxySettings exactly as received. An omitted
            // proxyUri arrives as null.
            return new ProxySettings(user, password, proxyUri);
        }
    }    
}
