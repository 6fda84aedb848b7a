/*
 * Defines the COM-visible configuration, license-description and order objects of the SoldeRo
 * client, and the data-contract shapes they are serialized into. SoldeRoConfiguration is built
 * from keys, a product code and a SoldeRoExtendedOptions. Assigning the options derives the
 * service URL, the license file path and the logging state. Machine values such as hardware ID,
 * host name and network addresses are fetched on first read and cached. ManagementService checks
 * initialization, then passes LicenseDetails arrays and OrderDetails to a license service to
 * create orders or keys. The array wrappers let a caller build an array one indexed element at a
 * time and read it back with GetArray.
 */
namespace SoldeRo
{
    using System;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    /// The array grows on demand: Add with index i makes it at least i+1 long, so indexes can
    /// arrive out of order and skipped slots stay null. Example: Add(2, ...) on a fresh wrapper
    /// creates a length-3 array with slots 0 and 1 null; a later Add(5, ...) resizes it to 6 and
    /// keeps the first three entries.
    /// </summary>
    [ComVisible(true), Guid("EEB75B8A-7D30-4B3D-BD36-D0A4CF5367BB"), ClassInterface(ClassInterfaceType.None), Serializable]
    public class CustomFieldArrayWrapper : ICustomFieldArrayWrapper
    {
        /// <summary>
        /// Null until the first Add or Init, and GetArray returns null in that state.
        /// </summary>
        private CustomField[] fieldsArray;

        /// <summary>
        /// Writing an index that is already in range overwrites that slot; the array never shrinks.
        /// </summary>
        public void Add(uint index, string name, string value)
        {
            if (this.fieldsArray == null)
            {
                this.Init(index + 1);
            }
            else if ((index + 1) > this.fieldsArray.GetLength(0))
            {
                // Array.Resize copies into a new array, so an array returned earlier by GetArray
                // does not see later additions.
                Array.Resize<CustomField>(ref this.fieldsArray, (int)index + 1);
            }
            this.fieldsArray[index] = new CustomField(name, value);
        }

        public CustomField[] GetArray()
        {
            // Returns the field itself rather than a copy, so writes into the result change the
            // wrapper's contents until the next resize.
            return this.fieldsArray;
        }

        public void Init(uint size)
        {
            // Discards any existing entries, and every new slot starts null.
            this.fieldsArray = new CustomField[size];
        }
    }

    /// <summary>
    /// Data-contract shape of one license in an order request. Members marked
    /// EmitDefaultValue=false are left out when they hold their default, for example a
    /// MaxConsumptions of 0 or a null LicenseKey.
    /// </summary>
    [ComVisible(true), Guid("3349F927-FAAE-331C-BD4C-9D0F9F3D7AE8"), ClassInterface(ClassInterfaceType.None), DataContract]
    public class LicenseDetails : ILicenseDetails
    {
        /// <summary>
        /// Private, so the wire form is a nested user object carrying the email. LicenseUser is the
        /// public way in, and the object is omitted while it is null.
        /// </summary>
        [DataMember(Name="user", EmitDefaultValue=false)]
        private Dto.LicenseUserDto User;

        /// <summary>
        /// The license type travels as this string. Type converts to and from it, so this string is
        /// the only stored state for the type.
        /// </summary>
        [DataMember(Name="license_type")]
        private string _licenseType;

        public LicenseDetails()
        {
            // max_activations is emitted even at its default, while max_consumptions is not. A
            // fresh instance therefore sends max_activations 1 and no max_consumptions.
            this._licenseType = an.rl(0x7c33);
            this.MaxActivations = 1;
            this.MaxConsumptions = 0;
            this.IsTrial = false;
            this.EnableMaintenancePeriod = false;
        }

