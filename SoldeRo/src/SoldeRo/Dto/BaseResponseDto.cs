using System;
using System.Runtime.Serialization;
using SoldeRo.Dto.ProductDetails;
using Newtonsoft.Json;

namespace SoldeRo.Dto
{
  /// <summary>
  /// Reply body for one license, read by DataMember names rather than property names: IsFloating
  /// holds is_floating_cloud and IsOfflineFloating holds is_floating. Members marked IsRequired
  /// make deserialization fail when their key is absent. Members with EmitDefaultValue false are
  /// left out of serialized output while false or zero.
  /// </summary>
  [DataContract]
  internal class BaseResponseDto
  {
    /// <summary>
    /// Is the license trial or not
    /// </summary>
    [DataMember(Name = "is_trial", IsRequired = false, EmitDefaultValue = false)]
    public bool IsTrial { get; set; }

    /// <summary>
    /// The enabled features.
    /// </summary>
    [DataMember(Name = "product_features", IsRequired = true)]
    public LicenseFeatureDto[] ProductFeatures { get; set; }

    /// <summary>
    /// Is the license normal or floating
    /// </summary>
    [DataMember(Name = "license_type", IsRequired = true)]
    private string licenseType { get; set; }

    /// <summary>
    /// The raw license_type string is private, so callers see only the parsed value. It is parsed
    /// again on every read and nothing is cached.
    /// </summary>
    public LicenseType ParsedLicenseType => LicenseTypeExtensions.FromString(licenseType);

    /// <summary>
    /// The date when this license activation will expire.
    /// </summary>
    [DataMember(Name = "validity_period", IsRequired = true)]
    public string ValidityPeriodStr { get; set; }

    /// <summary>
    /// Recomputed from ValidityPeriodStr on each read, so assigning the string changes this date
    /// too.
    /// </summary>
    public DateTime ValidityPeriodDate => DateUtils.ParseDate(ValidityPeriodStr);

    /// <summary>
    /// The date when the maintenance period ends.
    /// </summary>
    [DataMember(Name = "maintenance_period", IsRequired = true)]
    private string maintenancePeriod { get; set; }

    /// <summary>
    /// The private maintenance_period string is reachable only through this parsed date, which is
    /// recomputed on each read.
    /// </summary>
    public DateTime MaintenancePeriodDate => DateUtils.ParseDate(maintenancePeriod);

    /// <summary>
    /// Custom fields payload. Custom fields of the license object.
    /// </summary>
    [DataMember(Name = "custom_fields")]
    public CustomFieldDto[] CustomFields { get; set; }

    /// <summary>
    /// License metadata payload.
    /// </summary>
    [DataMember(Name = "metadata_string")]
    public string Metadata { get; set; }

    /// <summary>
    /// The total number of consumptions.
    /// </summary>
    [DataMember(Name = "total_consumptions")]
    [JsonConverter(typeof(LongConverter))]
    public long TotalConsumptions
    {
      // Reads return the stored field as is; only assignments go through the guard.
      get => _totalConsumptions;
      // Every assignment, including the one made during deserialization, passes through Guard.hv,
      // and its result is what gets stored.
      set => _totalConsumptions = Guard.hv(value, Strings.byy(11692));
    }
    /// <summary>
    /// Writing this field directly skips the Guard.hv call in the setter.
    /// </summary>
    private long _totalConsumptions;

    /// <summary>
    /// Defines the maximum number of consumptions that license activation has in total.
    /// </summary>
    [DataMember(Name = "max_consumptions")]
    [JsonConverter(typeof(LongConverter))]
    public long MaxConsumptions
    {
      get => _maxConsumptions;
      // Same setter rule as TotalConsumptions, with its own name argument for Guard.hv.
      set => _maxConsumptions = Guard.hv(value, Strings.byy(11735));
    }
    private long _maxConsumptions;

    /// <summary>
    /// Defines the maximum number of overages that license activation has in total.
    /// </summary>
    [DataMember(Name = "max_overages")]
    [JsonConverter(typeof(LongConverter))]
    public long MaxOverages
    {
      get => _maxOverages;
      // Same setter rule as TotalConsumptions, with its own name argument for Guard.hv.
      set => _maxOverages = Guard.hv(value, Strings.byy(11750));
    }
    private long _maxOverages;

    /// <summary>
    /// Defines whether consumptions are allowed to exceed limitations.
    /// </summary>
    [DataMember(Name = "allow_overages")]
    public bool AllowOverages { get; set; }

    /// <summary>
    /// Defines whether this license activation allows unlimited consumptions.
    /// </summary>
    [DataMember(Name = "allow_unlimited_consumptions")]
    public bool AllowUnlimitedConsumptions { get; set; }

    /// <summary>
    /// Defines whether this license activation allows to consume negative value.
    /// </summary>
    [DataMember(Name = "allow_negative_consumptions")]
    public bool AllowNegativeConsumptions { get; set; }

    /// <summary>
    /// Defines whether periodic consumptions should reset to zero or subtract used consumptions from allowed maximum consumptions.
    /// If this is true, periodic consumptions reset to 0, otherwise, periodic consumptions calculate remaining available consumptions.
    /// </summary>
    [DataMember(Name = "reset_consumption", IsRequired = false, EmitDefaultValue = false)]
    public bool ResetConsumption { get; set; }

