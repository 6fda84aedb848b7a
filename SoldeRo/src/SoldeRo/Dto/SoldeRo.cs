/*
 * Data contracts for the JSON bodies exchanged with a licensing server. Request types carry device
 * and app details that BaseRequestDto.ApplyConfiguration copies from a Configuration. Response
 * types are filled by deserialization. Field names on the wire come from each DataMember Name.
 * Members marked EmitDefaultValue = false are left out of the output when they hold their default
 * (null, false or 0).
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace SoldeRo.Dto
{
    /// <summary>
    /// Shared request fields. Callers are expected to run ApplyConfiguration before sending, since
    /// that is what fills product, hardware and SDK fields.
    /// </summary>
    [DataContract]
    internal class BaseRequestDto
    {
        [DataMember(Name = "product")]
        public string ProductId { get; set; }

        [DataMember(Name = "hardware_id")]
        public string HardwareId { get; set; }

        [DataMember(Name = "app_ver", EmitDefaultValue = false)]
        public string AppVersion { get; set; }

        [DataMember(Name = "app_name", EmitDefaultValue = false)]
        public string AppName { get; set; }

        [DataMember(Name = "sdk_ver", EmitDefaultValue = false)]
        public string SdkVersion { get; set; }

        [DataMember(Name = "os_ver", EmitDefaultValue = false)]
        public string OsVersion { get; set; }

        [DataMember(Name = "os_hostname", EmitDefaultValue = false)]
        public string Hostname { get; set; }

        [DataMember(Name = "ip_local", EmitDefaultValue = false)]
        public string LocalIp { get; set; }

        [DataMember(Name = "mac_address", EmitDefaultValue = false)]
        public string MACAddress { get; set; }

        /// <summary>
        /// With EmitDefaultValue = false, a false value is omitted from the output rather than sent
        /// as false.
        /// </summary>
        [DataMember(Name = "is_vm", EmitDefaultValue = false)]
        public bool IsVM { get; set; }

        [DataMember(Name = "vm_info", EmitDefaultValue = false)]
        public string VMInfo { get; set; }

        [DataMember(Name = "sdk_lang", EmitDefaultValue = false)]
        public string SdkLang { get; set; }

        [DataMember(Name = "bundle_code", EmitDefaultValue = false)]
        public string BundleCode { get; set; }

        [DataMember(Name = "include_metadata_string", EmitDefaultValue = false)]
        public bool IncludeMetadataString { get; set; }

        /// <summary>
        /// Nullable, so a null id is left out of the request entirely.
        /// </summary>
        [DataMember(Name = "license_id", EmitDefaultValue = false)]
        public long? ServerId { get; set; }
        /// <summary>
        /// A null configuration, or a null ExtendedOptions, throws on member access. Product, SDK
        /// version, hardware id, SDK language, server id and bundle code are always overwritten.
        /// The optional string fields are copied only when non-empty, so a value already set on the
        /// DTO survives an empty configuration value.
        /// </summary>
        public void ApplyConfiguration(Configuration configuration, long? serverId, bool includeMetadataString = false)
        {
            ServerId = serverId;
            ProductId = configuration.ProductCode;
            SdkVersion = configuration.SdkVersion;
            HardwareId = configuration.HardwareID;
            SdkLang = Strings.byy(11983);
            if (!string.IsNullOrEmpty(configuration.OSVersion))
            {
                OsVersion = configuration.OSVersion;
            }
            if (!string.IsNullOrEmpty(configuration.AppVersion))
            {
                AppVersion = configuration.AppVersion;
            }
            if (!string.IsNullOrEmpty(configuration.AppName))
            {
                AppName = configuration.AppName;
            }
            // VM details are copied only when detection is enabled. Otherwise IsVM stays at its
            // current value, which is false on a new instance and therefore not emitted.
            if (configuration.IsVMDetectionEnabled)
            {
                IsVM = configuration.IsVM;
                if (!string.IsNullOrEmpty(configuration.DetectedVMName))
                {
                    VMInfo = configuration.DetectedVMName;
                }
            }
            // Network identifiers are included only when the configuration opts in, each one still
            // skipped if empty.
            if (configuration.CollectNetworkInfo)
            {
                if (!string.IsNullOrEmpty(configuration.LocalIp))
                {
                    LocalIp = configuration.LocalIp;
                }
                if (!string.IsNullOrEmpty(configuration.Hostname))
                {
                    Hostname = configuration.Hostname;
                }
                if (!string.IsNullOrEmpty(configuration.MACAddress))
                {
                    MACAddress = configuration.MACAddress;
                }
            }
            BundleCode = configuration.ExtendedOptions.BundleCode;
            IncludeMetadataString = true;
        }
    }
    /// <summary>
    /// Consumption counters returned by the server. The three long values pass through Guard.hv,
    /// each with its own string argument, whenever they are set, including during deserialization.
    /// </summary>
    [DataContract]
    internal class AddConsumptionResponseDto
    {
        private bool allowOverages;
        private bool allowUnlimitedConsumptions;
        private bool resetConsumption;
        private long totalConsumptions;
        private long maxConsumptions;
        private long maxOverages;

        /// <summary>
        /// The only member marked required, so a response without total_consumptions does not
        /// satisfy the contract. LongConverter handles how the number is read from JSON.
        /// </summary>
        [DataMember(Name = "total_consumptions", IsRequired = true)]
        [JsonConverter(typeof(LongConverter))]
        public long TotalConsumptions
        {
            get => totalConsumptions;
            set => totalConsumptions = Guard.hv(value, Strings.byy(11819));
        }

        [DataMember(Name = "max_consumptions", IsRequired = false, EmitDefaultValue = false)]
        [JsonConverter(typeof(LongConverter))]
        public long MaxConsumptions
        {
            get => maxConsumptions;
            set => maxConsumptions = Guard.hv(value, Strings.byy(11863));
        }

        [DataMember(Name = "max_overages", IsRequired = false, EmitDefaultValue = false)]
        [JsonConverter(typeof(LongConverter))]
        public long MaxOverages
        {
            get => maxOverages;
            set => maxOverages = Guard.hv(value, Strings.byy(11931));
        }

        [DataMember(Name = "allow_overages", IsRequired = false, EmitDefaultValue = false)]
        public bool AllowOverages
        {
            get => allowOverages;
            set => allowOverages = value;
        }

        [DataMember(Name = "allow_unlimited_consumptions", IsRequired = false, EmitDefaultValue = false)]
        public bool AllowUnlimitedConsumptions
        {
            get => allowUnlimitedConsumptions;
            set => allowUnlimitedConsumptions = value;
        }

        [DataMember(Name = "reset_consumption", IsRequired = false, EmitDefaultValue = false)]
        public bool ResetConsumption
        {
            get => resetConsumption;
            set => resetConsumption = value;
        }

        /// <summary>
        /// Raw period text from the server, settable only inside this class or by the deserializer.
        /// </summary>
        [DataMember(Name = "consumption_period", IsRequired = false, EmitDefaultValue = false)]
        internal string consumptionPeriod { get; private set; }

        /// <summary>
        /// Parsed again on every access from the raw string, so the result always follows
        /// consumptionPeriod.
        /// </summary>
        public ConsumptionPeriod ParsedConsumptionPeriod => ConsumptionPeriodExtensions.FromString(consumptionPeriod);
    }
    /// <summary>
    /// Adds a consumption count for one feature on top of the license request fields.
    /// </summary>
    [DataContract]
    internal class AddFeatureConsumptionRequestDto : LicenseRequestDto
    {
        private long consumptions;

        [DataMember(Name = "consumptions", EmitDefaultValue = false)]
        public long Consumptions
        {
            get => consumptions;
            // Like the response counters, an incoming value goes through Guard.hv before it is
            // stored.
            set => consumptions = Guard.hv(value, Strings.byy(11950));
        }
        [DataMember(Name = "feature", EmitDefaultValue = false)]
        public string FeatureCode { get; set; }
    }
    /// <summary>
    /// Forwards product and globalKey to the RegisterClientRequestDto constructor, which has no
    /// parameterless form shown here.
    /// </summary>
    [DataContract]
    internal class BorrowLicenseRequestDto : RegisterClientRequestDto
    {
        public BorrowLicenseRequestDto(string product, LicenseID globalKey) : base(product, globalKey)
        {
        }

        /// <summary>
        /// Not marked EmitDefaultValue = false, so the key is written even when the value is null.
        /// </summary>
        [DataMember(Name = "borrowed_until")]
        public string BorrowedUntil { get; set; }
    }
    [DataContract]
    internal class BorrowLicenseResponseDto
    {
        /// <summary>
        /// Omitted when 0 under EmitDefaultValue = false, and reads as 0 when the server sends
        /// nothing.
        /// </summary>
        [DataMember(Name = "max_borrow_time", IsRequired = false, EmitDefaultValue = false)]
        public int MaxBorrowPeriod { get; set; }

        [DataMember(Name = "borrowed_until")]
        public string BorrowedUntil { get; set; }
    }
    /// <summary>
    /// The license payload can arrive under either LicenseJson or license_json. Each key fills its
    /// own property, and a key that is absent leaves its property null.
    /// </summary>
    [DataContract]
    internal class RegisterClientResponseDto
    {
        [DataMember(Name = "LicenseJson", EmitDefaultValue = false)]
        public string LicenseResponseOld { get; set; }
        [DataMember(Name = "license_json", EmitDefaultValue = false)]
        public string LicenseResponse { get; set; }

        [DataMember(Name = "license_key", IsRequired = false, EmitDefaultValue = false)]
        public string LicenseKey { get; set; }

        [DataMember(Name = "username", IsRequired = false, EmitDefaultValue = false)]
        public string LicenseUser { get; set; }
    }
}
