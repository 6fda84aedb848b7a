/*
 * Defines the JSON data contracts exchanged with a licensing service: an installation-file
 * response, a license feature with consumption counters and floating or borrow state, a
 * per-feature consumption entry, and an offline license request that carries those entries.
 * DataMember names set the JSON keys, and members marked EmitDefaultValue = false are left out of
 * the output when they hold null, zero or false. LicenseFeatureDto passes its counters through
 * Guard.Validate when they are set. It works out Period, ExpiryDate and IsBorrowedOrPending from
 * raw fields each time they are read.
 */
using SoldeRo.Configuration;
using SoldeRo.Dto;
using SoldeRo.Exceptions;
using SoldeRo.Runners;
using SoldeRo.Services;
using Newtonsoft.Json;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using SoldeRo.Configuration.Config;
using SoldeRo.Serialization;


namespace SoldeRo.Dto
{
  /// <summary>
  /// Every member is a string, Size included. Optional ones that are null are not written when this
  /// object is serialized.
  /// </summary>
  [DataContract]
  internal class GetInstallationFileResponseDto
  {
    [DataMember(Name = "installation_file")]
    public string InstallationFile { get; set; }

    [DataMember(Name = "version")]
    public string Version { get; set; }

    [DataMember(Name = "hash_md5")]
    public string Md5Hash { get; set; }

    [DataMember(Name = "requires_version", IsRequired = false, EmitDefaultValue = false)]
    public string RequiredVersion { get; set; }

    [DataMember(Name = "release_date", IsRequired = false, EmitDefaultValue = false)]
    public string ReleassDate { get; set; }

    [DataMember(Name = "eula_link", IsRequired = false, EmitDefaultValue = false)]
    public string EulaLink { get; set; }

    [DataMember(Name = "release_notes_link", IsRequired = false, EmitDefaultValue = false)]
    public string ReleaseNotesLink { get; set; }

    [DataMember(Name = "channel", IsRequired = false, EmitDefaultValue = false)]
    public string Channel { get; set; }

    [DataMember(Name = "size", IsRequired = false, EmitDefaultValue = false)]
    public string Size { get; set; }

    [DataMember(Name = "environment", IsRequired = false, EmitDefaultValue = false)]
    public string Environment { get; set; }
  }
}
namespace SoldeRo.Dto
{
  [DataContract]
  internal class LicenseFeatureDto : IEquatable<LicenseFeatureDto>
  {
    /// <summary>
    /// These hold counters as Guard.Validate returned them. The properties below are the only
    /// writers.
    /// </summary>
    private long maxConsumptions;
    private long totalConsumptions;
    private long localConsumptions;
    private long maxOverages;

    [DataMember(Name = "code")]
    public string Code { get; set; }

    [DataMember(Name = "name", IsRequired = false, EmitDefaultValue = false)]
    public string Name { get; set; }

    [DataMember(Name = "feature_type")]
    public string Type { get; set; }

    /// <summary>
    /// LongConverter applies when Newtonsoft reads or writes this member. Because the class has
    /// DataContract, Newtonsoft also takes the key name from DataMember.
    /// </summary>
    [DataMember(Name = "max_consumption", IsRequired = false, EmitDefaultValue = false), JsonConverter(typeof(LongConverter))]
    public long MaxConsumptions
    {
      get { return maxConsumptions; }
      // The stored value is whatever Guard.Validate returns. Serializers set DataMember properties
      // through this setter, so the same handling applies to parsed JSON and to direct assignment.
      set { maxConsumptions = Guard.Validate(value, Strings.Get(11329)); }
    }
    [DataMember(Name = "total_consumptions", IsRequired = false, EmitDefaultValue = false), JsonConverter(typeof(LongConverter))]
    public long TotalConsumptions
    {
      get { return totalConsumptions; }
      set { totalConsumptions = Guard.Validate(value, Strings.Get(21151)); }
    }
    [DataMember(Name = "local_consumptions", IsRequired = false, EmitDefaultValue = false), JsonConverter(typeof(LongConverter))]
    public long LocalConsumptions
    {
      get { return localConsumptions; }
      set { localConsumptions = Guard.Validate(value, Strings.Get(21160)); }
    }

    [DataMember(Name = "expiry_date", IsRequired = false, EmitDefaultValue = false)]
    public string ExpiryDateStr { get; set; }

