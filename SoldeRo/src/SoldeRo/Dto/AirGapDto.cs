/*
 * Data-contract model for an air-gapped license template that maps snake_case keys onto
 * properties. Two raw strings stay private and reach callers only as enums, parsed through
 * LicenseTypeExtensions and ConsumptionPeriodExtensions on every read. The consumption and overage
 * limits use Json.NET's LongConverter. Their setters pass each assigned value through
 * Guard.EnsureNonNegative, so values read from a payload go through that check too.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace SoldeRo.Dto
{
    [DataContract]
    internal partial class AirGapDto
    {
        /// <summary>
        /// Backing fields for the guarded MaxConsumptions and MaxOverages setters; they hold
        /// whatever Guard.EnsureNonNegative returned.
        /// </summary>
        private long _maxConsumptions;
        private long _maxOverages;

        [DataMember(Name = "id", IsRequired = true)]
        public uint Id { get; set; }

        /// <summary>
        /// Private but still a data member, so the serializer fills it; callers read
        /// ParsedLicenseType instead, which reparses this string on each access.
        /// </summary>
        [DataMember(Name = "default_license_type", IsRequired = true)]
        private string LicenseTypeStr { get; set; }
        public LicenseType ParsedLicenseType => LicenseTypeExtensions.FromString(LicenseTypeStr);

        [DataMember(Name = "product_features", IsRequired = true)]
        public LicenseFeatureDto[] ProductFeatures { get; set; }

        [DataMember(Name = "valid_duration", IsRequired = false)]
        public string ValidityDuration { get; set; }

        [DataMember(Name = "validity_period", IsRequired = false)]
        public string ValidityPeriod { get; set; }

        [DataMember(Name = "custom_fields")]
        public CustomFieldDto[] CustomFields { get; set; }

        [DataMember(Name = "max_activations")]
        public uint MaxActivations { get; set; }

        [DataMember(Name = "is_floating_cloud")]
        public bool IsFloating { get; set; }

        [DataMember(Name = "is_floating")]
        public bool IsOfflineFloating { get; set; }

        [DataMember(Name = "allow_trial")]
        public bool IsTrial { get; set; }

        [DataMember(Name = "floating_timeout")]
        public uint FloatingTimeout { get; set; }

        [DataMember(Name = "floating_users")]
        public uint FloatingUsers { get; set; }

        [DataMember(Name = "maintenance_duration")]
        public string MaintenanceDuration { get; set; }

        [DataMember(Name = "prevent_vm")]
        public bool PreventVm { get; set; }

        /// <summary>
        /// The setter hands every incoming value, including one set during deserialization, to
        /// Guard.EnsureNonNegative and stores its result.
        /// </summary>
        [DataMember(Name = "max_consumptions", IsRequired = false)]
        [JsonConverter(typeof(LongConverter))]
        public long MaxConsumptions
        {
            get => _maxConsumptions;
            set => _maxConsumptions = Guard.EnsureNonNegative(value, "MaxConsumptions");
        }

        [DataMember(Name = "max_overages")]
        [JsonConverter(typeof(LongConverter))]
        public long MaxOverages
        {
            get => _maxOverages;
            set => _maxOverages = Guard.EnsureNonNegative(value, "MaxOverages");
        }

        [DataMember(Name = "allow_overages")]
        public bool AllowOverages { get; set; }

        [DataMember(Name = "allow_unlimited_consumptions")]
        public bool AllowUnlimitedConsumptions { get; set; }

        [DataMember(Name = "allow_negative_consumptions")]
        public bool AllowNegativeConsumptions { get; set; }

        [DataMember(Name = "reset_consumption", IsRequired = false, EmitDefaultValue = false)]
        public bool ResetConsumption { get; set; }

        /// <summary>
        /// Raw period string kept private and skipped on output when null; ParsedConsumptionPeriod
        /// converts it through ConsumptionPeriodExtensions.FromString each time it is read.
        /// </summary>
        [DataMember(Name = "consumption_period", IsRequired = false, EmitDefaultValue = false)]
        private string consumptionPeriod { get; set; }
        
        public ConsumptionPeriod ParsedConsumptionPeriod => ConsumptionPeriodExtensions.FromString(consumptionPeriod);

        /// <summary>
        /// Zero is the default and, with EmitDefaultValue false, a zero limit is not written.
        /// </summary>
        [DataMember(Name = "max_transfers", IsRequired = false, EmitDefaultValue = false)]
        public int TransferLimit { get; set; }
        
        [DataMember(Name = "is_air_gapped")]
        public bool IsAirGapped { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so under the DataContract opt-in it is neither read from
        /// nor written to the payload.
        /// </summary>
        public string Remarks { get; set; }
    }
}