    /// <summary>
    /// Defines period, when license consumptions should reset back to zero.
    /// </summary>
    [DataMember(Name = "consumption_period", IsRequired = false, EmitDefaultValue = false)]
    private string consumptionPeriod { get; set; }

    /// <summary>
    /// consumption_period may be missing from the reply, so the string passed here can be null. It
    /// is parsed again on each read.
    /// </summary>
    public ConsumptionPeriod ParsedConsumptionPeriod => ConsumptionPeriodExtensions.FromString(consumptionPeriod);

    /// <summary>
    /// Defines whether this license activation allows unlimited activation times.
    /// </summary>
    [DataMember(Name = "allow_unlimited_activations", IsRequired = false, EmitDefaultValue = false)]
    public bool AllowUnlimitedActivations { get; set; }

    /// <summary>
    /// The value of maximum number of allowed activations.
    /// </summary>
    [DataMember(Name = "max_activations")]
    public uint MaxActivations { get; set; }

    /// <summary>
    /// The value of times the license have been activated.
    /// </summary>
    [DataMember(Name = "times_activated")]
    public uint TimesActivated { get; set; }

    /// <summary>
    /// The value of times the license has been transfered
    /// </summary>
    [DataMember(Name = "transfer_count", IsRequired = false, EmitDefaultValue = false)]
    public uint TransferCount { get; set; }

    /// <summary>
    /// Defines the maximum number of transfers allowed for a license
    /// </summary>
    [DataMember(Name = "max_transfers", IsRequired = false, EmitDefaultValue = false)]
    public int TransferLimit { get; set; }

    /// <summary>
    /// Defines whether license is floating cloud of offline.
    /// </summary>
    [DataMember(Name = "is_floating_cloud")]
    public bool IsFloating { get; set; }

    /// <summary>
    /// Defines whether license is offline floating.
    /// </summary>
    [DataMember(Name = "is_floating")]
    public bool IsOfflineFloating { get; set; }

    /// <summary>
    /// Defines whether to prevent activation on any virtual machine.
    /// </summary>
    [DataMember(Name = "prevent_vm")]
    public bool PreventVm { get; set; }

    /// <summary>
    /// Indicator for auth type, Computer bound
    /// </summary>
    [DataMember(Name = "is_hardware_key_auth", IsRequired = false, EmitDefaultValue = false)]
    public bool IsHardwareKeyAuth { get; set; }

    /// <summary>
    /// Indicator for auth type, token bound
    /// </summary>
    [DataMember(Name = "is_tpm_auth", IsRequired = false, EmitDefaultValue = false)]
    public bool IsTpmAuth { get; set; }

    /// <summary>
    /// Defines period of time, which is considered before a
    /// floating activation is released.
    /// </summary>
    [DataMember(Name = "floating_timeout")]
    public uint FloatingTimeout { get; set; }

    /// <summary>
    /// The number of maximum users who are able to use the floating service at once.
    /// </summary>
    [DataMember(Name = "floating_users")]
    public uint FloatingUsers { get; set; }

    /// <summary>
    /// Indicates the number of used activations in floating.
    /// </summary>
    [DataMember(Name = "floating_in_use_devices", IsRequired = false, EmitDefaultValue = false)]
    public uint FloatingInUseCount { get; set; }

    /// <summary>
    /// Indicator whether license can be borrowed from floating pool or not
    /// </summary>
    [DataMember(Name = "can_borrow", IsRequired = false, EmitDefaultValue = false)]
    public bool CanBorrow { get; set; }

    /// <summary>
    /// Maximum amount of days license can be borrowed from the floating pool
    /// </summary>
    [DataMember(Name = "max_borrow_time", IsRequired = false, EmitDefaultValue = false)]
    public int MaxBorrowTime { get; set; }

    /// <summary>
    /// Gets the customer information.
    /// </summary>
    [DataMember(Name = "customer", IsRequired = false, EmitDefaultValue = false)]
    public Customer LicensedTo { get; set; }

    /// <summary>
    /// Gets the user information
    /// </summary>
    [DataMember(Name = "user", IsRequired = false, EmitDefaultValue = false)]
    public LicenseUser LicenseUser { get; set; }

    /// <summary>
    /// Gets the start date when license starts to work
    /// </summary>
    [DataMember(Name = "start_date", IsRequired = false, EmitDefaultValue = false)]
    public string StartDateStr { get; set; }

    /// <summary>
    /// Defines whether a license has a grace period. Activation period starts after expiration date and last allowed grace period (days).
    /// </summary>
    [DataMember(Name = "allow_grace_period", IsRequired = false, EmitDefaultValue = false)]
    public bool AllowGracePeriod { get; set; }

    /// <summary>
    /// Defines the grace period for an activation in case that license activation needs to expire.
    /// </summary>
    [DataMember(Name = "grace_period", IsRequired = false, EmitDefaultValue = false)]
    public int GracePeriod { get; set; }

    /// <summary>
    /// Unlike validity_period, start_date is optional, so StartDateStr may be null when this parse
    /// runs. Like the other dates, it is recomputed on every read.
    /// </summary>
    public DateTime StartDate => DateUtils.ParseDate(StartDateStr);

    /// <summary>
    /// The product details
    /// </summary>
    [DataMember(Name = "product_details", IsRequired = false, EmitDefaultValue = false)]
    public ProductDetailsResponseDto ProductDetails { get; set; }

    /// <summary>
    /// Gets the ID of the license.
    /// </summary>
    [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
    public long Id { get; set; }
  }
}