        [DataMember(Name="allow_overages", EmitDefaultValue=false)]
        public bool AllowOverages { get; set; }
        [DataMember(Name="consumption_period", EmitDefaultValue=false)]
        public string ConsumptionPeriod { get; set; }
        [DataMember(Name="enable_maintenance_period")]
        public bool EnableMaintenancePeriod { get; set; }
        [DataMember(Name="product_features", EmitDefaultValue=false)]
        public string[] Features { get; set; }
        [DataMember(Name="is_floating")]
        public bool IsFloating { get; set; }
        [DataMember(Name="is_floating_cloud")]
        public bool IsFloatingCloud { get; set; }
        [DataMember(Name="is_trial")]
        public bool IsTrial { get; set; }
        [DataMember(Name="key", EmitDefaultValue=false)]
        public string LicenseKey { get; set; }
        public string LicenseUser
        {
            get
            {
                // Returns null when no email was ever set, without creating the user object.
                return (this.User != null ? this.User.Email : null);
            }
            set
            {
                // Created on the first assignment, even an assignment of null. After any set the
                // user member is emitted, possibly with a null email.
                if (this.User == null)
                {
                    this.User = new Dto.LicenseUserDto();
                }
                this.User.Email = value;
            }
        }
        [DataMember(Name="maintenance_duration", EmitDefaultValue=false)]
        public string MaintenanceDuration { get; set; }
        [DataMember(Name="maintenance_period", EmitDefaultValue=false)]
        public string MaintenanceEndDate { get; set; }
        [DataMember(Name="max_activations")]
        public uint MaxActivations { get; set; }
        [DataMember(Name="max_consumptions", EmitDefaultValue=false)]
        public uint MaxConsumptions { get; set; }
        [DataMember(Name="max_overages", EmitDefaultValue=false)]
        public uint MaxOverages { get; set; }
        /// <summary>
        /// Has no DataMember, so data-contract serialization does not write it.
        /// </summary>
        public bool PreventVM { get; set; }
        [DataMember(Name="reset_consumption", EmitDefaultValue=false)]
        public bool ResetConsumption { get; set; }
        public LicenseType Type
        {
            get
            {
                // Parsed on every read, so the result follows whatever string _licenseType
                // currently holds.
                return SoldeRo.LicenseTypeExtensions.FromString(this._licenseType);
            }
            set
            {
                this._licenseType = SoldeRo.LicenseTypeExtensions.fw(value);
            }
        }
        [DataMember(Name="valid_duration", EmitDefaultValue=false)]
        public string ValidityDuration { get; set; }
        [DataMember(Name="validity_period", EmitDefaultValue=false)]
        public string ValidityEndDate { get; set; }
    }

    /// <summary>
    /// Uses the same grow-by-index rules as CustomFieldArrayWrapper, but each Add builds a full
    /// LicenseDetails from its arguments.
    /// </summary>
    [ComVisible(true), Guid("4C50E9C4-5516-4954-8B71-9345EB39537E"), ClassInterface(ClassInterfaceType.None), Serializable]
    public class LicenseDetailsArrayWrapper : ILicenseDetailsArrayWrapper
    {
        private LicenseDetails[] detailsArray;

        public void Add(uint index, string LicenseKey, string LicenseUser, string ValidityDuration, string ValidityEndDate, string MaintenanceDuration, string MaintenanceEndDate, uint MaxConsumptions, string[] Features, LicenseType Type, uint MaxActivations, bool IsTrial, bool EnableMaintenancePeriod)
        {
            if (this.detailsArray == null)
            {
                this.Init(index + 1);
            }
            else if ((index + 1) > this.detailsArray.GetLength(0))
            {
                Array.Resize<LicenseDetails>(ref this.detailsArray, (int)index + 1);
            }
            // The object initializer runs after the LicenseDetails constructor, so properties not
            // passed here, such as AllowOverages, IsFloating and PreventVM, keep their constructor
            // or type defaults. Setting LicenseUser here always creates the nested user object.
            this.detailsArray[index] = new LicenseDetails { LicenseKey = LicenseKey, LicenseUser = LicenseUser, ValidityDuration = ValidityDuration, ValidityEndDate = ValidityEndDate, MaintenanceDuration = MaintenanceDuration, MaintenanceEndDate = MaintenanceEndDate, MaxConsumptions = MaxConsumptions, Features = Features, Type = Type, MaxActivations = MaxActivations, IsTrial = IsTrial, EnableMaintenancePeriod = EnableMaintenancePeriod };
        }

        public LicenseDetails[] GetArray()
        {
            return this.detailsArray;
        }

        public void Init(uint size)
        {
            this.detailsArray = new LicenseDetails[size];
        }
    }

    /// <summary>
    /// Unlike the other classes here, it exposes an AutoDual class interface. It adds nothing
    /// beyond passing the message to SoldeRoException.
    /// </summary>
    [ComVisible(true), Guid("70D4DFE7-1137-44DF-9F56-35E259033B3C"), ClassInterface(ClassInterfaceType.AutoDual), Serializable]
    public class InvalidOrderIDException : SoldeRoException
    {
        public InvalidOrderIDException(string message) : base(message)
        {
        }
    }

