namespace SoldeRo.Dto;

using System.Runtime.Serialization;
using Newtonsoft.Json;

/// <summary>
/// Only members marked DataMember are read or written, private ones included, so AirGapRequest,
/// which has none, stays outside the payload.
/// </summary>
[DataContract]
internal class AirGapDto
{
    /// <summary>
    /// Members marked required must be present in the payload, or deserialization fails.
    /// </summary>
    [DataMember(Name = "id", IsRequired = true)]
    public uint Id { get; set; }

    /// <summary>
    /// The serializer fills this even though it is private, and ParsedLicenseType converts it again
    /// on every read.
    /// </summary>
    [DataMember(Name = "default_license_type", IsRequired = true)]
    private string LicenseTypeStr { get; set; }

    /// <summary>
    /// The type of license activated.
    /// </summary>
    public LicenseType ParsedLicenseType => LicenseTypeExtensions.FromString(this.LicenseTypeStr);

    [DataMember(Name = "product_features", IsRequired = true)]
    public LicenseFeatureDto[] ProductFeatures { get; set; }

    [DataMember(Name = "valid_duration", IsRequired = false)]
    public string ValidityDuration { get; set; }

    [DataMember(Name = "validity_period", IsRequired = false)]
    public string ValidityPeriod { get; set; }

    [DataMember(Name = "custom_fields")]
    public CustomFieldDto[] CustomFields { get; set; }

    /// <summary>
    /// The maximum number of simultaneous activations or devices that can use the product license.
    /// </summary>
    [DataMember(Name = "max_activations")]
    public uint MaxActivations { get; set; }

    /// <summary>
    /// The JSON names cross over: "is_floating_cloud" feeds IsFloating, while "is_floating" feeds
    /// IsOfflineFloating.
    /// </summary>
    [DataMember(Name = "is_floating_cloud")]
    public bool IsFloating { get; set; }

    [DataMember(Name = "is_floating")]
    public bool IsOfflineFloating { get; set; }

    /// <summary>
    /// Filled from "allow_trial", not from a key with "trial" alone in its name.
    /// </summary>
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

    private long maxConsumptions;

    private long maxOverages;

    /// <summary>
    /// Metered license consumptions counter.
    /// </summary>
    [DataMember(Name = "max_consumptions")]
    [JsonConverter(typeof(LongConverter))]
    public long MaxConsumptions
    {
        get => maxConsumptions;
        // The setter also runs during deserialization, so a payload value goes through the guard
        // before it is stored.
        set => maxConsumptions = Guard.GuardNegativeConsumption(value, nameof(MaxConsumptions));
    }

    /// <summary>
    /// Determines max allowed consumption overages.
    /// </summary>
    [DataMember(Name = "max_overages")]
    [JsonConverter(typeof(LongConverter))]
    public long MaxOverages
    {
        get => maxOverages;
        set => maxOverages = Guard.GuardNegativeConsumption(value, nameof(MaxOverages));
    }

    [DataMember(Name = "allow_overages")]
    public bool AllowOverages { get; set; }

    [DataMember(Name = "allow_unlimited_consumptions")]
    public bool AllowUnlimitedConsumptions { get; set; }

    [DataMember(Name = "allow_negative_consumptions")]
    public bool AllowNegativeConsumptions { get; set; }

    /// <summary>
    /// With EmitDefaultValue off, false is left out when this object is serialized.
    /// </summary>
    [DataMember(Name = "reset_consumption", IsRequired = false, EmitDefaultValue = false)]
    public bool ResetConsumption { get; set; }

    [DataMember(Name = "consumption_period", IsRequired = false, EmitDefaultValue = false)]
    private string consumptionPeriod { get; set; }

    /// <summary>
    /// Determines metered license consumptions counter reset period.
    /// </summary>
    public ConsumptionPeriod ParsedConsumptionPeriod => ConsumptionPeriodExtensions.FromString(this.consumptionPeriod);

    /// <summary>
    /// A zero limit is dropped when serialized, so a reader cannot tell zero from an absent key.
    /// </summary>
    [DataMember(Name = "max_transfers", IsRequired = false, EmitDefaultValue = false)]
    public int TransferLimit { get; set; }

    [DataMember(Name = "is_air_gapped")]
    public bool IsAirGapped { get; set; }

    private string airGapRequest;

    public string AirGapRequest
    {
        get => airGapRequest;
        set => airGapRequest = value;
    }
}