    [DataMember(Name = "max_overages", IsRequired = false, EmitDefaultValue = false), JsonConverter(typeof(LongConverter))]
    public long MaxOverages
    {
      get { return maxOverages; }
      set { maxOverages = Guard.Validate(value, Strings.Get(20736)); }
    }

    [DataMember(Name = "allow_overages", IsRequired = false, EmitDefaultValue = false)]
    public bool AllowOverages { get; set; }

    [DataMember(Name = "allow_unlimited_consumptions", IsRequired = false, EmitDefaultValue = false)]
    public bool AllowUnlimitedConsumptions { get; set; }

    [DataMember(Name = "allow_negative_consumptions", IsRequired = false, EmitDefaultValue = false)]
    public bool AllowNegativeConsumptions { get; set; }


    [DataMember(Name = "reset_consumption", IsRequired = false, EmitDefaultValue = false)]
    public bool ResetConsumption { get; set; }


    /// <summary>
    /// The getter is private, so outside code sees the value only as parsed through Period.
    /// </summary>
    [DataMember(Name = "consumption_period", IsRequired = false, EmitDefaultValue = false)]
    internal string consumptionPeriod { private get; set; }

    [DataMember(Name = "metadata_string", IsRequired = false, EmitDefaultValue = false)]
    public string Metadata { get; set; }

    /// <summary>
    /// The key and the property name differ here: "is_floating_cloud" fills IsFloating, while
    /// "is_floating" below fills IsOfflineFloating.
    /// </summary>
    [DataMember(Name = "is_floating_cloud", IsRequired = false, EmitDefaultValue = false)]
    public bool IsFloating { get; set; }

    [DataMember(Name = "is_floating", IsRequired = false, EmitDefaultValue = false)]
    public bool IsOfflineFloating { get; set; }

    /// <summary>
    /// This is nullable, so a missing timeout stays null instead of becoming zero.
    /// </summary>
    [DataMember(Name = "floating_timeout", IsRequired = false, EmitDefaultValue = false)]
    public uint? FloatingTimeout { get; set; }
    
    [DataMember(Name = "floating_users", IsRequired = false, EmitDefaultValue = false)]
    public uint FloatingUsers { get; set;  }
    [DataMember(Name = "floating_in_use_devices", IsRequired = false, EmitDefaultValue = false)]
    public uint FloatingInUseCount { get; set; }

    /// <summary>
    /// Without EmitDefaultValue = false, a false value is still written.
    /// </summary>
    [DataMember(Name = "is_borrowed", IsRequired = false)]
    public bool IsBorrowed { get; set; }
    [DataMember(Name = "max_borrow_time", IsRequired = false, EmitDefaultValue = false)]
    public uint MaxBorrowingPeriod { get; set; }
    public ConsumptionPeriod Period
    {
      get{ 
        // The string is parsed again on every read, and nothing is cached.
        return ConsumptionPeriodExtensions.FromString ( this.consumptionPeriod );
      }
    }

    public DateTime ExpiryDate
    {
      get
      {
        // The parse runs on every access, including each call to Equals.
        return DateUtils.ParseDate(ExpiryDateStr);
      }
    }

	[DataMember(Name = "floating_start_date", IsRequired = false, EmitDefaultValue = false)]
	public DateTime? FloatingStartDate { get; set; }
	[DataMember(Name = "floating_vp", IsRequired = false, EmitDefaultValue = false)]
	public DateTime? FloatingPeriod { get; set; }

	/// <summary>
	/// Returns FloatingPeriod unchanged.
	/// </summary>
	public DateTime? FloatingValidity
	{
		get
		{
			return FloatingPeriod;
		}
	}