    [ComVisible(true), Guid("131D87BF-B820-4213-8AD4-631FACB51937"), ClassInterface(ClassInterfaceType.None), Serializable]
    public class ManagementService : BaseManager, IManagementService
    {
        /// <summary>
        /// The main overload, to which the other two forward. EnsureInitialized runs first, so
        /// nothing reaches _licenseService before the manager is set up.
        /// </summary>
        public string CreateOrder(LicenseDetails[] licenses, OrderDetails orderDetails = null, Customer customer = null)
        {
            this.EnsureInitialized();
            // A default OrderDetails gets a fresh GUID as its ID and ShouldAppend false. A call
            // without details therefore returns that generated ID.
            if (orderDetails == null)
            {
                orderDetails = new OrderDetails();
            }
            this._licenseService.CreateOrder(licenses, customer, orderDetails);
            // Reads the ID from the details object after the service call, so the caller gets it
            // even when it was generated above.
            return orderDetails.OrderID;
        }

        public string CreateOrder(LicenseDetails[] licenses, Customer customer, OrderDetails orderDetails = null)
        {
            // Same as the main overload with customer placed second, for callers that pass a
            // customer but no details.
            return this.CreateOrder(licenses, orderDetails, customer);
        }

        public string CreateOrder(ILicenseDetails[] licenses, Customer customer, OrderDetails orderDetails = null)
        {
            // Each element is cast, so an element that implements ILicenseDetails but is not a
            // LicenseDetails raises InvalidCastException. A null array makes Array.ConvertAll
            // throw ArgumentNullException.
            LicenseDetails[] details = Array.ConvertAll<ILicenseDetails, LicenseDetails>(licenses, license => (LicenseDetails) license);
            return this.CreateOrder(details, customer, orderDetails);
        }

        public string[] GenerateLicenseKey(uint quantity = 1)
        {
            // Uses the same initialization guard as CreateOrder; quantity defaults to one key.
            this.EnsureInitialized();
            return this._licenseService.GenerateLicenseKey(quantity);
        }
    }

    [ComVisible(true), Guid("B4037E1F-4F8D-399A-A965-BD63ABA03295"), ClassInterface(ClassInterfaceType.None), Serializable]
    public class SoldeRoConfigurationFactory : ISoldeRoConfigurationFactory
    {
        /// <summary>
        /// Forwards to the SoldeRoConfiguration constructor, so its argument checks and exceptions
        /// apply unchanged.
        /// </summary>
        public SoldeRoConfiguration CreateConfiguration(string apiKey, string sharedKey, string productCode, string appName, string appVersion, SoldeRoExtendedOptions extendedOptions = null)
        {
            return new SoldeRoConfiguration(apiKey, sharedKey, productCode, appName, appVersion, extendedOptions);
        }

        /// <summary>
        /// The default timeout of 7 matches the SoldeRoExtendedOptions constructor. Proxy is not
        /// set here and keeps its default ProxySettings.
        /// </summary>
        public SoldeRoExtendedOptions CreateExtendedOptions(string licenseFilePath, string hardwareID, bool enableLogging = false, int networkTimeout = 7, bool collectNetworkInfo = false, bool webServiceMode = false, string serviceURL = null)
        {
            // Properties not named here, such as UseNewHardwareID and ProtectOfflineActivation,
            // keep the SoldeRoExtendedOptions constructor defaults.
            return new SoldeRoExtendedOptions { LicenseFilePath = licenseFilePath, HardwareID = hardwareID, EnableLogging = enableLogging, CollectNetworkInfo = collectNetworkInfo, WebServiceMode = webServiceMode, ServiceURL = serviceURL, NetworkTimeout = networkTimeout };
        }

        public ProxySettings CreateProxySettings(string user, string password, string proxyUri = null)
        {
            return new ProxySettings(user, password, proxyUri);
        }
    }

    [ComVisible(true), Guid("86AA7B11-D706-3F3C-A7E7-248BB9759EB2"), ClassInterface(ClassInterfaceType.None), Serializable]
    public class SoldeRoConfiguration : ISoldeRoConfiguration
    {
        /// <summary>
        /// This initializer runs before either constructor body. The parameterized constructor
        /// replaces the value, and a non-empty ServiceURL in the options replaces it again.
        /// </summary>
        internal string BaseServiceURL = an.rl(0x7742);
        private string _hostName;
        private SoldeRoExtendedOptions _extendedOptions;
        private string _localIP;
        private string _MAC;
        private string _OSName;
        private string _productCode;
        private const int SoldeRoAPIVersionValue = 4;
        private const string SdkVersionValue = "6.3.1";

