namespace SoldeRo.Dto;

using System.Runtime.Serialization;

/// <summary>
/// Product and hardware ID are always written, even when null; every other field is left out while
/// it holds null or false.
/// </summary>
[DataContract]
internal class BaseRequestDto
{
    /// <summary>
    /// The code of the product linked to the license.
    /// </summary>
    [DataMember(Name = "product")]
    public string ProductId { get; set; }

    /// <summary>
    /// The hardware ID of the device where the license will be activated.
    /// </summary>
    [DataMember(Name = "hardware_id")]
    public string HardwareId { get; set; }

    /// <summary>
    /// An application version that is running on the device.
    /// </summary>
    [DataMember(Name = "app_ver", EmitDefaultValue = false)]
    public string AppVersion { get; set; }

    /// <summary>
    /// The name of the application running on server or client machine.
    /// </summary>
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
    /// The ID of the license (not the license key).
    /// </summary>
    [DataMember(Name = "license_id", EmitDefaultValue = false)]
    public long? ServerId { get; set; }

    /// <summary>
    /// Injects common operating system, hardware, and configuration fields into the request object.
    /// </summary>
    public void Populate(Configuration config, long? serverId, bool serverFingerprintingOverride = false)
    {
        // A null server ID keeps license_id out of the request.
        this.ServerId = serverId;
        this.ProductId = config.ProductCode;
        this.HardwareId = config.HardwareID;
        this.SdkVersion = config.SdkVersion;
        this.SdkLang = StringResolver.GetString(12054);
        // This is set on every call, whatever the configuration says.
        this.IncludeMetadataString = true;

        // A null or empty config value leaves the field untouched, so any value set before this
        // call remains.
        if (!string.IsNullOrEmpty(config.OSVersion))
        {
            this.OsVersion = config.OSVersion;
        }

        if (!string.IsNullOrEmpty(config.AppVersion))
        {
            this.AppVersion = config.AppVersion;
        }

        if (!string.IsNullOrEmpty(config.AppName))
        {
            this.AppName = config.AppName;
        }

        // VM details are sent only when detection is enabled, and IsVM is never written while it
        // is false.
        if (config.IsVMDetectionEnabled)
        {
            this.IsVM = config.IsVM;
            if (!string.IsNullOrEmpty(config.DetectedVMName))
            {
                this.VMInfo = config.DetectedVMName;
            }
        }

        // Network details go into the request only when the configuration allows collecting them.
        if (config.CollectNetworkInfo)
        {
            if (!string.IsNullOrEmpty(config.LocalIp))
            {
                this.LocalIp = config.LocalIp;
            }

            if (!string.IsNullOrEmpty(config.Hostname))
            {
                this.Hostname = config.Hostname;
            }

            if (!string.IsNullOrEmpty(config.MACAddress))
            {
                this.MACAddress = config.MACAddress;
            }
        }

        // This is copied without a check, so ExtendedOptions must not be null, and an empty bundle
        // code is still sent because only null is left out.
        this.BundleCode = config.ExtendedOptions.BundleCode;
    }
}