	/// <summary>
	/// It is true when IsBorrowed is set. Otherwise FloatingStartDate and FloatingPeriod must both
	/// be non-null, and the current time must be before FloatingPeriod. Only whether the start date
	/// is null matters, not its value. Example: not borrowed, start set, period one hour ahead
	/// gives true. The same period one hour past gives false.
	/// </summary>
	public bool IsBorrowedOrPending
	{
		get
		{
				if (IsBorrowed)
					return true;
				if (FloatingStartDate == null) {
					return false;
				}
				// DateTime.Now is local time, and it is compared with FloatingPeriod whatever its
				// DateTimeKind is.
				var now = DateTime.Now;
				if(FloatingPeriod == null)
				{
					return false;
				}
				return now < FloatingPeriod.GetValueOrDefault();
			}
	}
	/// <summary>
	/// Only a subset of fields is compared. Name, Metadata, the floating and borrow fields and
	/// AllowNegativeConsumptions do not affect equality. ExpiryDate and Period are compared after
	/// parsing, so two different strings that parse to the same value count as equal.
	/// </summary>
	public bool Equals(LicenseFeatureDto other)
    {
      if (other == null)
      {
        return false;
      }
      return Code == other.Code &&
        Type == other.Type &&
        MaxConsumptions == other.MaxConsumptions &&
        TotalConsumptions == other.TotalConsumptions &&
        LocalConsumptions == other.LocalConsumptions &&

        ExpiryDate == other.ExpiryDate &&
        MaxOverages == other.MaxOverages &&
        AllowOverages == other.AllowOverages &&
        AllowUnlimitedConsumptions == other.AllowUnlimitedConsumptions &&
        Period == other.Period &&
        ResetConsumption == other.ResetConsumption;
    }

    public override bool Equals(object obj)
    {
      // The "as" cast turns any object that is not a LicenseFeatureDto into null, so the typed
      // overload returns false for it.
      return Equals(obj as LicenseFeatureDto);
    }


    /// <summary>
    /// The fields are joined as text before hashing. For example, Code "ab", Type "c" and counts
    /// 5, 0, 0 hash the string "abc500". Only fields that Equals compares are used, so equal
    /// features hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return (
        Code +
        Type +
        MaxConsumptions.ToString() +
        TotalConsumptions.ToString() +
        LocalConsumptions.ToString()
        ).GetHashCode();
    }
  }
}

namespace SoldeRo.Dto
{
  [DataContract]
  internal class FeatureConsumptionDto
  {
    /// <summary>
    /// This is the only constructor, and it sets both properties.
    /// </summary>
    public FeatureConsumptionDto(string code, long consumption)
    {
      this.Code = code;
      this.Consumption = consumption;
    }

    /// <summary>
    /// The key is "feature" even though the property is Code. The key "consumptions" carries one
    /// amount for this code.
    /// </summary>
    [DataMember(Name = "feature")]
    public string Code { get; set; }

    [DataMember(Name = "consumptions")]
    public long Consumption { get; set; }
  }
}

namespace SoldeRo.Dto
{
  /// <summary>
  /// Adds offline-request fields on top of LicenseRequestDto.
  /// </summary>
  [DataContract]
  internal class OfflineLicenseRequestDto : LicenseRequestDto
  {

    /// <summary>
    /// The keys are named like headers. They are omitted when null.
    /// </summary>
    [DataMember(Name = "soldero-hardware-key", EmitDefaultValue = false)]
    public string HardwareKeyHeader { get; set; }

    [DataMember(Name = "soldero-tpm-signature", EmitDefaultValue = false)]
    public string TpmSignatureHeader { get; set; }


    /// <summary>
    /// EmitDefaultValue is left at its default, so zero is still written.
    /// </summary>
    [DataMember(Name = "schema_version")]
    public int SchemaVersion { get; set; }

    [DataMember(Name = "request")]
    public string Request { get; set; }

    [DataMember(Name = "request_id")]
    public string RequestID { get; set; }

    [DataMember(Name = "date")]
    public string Date { get; set; }

    [DataMember(Name = "api_key")]
    public string APIKey { get; set; }

    /// <summary>
    /// ClientId is omitted when null, unlike APIKey, which is always written.
    /// </summary>
    [DataMember(Name = "client_id", EmitDefaultValue = false)]
    public string ClientId { get; set; }

    [DataMember(Name = "signature")]
    public string Signature { get; set; }

    /// <summary>
    /// It is written even when zero.
    /// </summary>
    [DataMember(Name = "api_version")]
    public uint APIVersion { get; set; }

    /// <summary>
    /// The key "consumptions" here holds one long total and is omitted when it is zero. Per-feature
    /// amounts go in Features, which is omitted when null.
    /// </summary>
    [DataMember(Name = "consumptions", IsRequired = false, EmitDefaultValue = false)]
    public long LocalConsumption { get; set; }

    [DataMember(Name = "product_features", IsRequired = false, EmitDefaultValue = false)]
    public FeatureConsumptionDto[] Features { get; set; }
  }
}
