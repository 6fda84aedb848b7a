/*
 * Declares the contracts for a licensing SDK's configuration, license and order data and its
 * management service, with no implementation. Each interface carries a fixed Guid so that a COM
 * client sees the same interface identifier across builds. Configurations are built through the
 * factory from keys, app details and optional extended options, then passed to the management
 * service's Initialize. Orders pass license details as class or interface arrays, plus optional
 * order and customer data.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace SoldeRo
{
    #region "Interfaces"

    /// <summary>
    /// Add stores a name and value at a caller-chosen index, while Init takes a size; the interface
    /// does not fix their call order or the valid index range.
    /// </summary>
    [Guid("2CCDF2A9-1DBF-4906-946D-48A06A1E09AD")]
    public interface ICustomFieldArrayWrapper
    {
        void Add(uint index, string name, string value);

        CustomField[] GetArray();

        void Init(uint size);
    }


    /// <summary>
    /// Every property is both readable and writable; durations and end dates are typed as strings,
    /// not date or time types.
    /// </summary>
    [Guid("B425D617-5E98-390F-8AD7-A5052AB1F2B0")]
    public interface ILicenseDetails
    {
        bool EnableMaintenancePeriod { get; set; }

        string[] Features { get; set; }

        bool IsTrial { get; set; }

        string LicenseKey { get; set; }

        string LicenseUser { get; set; }

        string MaintenanceDuration { get; set; }

        string MaintenanceEndDate { get; set; }

        uint MaxActivations { get; set; }

        uint MaxConsumptions { get; set; }

        uint MaxOverages { get; set; }

        bool AllowOverages { get; set; }

        bool ResetConsumption { get; set; }

        string ConsumptionPeriod { get; set; }

        LicenseType Type { get; set; }

        string ValidityDuration { get; set; }

        string ValidityEndDate { get; set; }

        bool PreventVM { get; set; }

        bool IsFloating { get; set; }

        bool IsFloatingCloud { get; set; }
    }


    [Guid("83711CA8-9319-4257-95D8-DB8427A2D435")]
    public interface ILicenseDetailsArrayWrapper
    {
        /// <summary>
        /// Add takes only part of ILicenseDetails: overage, consumption-reset and
        /// consumption-period, PreventVM and floating settings have no parameter here.
        /// </summary>
        void Add(uint index, string LicenseKey, string LicenseUser, string ValidityDuration,
            string ValidityEndDate, string MaintenanceDuration, string MaintenanceEndDate,
            uint MaxConsumptions, string[] Features, LicenseType Type, uint MaxActivations,
            bool IsTrial, bool EnableMaintenancePeriod);

        LicenseDetails[] GetArray();

        void Init(uint size);
    }


    /// <summary>
    /// Only ApiKey, AppName, AppVersion, NetworkTimeout, ProductCode, Proxy, SharedKey and
    /// ExtendedOptions can be set through this interface; the rest are read-only.
    /// </summary>
    [Guid("7A982DB1-2FDE-3398-B948-54649F741124")]
    public interface ISoldeRoConfiguration
    {
        string ApiKey { get; set; }

        string AppName { get; set; }

        string AppVersion { get; set; }

        bool CollectNetworkInfo { get; }

        string HardwareID { get; }

        string Hostname { get; }

        bool IsLoggingEnabled { get; }

        bool IsWebServiceMode { get; }

        string LicenseFilePath { get; }

        uint SoldeRoAPIVersion { get; }

        string LocalIp { get; }

        string MACAddress { get; }

        int NetworkTimeout { get; set; }

        string OSVersion { get; }

        string ProductCode { get; set; }

        ProxySettings Proxy { get; set; }

        string SdkVersion { get; }

        string SharedKey { get; set; }

        SoldeRoExtendedOptions ExtendedOptions { get; set; }
    }


    [Guid("BA532FC9-DFCE-310E-91D4-FFB9907ABBE0")]
    public interface ISoldeRoConfigurationFactory
    {
        /// <summary>
        /// extendedOptions defaults to null, so a configuration can be requested with only the five
        /// required strings.
        /// </summary>
        SoldeRoConfiguration CreateConfiguration(string apiKey, string sharedKey,
                                string productCode, string appName, string appVersion,
                                SoldeRoExtendedOptions extendedOptions = null);

        /// <summary>
        /// With only the first two arguments, logging, network-info collection and web-service mode
        /// are off, the timeout is 7 and no service URL is given.
        /// </summary>
        SoldeRoExtendedOptions CreateExtendedOptions(
                                string licenseFilePath,
                                string hardwareID,
                                bool enableLogging = false,
                                int networkTimeout = 7,
                                bool collectNetworkInfo = false,
                                bool webServiceMode = false,
                                string serviceURL = null);

        /// <summary>
        /// proxyUri is optional and defaults to null, while user and password must always be
        /// passed.
        /// </summary>
        ProxySettings CreateProxySettings(string user, string password, string proxyUri = null);
    }


    [Guid("80AC78F7-C7BD-3C00-8847-9D3097684F2C")]
    public interface ISoldeRoExtendedOptions
    {
        bool CollectNetworkInfo { get; set; }

        bool EnableLogging { get; set; }

        string HardwareID { get; set; }

        string LicenseFilePath { get; set; }

        int NetworkTimeout { get; set; }

        ProxySettings Proxy { get; set; }

        string ServiceURL { get; set; }

        bool WebServiceMode { get; set; }

        bool UseNewHardwareID { get; set; }

        bool ProtectOfflineActivation { get; set; }
    }


    [Guid("6FEF0353-6259-4F99-BC6A-9A281BA19E3D")]
    public interface IManagementService
    {
        /// <summary>
        /// Takes the configuration built through the factory; IsInitialized reports whether this
        /// step has taken place.
        /// </summary>
        void Initialize(SoldeRoConfiguration configuration);

        bool IsInitialized();

        ProductDetails GetProductDetails();

        /// <summary>
        /// throwExceptions defaults to false, so a plain call returns a bool instead of asking for
        /// exceptions.
        /// </summary>
        bool IsOnline(bool throwExceptions = false);

        /// <summary>
        /// With no argument, quantity is 1.
        /// </summary>
        string[] GenerateLicenseKey(uint quantity = 1);

        string CreateOrder(LicenseDetails[] licenses, OrderDetails orderDetails = null, Customer customer = null);

        /// <summary>
        /// Customer comes second here and is required, so a call with licenses alone picks the
        /// overload above.
        /// </summary>
        string CreateOrder(LicenseDetails[] licenses, Customer customer, OrderDetails orderDetails = null);


        /// <summary>
        /// Accepts licenses typed by the interface, for callers that hold them only as
        /// ILicenseDetails.
        /// </summary>
        string CreateOrder(ILicenseDetails[] licenses, Customer customer, OrderDetails orderDetails = null);
    }


    [Guid("5DDF73B3-CA70-3A55-AD2D-3C7AD69D5E84")]
    public interface IOrderDetails
    {
        string CampaignParams { get; set; }

        string DownloadID { get; set; }

        bool IsTest { get; set; }

        bool IsTrial { get; set; }

        string Language { get; set; }

        string OrderID { get; set; }

        bool ShouldAppend { get; set; }

        string Type { get; set; }

        bool PreventVM { get; set; }
    }

    #endregion
}