        public SoldeRoConfiguration()
        {
            // Set before the options are assigned, because the ExtendedOptions setter reads
            // ProductCode to build the license file path.
            this._productCode = "";
            this.ExtendedOptions = new SoldeRoExtendedOptions();
        }

        public SoldeRoConfiguration(string apiKey, string sharedKey, string productCode, string appName, string appVersion, SoldeRoExtendedOptions extendedOptions = null)
        {
            // Set before ExtendedOptions is assigned below, because that setter copies
            // BaseServiceURL into ApiServiceURL.
            this.BaseServiceURL = an.rl(0x77a3);
            // Checks run in the order apiKey, sharedKey, productCode, then length, so the first
            // failing argument decides the message. A one-character product code such as "A"
            // passes the empty check and fails the length check.
            if (string.IsNullOrEmpty(apiKey))
            {
                throw new ArgumentException(an.rl(0x7780));
            }
            if (string.IsNullOrEmpty(sharedKey))
            {
                throw new ArgumentException(an.rl(0x779a));
            }
            if (string.IsNullOrEmpty(productCode))
            {
                throw new ArgumentException(an.rl(0x77f9));
            }
            if (string.IsNullOrEmpty(productCode) || (productCode.Length < 2))
            {
                throw new ArgumentException(an.rl(0x77de));
            }
            this.ApiKey = apiKey;
            this.SharedKey = sharedKey;
            // Assigned while _extendedOptions is still null, so the ProductCode setter skips the
            // path update. The ExtendedOptions assignment below then computes LicenseFilePath with
            // this product code.
            this.ProductCode = productCode;
            this.AppName = appName;
            this.AppVersion = appVersion;
            // The setter replaces a null argument with a default options object.
            this.ExtendedOptions = extendedOptions;
        }

        public string ApiKey { get; set; }

        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public bool CollectNetworkInfo
        {
            get
            {
                return this.ExtendedOptions.CollectNetworkInfo;
            }
        }

        /// <summary>
        /// Reads and writes the options object directly, so a Proxy set here is seen by anything
        /// else that holds that options instance.
        /// </summary>
        public ProxySettings Proxy
        {
            get
            {
                return this.ExtendedOptions.Proxy;
            }
            set
            {
                this.ExtendedOptions.Proxy = value;
            }
        }

        public string HardwareID
        {
            get
            {
                // An explicit HardwareID in the options is returned as is. Otherwise one is
                // computed and written back into the options, so later reads, and any other
                // configuration sharing those options, reuse it.
                bool flag = string.IsNullOrEmpty(this.ExtendedOptions.HardwareID);
                if (flag)
                {
                    bool flag2 = this.ExtendedOptions.UseNewHardwareID;
                    // The UseNewHardwareID flag is handed to o before o.jb is called, so the
                    // flag's value at the first read is the one in effect.
                    o.vc = flag2;
                    this.ExtendedOptions.HardwareID = o.jb();
                    bool flag3 = string.IsNullOrEmpty(this.ExtendedOptions.HardwareID);
                    // Throwing leaves the options value empty, so the next read tries the
                    // computation again.
                    if (flag3)
                    {
                        throw new ConfigurationException(an.rl(0x7612));
                    }
                }
                return this.ExtendedOptions.HardwareID;
            }
        }

