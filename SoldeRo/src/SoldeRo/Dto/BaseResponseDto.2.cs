/*
 * Describes a license response for serialization: each property is bound to a wire name by
 * DataMember attributes. Dates, license type and consumption period are stored as raw strings and
 * converted into typed values on every read. The three consumption counters are checked through
 * Guard.EnsureValid on every assignment, including the assignments made while deserializing.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using SoldeRo.Dto.ProductDetails;

namespace SoldeRo.Dto;

/// <summary>
/// With DataContract, only members marked DataMember are serialized, private ones included, so
/// unmarked computed properties such as LicenseKind are never written out.
/// </summary>
[DataContract]
internal class BaseResponseDto
{
    /// <summary>
    /// These backing fields are written only through the property setters below, so each stored
    /// value has passed through Guard.EnsureValid.
    /// </summary>
    private long totalConsumptions;
    private long maxConsumptions;
    private long maxOverages;

    /// <summary>
    /// EmitDefaultValue = false leaves the member out when it holds false, so a reader sees a
    /// missing field rather than an explicit false.
    /// </summary>
    [DataMember(Name = "is_trial", IsRequired = false, EmitDefaultValue = false)]
    public bool IsTrial { get; set; }

    /// <summary>
    /// IsRequired = true makes DataContractSerializer throw a SerializationException when the field
    /// is absent from the input.
    /// </summary>
    [DataMember(Name = "product_features", IsRequired = true)]
    public LicenseFeatureDto[] ProductFeatures { get; set; }

    /// <summary>
    /// This property is private but still serialized because of DataMember; callers read it only
    /// through LicenseKind.
    /// </summary>
    [DataMember(Name = "license_type", IsRequired = true)]
    private string licenseType { get; set; }
    /// <summary>
    /// It is converted again on each access and not cached, so repeated reads repeat the
    /// conversion.
    /// </summary>
    public LicenseType LicenseKind => LicenseTypeExtensions.FromString(licenseType);

    [DataMember(Name = "validity_period", IsRequired = true)]
    public string ValidityPeriodStr { get; set; }
    /// <summary>
    /// ValidityPeriodStr is parsed on every read of this property.
    /// </summary>
    public DateTime ValidUntil => DateParser.ToUTCDate(ValidityPeriodStr);

    [DataMember(Name = "maintenance_period", IsRequired = true)]
    private string maintenancePeriod { get; set; }
    public DateTime MaintenanceUntil => DateParser.ToUTCDate(maintenancePeriod);

    [DataMember(Name = "custom_fields")]
    public CustomFieldDto[] CustomFields { get; set; }

    [DataMember(Name = "metadata_string")]
    public string Metadata { get; set; }

    // consumption

    [DataMember(Name = "total_consumptions")]
    [JsonConverter(typeof(LongConverter))]
    public long TotalConsumptions
    {
        get => totalConsumptions;
        // The field holds whatever Guard.EnsureValid returns, not the raw value, and this applies
        // to deserialization as well.
        set => totalConsumptions = Guard.EnsureValid(value, StringResolver.GetString(12099));
    }

    /// <summary>
    /// LongConverter controls how Newtonsoft.Json reads and writes this value; the DataMember name
    /// still sets the JSON key.
    /// </summary>
    [DataMember(Name = "max_consumptions")]
    [JsonConverter(typeof(LongConverter))]
    public long MaxConsumptions
    {
        get => maxConsumptions;
        set => maxConsumptions = Guard.EnsureValid(value, StringResolver.GetString(11922));
    }

    [DataMember(Name = "max_overages")]
    [JsonConverter(typeof(LongConverter))]
    public long MaxOverages
    {
        get => maxOverages;
        set => maxOverages = Guard.EnsureValid(value, StringResolver.GetString(11983));
    }

    [DataMember(Name = "allow_overages")]
    public bool AllowOverages { get; set; }

    [DataMember(Name = "allow_unlimited_consumptions")]
    public bool AllowUnlimitedConsumptions { get; set; }

    [DataMember(Name = "allow_negative_consumptions")]
    public bool AllowNegativeConsumptions { get; set; }

    [DataMember(Name = "reset_consumption", IsRequired = false, EmitDefaultValue = false)]
    public bool ResetConsumption { get; set; }

    [DataMember(Name = "consumption_period", IsRequired = false, EmitDefaultValue = false)]
    private string consumptionPeriod { get; set; }
    /// <summary>
    /// An omitted consumption_period leaves the string unset, and that unset value is what
    /// FromString receives.
    /// </summary>
    public ConsumptionPeriod ConsumptionInterval => ConsumptionPeriodExtensions.FromString(consumptionPeriod);

    // activations

    [DataMember(Name = "allow_unlimited_activations", IsRequired = false, EmitDefaultValue = false)]
    public bool AllowUnlimitedActivations { get; set; }

    /// <summary>
    /// These counters are uint, so a negative value cannot be stored.
    /// </summary>
    [DataMember(Name = "max_activations")]
    public uint MaxActivations { get; set; }

    [DataMember(Name = "times_activated")]
    public uint TimesActivated { get; set; }

    [DataMember(Name = "transfer_count", IsRequired = false, EmitDefaultValue = false)]
    public uint TransferCount { get; set; }

    /// <summary>
    /// TransferLimit is int while TransferCount is uint, so comparing the two mixes signed and
    /// unsigned values.
    /// </summary>
    [DataMember(Name = "max_transfers", IsRequired = false, EmitDefaultValue = false)]
    public int TransferLimit { get; set; }

    /// <summary>
    /// The key "is_floating_cloud" maps to IsFloating, while the next property takes "is_floating".
    /// </summary>
    [DataMember(Name = "is_floating_cloud")]
    public bool IsFloating { get; set; }

    [DataMember(Name = "is_floating")]
    public bool IsOfflineFloating { get; set; }

    [DataMember(Name = "prevent_vm")]
    public bool PreventVm { get; set; }

    [DataMember(Name = "is_hardware_key_auth", IsRequired = false, EmitDefaultValue = false)]
    public bool IsHardwareKeyAuth { get; set; }

    [DataMember(Name = "is_tpm_auth", IsRequired = false, EmitDefaultValue = false)]
    public bool IsTpmAuth { get; set; }

    [DataMember(Name = "floating_timeout")]
    public uint FloatingTimeout { get; set; }

    [DataMember(Name = "floating_users")]
    public uint FloatingUsers { get; set; }

    [DataMember(Name = "floating_in_use_devices", IsRequired = false, EmitDefaultValue = false)]
    public uint FloatingInUseCount { get; set; }

    [DataMember(Name = "can_borrow", IsRequired = false, EmitDefaultValue = false)]
    public bool CanBorrow { get; set; }

    [DataMember(Name = "max_borrow_time", IsRequired = false, EmitDefaultValue = false)]
    public int MaxBorrowTime { get; set; }

    [DataMember(Name = "customer", IsRequired = false, EmitDefaultValue = false)]
    public Customer LicensedTo { get; set; }

    [DataMember(Name = "user", IsRequired = false, EmitDefaultValue = false)]
    public LicenseUser LicenseUser { get; set; }

    [DataMember(Name = "start_date", IsRequired = false, EmitDefaultValue = false)]
    public string StartDateStr { get; set; }
    /// <summary>
    /// StartDateStr is optional, so this parse can receive a string that was never set.
    /// </summary>
    public DateTime StartDate => DateParser.ToUTCDate(StartDateStr);

    // grace period

    [DataMember(Name = "allow_grace_period", IsRequired = false, EmitDefaultValue = false)]
    public bool AllowGracePeriod { get; set; }

    /// <summary>
    /// GracePeriod is written out only when it is non-zero.
    /// </summary>
    [DataMember(Name = "grace_period", IsRequired = false, EmitDefaultValue = false)]
    public int GracePeriod { get; set; }

    // product details

    [DataMember(Name = "product_details", IsRequired = false, EmitDefaultValue = false)]
    public ProductDetailsResponseDto ProductDetails { get; set; }

    // license id

    [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
    public long Id { get; set; }
}