        public SoldeRoExtendedOptions ExtendedOptions
        {
            get
            {
                return this._extendedOptions;
            }
            set
            {
                // Null is replaced by a default object, so ExtendedOptions is non-null after any
                // assignment and the properties that delegate to it can dereference it.
                if (value == null)
                {
                    this._extendedOptions = new SoldeRoExtendedOptions();
                }
                else
                {
                    this._extendedOptions = value;
                }
                // Overwrites the base URL field itself. A later assignment of options without a
                // ServiceURL therefore keeps this URL rather than the one set in the constructor.
                if (!string.IsNullOrEmpty(this.ExtendedOptions.ServiceURL))
                {
                    this.BaseServiceURL = this.ExtendedOptions.ServiceURL;
                }
                this.ApiServiceURL = this.BaseServiceURL;
                // Adds the separator only when it is missing, so it is never doubled. The result
                // is the base, the separator, the decoded segment, the API version 4 and the
                // separator again.
                if (!this.ApiServiceURL.EndsWith(an.rl(0x767a)))
                {
                    this.ApiServiceURL += an.rl(0x767a);
                }
                this.ApiServiceURL = this.ApiServiceURL + an.rl(0x7644) + this.SoldeRoAPIVersion.ToString() + an.rl(0x767a);
                // Runs on every options assignment, before the mode branch, so it also runs in web
                // service mode.
                l.im();
                if (this.IsWebServiceMode)
                {
                    // Web service mode gets no license file and no logging, whatever the options
                    // say.
                    this.LicenseFilePath = null;
                    this.IsLoggingEnabled = false;
                    return;
                }
                // Uses the current ProductCode, which is empty when called from the parameterless
                // constructor. The ProductCode setter recomputes the path when the code changes
                // later.
                this.LicenseFilePath = d.ey(this.ProductCode, this.ExtendedOptions.LicenseFilePath);
                this.IsLoggingEnabled = this.ExtendedOptions.EnableLogging;
                if (this.IsLoggingEnabled)
                {
                    // Receives the license file path computed just above, so that assignment must
                    // come first.
                    l.il(this.LicenseFilePath);
                }
            }
        }

        public string Hostname
        {
            get
            {
                // Cached only when non-empty, so an empty result from q.ka is requested again on
                // the next read.
                if (string.IsNullOrEmpty(this._hostName))
                {
                    this._hostName = q.ka();
                }
                return this._hostName;
            }
        }

        public string LicenseFilePath { get; private set; }

        public uint SoldeRoAPIVersion
        {
            get
            {
                // Fixed at 4, and ApiServiceURL embeds this number.
                return 4;
            }
        }

        public string LocalIp
        {
            get
            {
                // An empty value in either address field triggers LoadNetworkInfo, which refreshes
                // both fields together.
                if (string.IsNullOrEmpty(this._localIP))
                {
                    this.LoadNetworkInfo();
                }
                return this._localIP;
            }
        }

        public string MACAddress
        {
            get
            {
                if (string.IsNullOrEmpty(this._MAC))
                {
                    this.LoadNetworkInfo();
                }
                return this._MAC;
            }
        }

        /// <summary>
        /// Assigned only in the ExtendedOptions setter. Changing ServiceURL on the options object
        /// afterwards does not rebuild it.
        /// </summary>
        internal string ApiServiceURL { get; private set; }

        public int NetworkTimeout
        {
            get
            {
                return this.ExtendedOptions.NetworkTimeout;
            }
            set
            {
                this.ExtendedOptions.NetworkTimeout = value;
            }
        }

        public bool IsLoggingEnabled { get; private set; }

        public string OSVersion
        {
            get
            {
                if (string.IsNullOrEmpty(this._OSName))
                {
                    // Passes the web service mode to q.jz. Once a non-empty value is cached, a
                    // later change of mode does not recompute it.
                    this._OSName = q.jz(this.IsWebServiceMode);
                }
                return this._OSName;
            }
        }

        public string ProductCode
        {
            get
            {
                return this._productCode;
            }
            set
            {
                this._productCode = value;
                // Skipped while the options are unset and in web service mode, where
                // LicenseFilePath stays null.
                if (this.ExtendedOptions != null && !this.IsWebServiceMode)
                {
                    this.LicenseFilePath = d.ey(this._productCode, this.ExtendedOptions.LicenseFilePath);
                }
            }
        }

        public bool IsWebServiceMode
        {
            get
            {
                // Dereferences ExtendedOptions, which both constructors assign before this is
                // read.
                return this.ExtendedOptions.WebServiceMode;
            }
        }

        public string SdkVersion
        {
            get
            {
                return an.rl(0x7614);
            }
        }

        public string SharedKey { get; set; }

        internal void LoadNetworkInfo()
        {
            // One call supplies both values, so the IP and MAC fields come from the same result.
            p p = q.kb();
            this._localIP = p.ve;
            this._MAC = p.vd;
        }
    }

    [ComVisible(true), Guid("85E9A215-274F-3860-8833-35E34AEE122E"), ClassInterface(ClassInterfaceType.None), Serializable]
    public class SoldeRoExtendedOptions : ISoldeRoExtendedOptions
    {
        /// <summary>
        /// HardwareID, LicenseFilePath and ServiceURL are left null. SoldeRoConfiguration then
        /// computes the hardware ID itself and keeps its own service URL.
        /// </summary>
        public SoldeRoExtendedOptions()
        {
            this.NetworkTimeout = 7;
            this.EnableLogging = false;
            this.CollectNetworkInfo = false;
            this.WebServiceMode = false;
            this.UseNewHardwareID = false;
            this.ProtectOfflineActivation = true;
            this.Proxy = new ProxySettings();
        }

        public bool CollectNetworkInfo { get; set; }

        public bool EnableLogging { get; set; }

        public string HardwareID { get; set; }

        public string LicenseFilePath { get; set; }

        public int NetworkTimeout { get; set; }

        public ProxySettings Proxy { get; set; }

        public bool ProtectOfflineActivation { get; set; }

        public string ServiceURL { get; set; }

        public bool UseNewHardwareID { get; set; }

        public bool WebServiceMode { get; set; }
    }

    [ComVisible(true), Guid("7E8CCAE7-B3AD-37B6-BB2C-31E377BE8071"), ClassInterface(ClassInterfaceType.None), Serializable]
    public class OrderDetails : IOrderDetails
    {
        public OrderDetails() : this(string.Empty)
        {
        }

        public OrderDetails(string orderID)
        {
            // An empty or null ID produces a fresh GUID, formatted with the decoded format
            // specifier, and leaves ShouldAppend false. A supplied ID sets ShouldAppend to true.
            if (string.IsNullOrEmpty(orderID))
            {
                this.OrderID = Guid.NewGuid().ToString(an.rl(0x7642));
                this.ShouldAppend = false;
            }
            else
            {
                this.OrderID = orderID;
                this.ShouldAppend = true;
            }
            this.Type = an.rl(0x764c);
            this.Language = an.rl(0x7655);
            this.IsTest = false;
            this.IsTrial = false;
            this.PreventVM = false;
        }

        public string CampaignParams { get; set; }

        public string DownloadID { get; set; }

        public bool IsTest { get; set; }

        public bool IsTrial { get; set; }

        public string Language { get; set; }

        public string OrderID { get; set; }

        public bool PreventVM { get; set; }

        /// <summary>
        /// Set by the constructor from whether an ID was given; assigning OrderID later does not
        /// change it.
        /// </summary>
        public bool ShouldAppend { get; set; }

        public string Type { get; set; }
    }

    namespace Dto
    {
        using System;
        using System.Runtime.Serialization;

        /// <summary>
        /// Wire shape of an order: the OrderDetails fields under snake_case names, plus the
        /// customer and the items grouped by product code. Members with EmitDefaultValue=false are
        /// dropped when null or false, so prevent_vm appears only when true, while append, is_test
        /// and is_trial are always written.
        /// </summary>
        [DataContract]
        internal class OrderDto
        {
            [DataMember(Name="campaign_params", EmitDefaultValue=false, IsRequired=false)]
            public string CampaignParams { get; set; }

            [DataMember(Name="customer", EmitDefaultValue=false, IsRequired=false)]
            public SoldeRo.Customer Customer { get; set; }

            [DataMember(Name="download_id", EmitDefaultValue=false, IsRequired=false)]
            public string DownloadID { get; set; }

            [DataMember(Name="id")]
            public string ID { get; set; }

            [DataMember(Name="is_test")]
            public bool IsTest { get; set; }

            [DataMember(Name="is_trial")]
            public bool IsTrial { get; set; }

            [DataMember(Name="language")]
            public string Language { get; set; }

            [DataMember(Name="items")]
            public SoldeRo.Dto.OrderItemDto[] Items { get; set; }

            [DataMember(Name="prevent_vm", EmitDefaultValue=false, IsRequired=false)]
            public bool PreventVM { get; set; }

            [DataMember(Name="append")]
            public bool ShouldAppend { get; set; }

            [DataMember(Name="order_type")]
            public string Type { get; set; }
        }

        /// <summary>
        /// The nested user object of LicenseDetails, written with a single email member.
        /// </summary>
        [DataContract]
        internal class LicenseUserDto
        {
            [DataMember(Name="email")]
            public string Email { get; set; }
        }

        /// <summary>
        /// Groups licenses under one product code; each LicenseDetails is written through its own
        /// data contract.
        /// </summary>
        [DataContract]
        internal class OrderItemDto
        {
            [DataMember(Name="licenses")]
            public SoldeRo.LicenseDetails[] Licenses { get; set; }

            [DataMember(Name="product_code")]
            public string ProductCode { get; set; }
        }
    }
}
