/*
 * Produces a device identifier string for the running machine. For the CloudPlatformsId and AutoId
 * algorithms, GetDeviceId first tries network sources built on HttpApiClient: the config request
 * (then an environment variable), the explicit request, then the service request. Other
 * algorithms, and AutoId when nothing usable came back, fall through to ce.awq and then to one
 * platform branch picked by the bz checks: MachineIdProvider, WMI or registry data, machine-id
 * files, or a device-tree serial. Hardware-derived text goes through HashId, and the static
 * DeviceIdAlgorithm decides both which WMI properties are read and the hash format.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using SoldeRo;
using SoldeRo.Utils;

internal class DeviceIdProvider
{
    /// <summary>
    /// Shared mutable state read by every WMI helper and by HashId. The default value reads the
    /// widest set of properties. Gen2 and Gen3 drop the serial, model and unique-id fields, and
    /// Gen3 alone switches hashing to Base64 SHA-1.
    /// </summary>
    public static DeviceIDAlgorithm DeviceIdAlgorithm { get; set; }
    /// <summary>
    /// Passed to each HttpApiClient created here, so set it before calling GetDeviceId.
    /// </summary>
    public static int ConfigVersion { get; set; }

    public static string GetDeviceId()
    {
        string deviceId = null;

        try
        {
            HttpErrorHandler.apr("GetInstanceId", null);

            // The three network sources are tried in order, and each later one runs only if the
            // earlier ones returned null or empty.
            if (DeviceIdAlgorithm == DeviceIDAlgorithm.CloudPlatformsId || DeviceIdAlgorithm == DeviceIDAlgorithm.AutoId)
            {
                deviceId = GetInstanceIDConfig();
                if (string.IsNullOrEmpty(deviceId)) deviceId = GetIdExplicit();
                if (string.IsNullOrEmpty(deviceId)) deviceId = GetIdFromService();

                // A single non-alphanumeric character rejects the whole value: "ab-12" becomes
                // empty, not "ab12".
                if (string.IsNullOrEmpty(deviceId) || deviceId.Any(c => !char.IsLetterOrDigit(c)))
                {
                    deviceId = string.Empty;
                }

                // CloudPlatformsId returns here even with an empty string, so it never reaches the
                // hardware fallbacks. AutoId continues only when no usable ID came back.
                if (DeviceIdAlgorithm == DeviceIDAlgorithm.CloudPlatformsId || !string.IsNullOrEmpty(deviceId))
                {
                    return deviceId;
                }
            }

            // A non-empty result from ce.awq skips the whole platform branch below.
            deviceId = ce.awq();

            if (string.IsNullOrEmpty(deviceId))
            {
                // Only the first bz check that is true runs. If none is true, deviceId keeps
                // whatever ce.awq returned.
                if (bz.asr())
                {
                    deviceId = MachineIdProvider.GetMachineId();
                }
                else if (bz.aso())
                {
                    // WinAlternative goes straight to the registry/WMI UUID path. Other algorithms
                    // try the hardware hash first, which falls back to that same path on any
                    // exception.
                    deviceId = DeviceIdAlgorithm == DeviceIDAlgorithm.WinAlternative ? GetIdForWindowsLegacy() : GetBaseboardId();
                }
                else if (bz.asp())
                {
                    deviceId = GetUUIDMac();
                }
                else if (bz.asq())
                {
                    deviceId = GetArm64DeviceId();
                }
            }

            HttpErrorHandler.apr("GetInstanceId: ", deviceId);
        }
        catch (Exception e)
        {
            // Exceptions are logged and swallowed, so the caller receives whatever deviceId held
            // at that moment, which may be null or empty.
            HttpErrorHandler.apr("Failed to retrieve Instance ID", null);
            HttpErrorHandler.apq(e);
        }

        return deviceId;
    }

    private static string GetInstanceIDConfig()
    {
        var instanceHelper = new HttpApiClient(ConfigVersion);
        var config = new InstanceIDConfigDto { ApiVersion = Strings.byy(15189), Format = Strings.byy(15203) };
        // The same name serves as the request key and as the environment variable read when the
        // request yields nothing.
        var deviceId = instanceHelper.SendRequest<InstanceIDConfigDto>("SoldeRo_InstanceId", config, "SoldeRo_InstanceId");

        if (string.IsNullOrEmpty(deviceId)) {
            deviceId = Environment.GetEnvironmentVariable("SoldeRo_InstanceId");
        }

        return deviceId;
    }

    private static string GetIdFromService()
    {
        HttpApiClient instanceHelper = new HttpApiClient(ConfigVersion);
        var deviceId = instanceHelper.SendRequest<InstanceIDConfigDto>(Strings.byy(14618), null, "");

        if (string.IsNullOrEmpty(deviceId))
        {
            // When the first request is empty, a plain request's response is appended to a fixed
            // prefix, and the same request is retried with that value.
            var response = instanceHelper.SendPlainRequest(Strings.byy(14649), Strings.byy(14672));
            deviceId = instanceHelper.SendRequest<InstanceIDConfigDto>(Strings.byy(14618), null, Strings.byy(14797) + response);
        }

        return deviceId;
    }

    private static string GetIdExplicit()
    {
        HttpApiClient instanceHelper = new HttpApiClient(ConfigVersion);
        var message = instanceHelper.SendRequest<InstanceIDConfigDto>(
            "SoldeRoIDConfig", null, "SoldeRoIDConfig");
        return message;
    }

    private static string GetUUIDMac()
    {
        string filePath = "/etc/machine-id";
        string moduleFile = null;
        string deviceID = null;
        // /etc/machine-id is preferred over the dbus copy. Read errors are ignored so that the
        // generated-file path below can still run.
        if (File.Exists(filePath))
        {
            moduleFile = filePath;
        }
        else if (File.Exists("/var/lib/dbus/machine-id"))
        {
            moduleFile = "/var/lib/dbus/machine-id";
        }

        if (!string.IsNullOrEmpty(moduleFile))
        {
            try
            {
                deviceID = File.ReadAllText(moduleFile).Trim();
            }
            catch { }
        }

        if (string.IsNullOrEmpty(deviceID))
        {
            // Last resort: a random GUID in format "N" (32 hex digits, no dashes) is persisted in
            // device.txt so later calls reuse it. If writing fails, deviceID stays null and the
            // exception below is thrown.
            var dirPath = Strings.byy(14461);
            var deviceFile = Path.Combine(dirPath, "device.txt");
            if (File.Exists(deviceFile))
            {
                deviceID = File.ReadAllText(deviceFile).Trim();
            }
            else
            {
                var guid = Guid.NewGuid();
                var guidString = guid.ToString("N");
                try
                {
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }
                    File.WriteAllText(deviceFile, guidString);
                    deviceID = guidString;
                }
                catch (Exception e)
                {
                    HttpErrorHandler.apr($"Can't write file: {e.Message}", null);
                }
            }
        }

        if (string.IsNullOrEmpty(deviceID))
        {
            throw new ConfigurationException("Device ID is not provided");
        }

        return HashId(deviceID);
    }

    private static string GetArm64DeviceId()
    {
        // Reads the device-tree serial through bash. Empty output makes HashId return null. The
        // output is read to the end before WaitForExit so that a full pipe cannot stall the child
        // process.
        var command = "cat /sys/firmware/devicetree/base/serial-number";
        Process proc = new Process();
        proc.StartInfo.FileName = "/bin/bash";
        proc.StartInfo.Arguments = "-c \" " + command + " \"";
        proc.StartInfo.UseShellExecute = false;
        proc.StartInfo.RedirectStandardOutput = true;
        proc.StartInfo.CreateNoWindow = true;
        proc.Start();

        string result = proc.StandardOutput.ReadToEnd().Trim();
        proc.WaitForExit();
        proc.Close();

        return HashId(result);
    }

    private static string GetBaseboardId()
    {
        try
        {
            var connectionOptions = new ConnectionOptions();
            // MS_409 fixes the WMI connection locale to US English.
            connectionOptions.Locale = "MS_409";
            var ms = new ManagementScope("\\\\.\\ROOT\\cimv2", connectionOptions);
            ms.Connect();

            var processorInfo = GetManagementObject(ms);
            var processorDetails = GetManagementObject1(ms);
            var volume = GetVolumeSerial(ms);

            // One or two empty parts are accepted. Only all three empty throws, and that
            // exception, like any WMI failure here, is caught below and routed to the registry/WMI
            // UUID fallback.
            if (string.IsNullOrEmpty(processorInfo) && string.IsNullOrEmpty(processorDetails) && string.IsNullOrEmpty(volume))
            {
                throw new SoldeRoException("Can't calculate Instance Id: Baseboard and HDD information missing or inaccessible.");
            }

            // This labelled concatenation is exactly what gets hashed, so changing any label text
            // or the order of parts changes every computed ID.
            var toHashString = "BaseBoard: " + processorInfo + ", Volume: " + processorDetails + ", Monitor: " + volume;
            var hashId = HashId(toHashString);
            return hashId;
        }
        catch (Exception e) 
        {
            HttpErrorHandler.apq(e);
            
            return GetIdForWindowsLegacy();
        }
    }

    private static string GetIdForWindowsLegacy()
    {
        string uuid = string.Empty;

        // Registry fallback
        try
        {
            HttpErrorHandler.apr("Fall-back on registry key: SOFTWARE\\Microsoft\\Cryptography\\MachineGuid", null);

            // Opening the 64-bit registry view explicitly lets a 32-bit process read the same
            // MachineGuid as a 64-bit one.
            using (var bkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var ckey = bkey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
            {
                // A missing subkey leaves ckey null; the resulting exception is caught, and uuid
                // stays empty for the WMI step.
                uuid = (string)ckey.GetValue("MachineGuid");
            }
        }
        catch (Exception e)
        {
            HttpErrorHandler.apq(e);
        }

        // WMI fallback
        if (string.IsNullOrEmpty(uuid))
        {
            try
            {
                var queryString = "SELECT UUID FROM Win32_ComputerSystemProduct";

                using (var query = new ManagementObjectSearcher(queryString))
                using (var managementObjects = query.Get())
                {
                    // If several rows come back, the last row's UUID wins.
                    foreach (ManagementObject mo in managementObjects)
                    {
                        var value = mo["UUID"];
                        uuid = value == null ? null : value.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                HttpErrorHandler.apq(e);
            }
        }

        if (string.IsNullOrEmpty(uuid)) return null;
        
        // Side effect: the shared algorithm becomes WinAlternative before hashing, so HashId and
        // all later calls use SHA-256 hex under that setting.
        DeviceIdAlgorithm = DeviceIDAlgorithm.WinAlternative;
        return HashId(uuid);
    }

    /// <summary>
    /// Returns only the first object of the query result, or null when the result is empty or the
    /// query throws.
    /// </summary>
    private static ManagementObject GetManagementUtility(string query, ManagementScope scope)
    {
        try
        {
            var oquery = new ObjectQuery(query);
            using (var query2 = new ManagementObjectSearcher(scope, oquery))
            {
                var managementObjects = query2.Get();
                using (var enumerator = managementObjects.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var mo = (ManagementObject)enumerator.Current;

                        return mo;
                    }
                }
            }
        } catch (Exception e) {
            HttpErrorHandler.apr("GetManagementUtility (failed)", null);
            HttpErrorHandler.apq(e);
        }

        return null;

    }

    /// <summary>
    /// Null means there was no object or the read failed. An empty string means the property exists
    /// but has no value. Otherwise the trimmed text is returned.
    /// </summary>
    private static string GetManagementProperty(ManagementObject mo, string propertyName)
    {
        if (mo == null)
        {
            return null;
        }

        try
        {
            var obj = mo[propertyName];

            if (obj == null)
            {
                return string.Empty;
            }

            return obj.ToString().Trim();
        }
        catch (Exception e)
        {
            HttpErrorHandler.apr($"GetManagementProperty (failed): {propertyName}", null);
            HttpErrorHandler.apq(e);

            return null;
        }
    }

    /// <summary>
    /// Preferred method of genering device ID
    /// </summary>
    /// <param name="scope"></param>
    /// <returns></returns>
    private static string GetManagementObject(ManagementScope scope)
    {
        string sinfo = string.Empty;
        StringBuilder stringBuilder = new StringBuilder("SELECT * FROM ");
        // The WMI class queried depends on the algorithm: one string for the default value,
        // another for Gen1, and for every other value the same string that is later read as a
        // property.
        if (DeviceIdAlgorithm == default(DeviceIDAlgorithm))
        {
            stringBuilder.Append(Strings.byy(8358));
        }
        else if (DeviceIdAlgorithm == DeviceIDAlgorithm.Gen1)
        {
            stringBuilder.Append(Strings.byy(8408));
        }
        else
        {
            stringBuilder.Append(Strings.byy(8442));
        }
        stringBuilder.Append(" WHERE DeviceID = 'CPU0'");

        var mo = GetManagementUtility(stringBuilder.ToString(), scope);
        if (DeviceIdAlgorithm != DeviceIDAlgorithm.Gen2 && DeviceIdAlgorithm != DeviceIDAlgorithm.Gen3)
        {
            // Appending a null result adds nothing, because C# string concatenation treats null as
            // empty.
            sinfo += GetManagementProperty(mo, Strings.byy(10007));
            sinfo += GetManagementProperty(mo, Strings.byy(10029));
        }

        if (DeviceIdAlgorithm == default(DeviceIDAlgorithm))
        {
            sinfo += GetManagementProperty(mo, Strings.byy(10045));
        }
        sinfo += GetManagementProperty(mo, Strings.byy(8442));

        // An empty result is only logged; GetBaseboardId decides whether an ID can still be built.
        if (string.IsNullOrEmpty(sinfo))
        {
            HttpErrorHandler.apr("GetManagementObject is empty", null);
        }
        else
        {
            HttpErrorHandler.apr("GetManagementObject: ", sinfo);
        }
        return sinfo;
    }

    private static string GetManagementObject1(ManagementScope scope)
    {
        // Always queries the CPU0 processor. Gen2 and Gen3 use only SystemName, while other
        // algorithms prefix it with UniqueId.
        var stringBuilder = "SELECT * FROM Win32_Processor WHERE DeviceID = 'CPU0'";
        var mo = GetManagementUtility(stringBuilder, scope);
        var sinfo = string.Empty;
        if (DeviceIdAlgorithm != DeviceIDAlgorithm.Gen2 && DeviceIdAlgorithm != DeviceIDAlgorithm.Gen3)
        {
            sinfo += GetManagementProperty(mo, "UniqueId");
        }
        sinfo += GetManagementProperty(mo, "SystemName");

        if (string.IsNullOrEmpty(sinfo))
        {
            HttpErrorHandler.apr("GetManagementObject1 is null", null);
        }
        else
        {
            HttpErrorHandler.apr("GetManagementObject1: ", sinfo);
        }
        return sinfo;
    }

    private static string GetVolumeSerial(ManagementScope scope)
    {
        // The physical disk behind the system drive is preferred, and the query from the string
        // table is used only when that chain yields nothing.
        var deviceID = GetCDrivePartId(scope);
        if (string.IsNullOrEmpty(deviceID))
        {
            var query = Strings.byy(9957);
            deviceID = GetManagementProperty(GetManagementUtility(query, scope));
        }
        if (string.IsNullOrEmpty(deviceID))
        {
            HttpErrorHandler.apr(Strings.byy(9540), null);
        }
        else
        {
            HttpErrorHandler.apr("GetVolumeSerial: ", deviceID);
        }
        return deviceID;
    }

    private static string GetCDrivePartId(ManagementScope scope)
    {
        // Example: a system directory of C:\Windows\system32 gives the root "C:\" and the drive
        // name "C:" used in the query. A root shorter than two characters returns null.
        var cDrivePath = Path.GetPathRoot(Environment.SystemDirectory);

        if (cDrivePath.Length < 2)
        {
            return null;
        }
        cDrivePath = cDrivePath.Substring(0, 2);

        try
        {
            var diskQueryText = $"SELECT * FROM Win32_LogicalDisk WHERE Name = '{cDrivePath}'";
            var diskQuery = new ObjectQuery(diskQueryText);

            using (var disksSearcher = new ManagementObjectSearcher(scope, diskQuery))
            using (var disks = disksSearcher.Get())
            {
                foreach (ManagementObject disk in disks)
                {
                    // Walks logical disk, then partition, then physical drive, and returns the
                    // properties of the first drive found.
                    foreach (ManagementObject partition in disk.GetRelated("Win32_DiskPartition"))
                    {
                        foreach (ManagementObject diskDrive in partition.GetRelated("Win32_DiskDrive"))
                        {
                            return GetManagementProperty(diskDrive);
                        }
                    }
                }
            }

        }
        catch (Exception e)
        {
            HttpErrorHandler.apq(e);
        }

        return null;
    }

    /// <summary>
    /// With a null mo every lookup returns null, so the result is an empty string, which
    /// GetVolumeSerial treats as missing.
    /// </summary>
    private static string GetManagementProperty(ManagementObject mo)
    {
        var serialNumber = string.Empty;
        if (DeviceIdAlgorithm != DeviceIDAlgorithm.Gen2 && DeviceIdAlgorithm != DeviceIDAlgorithm.Gen3)
        {
            serialNumber += GetManagementProperty(mo, "SerialNumber");
        }

        if (DeviceIdAlgorithm == default(DeviceIDAlgorithm))
        {
            serialNumber += GetManagementProperty(mo, "DeviceID");
        }

        if (DeviceIdAlgorithm != DeviceIDAlgorithm.Gen3 && DeviceIdAlgorithm != DeviceIDAlgorithm.Gen2)
        {
            serialNumber += GetManagementProperty(mo, "Model") ?? "";
        }

        serialNumber += GetManagementProperty(mo, "Name") ?? "";

        return serialNumber;
    }

    private static string HashId(string txt)
    {
        if (string.IsNullOrEmpty(txt))
        {
            return null;
        }

        // ASCII encoding turns non-ASCII characters into '?', so inputs that differ only in such
        // characters hash alike.
        var bytes = Encoding.ASCII.GetBytes(txt);
        // Gen3 yields a 28-character Base64 SHA-1 digest; every other algorithm yields SHA-256 as
        // grouped hex.
        if (DeviceIdAlgorithm != DeviceIDAlgorithm.Gen3)
        {
            SHA256 SHA256 = new SHA256CryptoServiceProvider();
            return ByteToHex(SHA256.ComputeHash(bytes));
        }
        SHA1CryptoServiceProvider SHA = new SHA1CryptoServiceProvider();
        return Convert.ToBase64String(SHA.ComputeHash(bytes));
    }

    /// <summary>
    /// Writes each byte as two uppercase hex digits and adds a dash after every second byte except
    /// at the end. Bytes 0x1A, 0x2B, 0x3C give "1A2B-3C", and a 32-byte digest becomes 16
    /// four-digit groups joined by 15 dashes.
    /// </summary>
    private static string ByteToHex(byte[] data)
    {
        int n, i;
        string s = string.Empty;

        for (i = 0; i < data.Length; i++)
        {
            n = (data[i] >> 4) & 15;
            if (n > 9)
            {
                // Nibbles 10 to 15 map to the letters 'A' to 'F'. Nibbles 0 to 9 are appended
                // through int-to-string conversion.
                s = s + (char)(n - 10 + (int)'A');
            }
            else
            {
                s += n;
            }

            n = (data[i]) & 15;
            if (n > 9)
            {
                s = s + (char)(n - 10 + (int)'A');
            }
            else
            {
                s += n;
            }

            if ((i + 1) < (data.Length) && (((i + 1) % 2) == 0))
            {
                s += "-";
            }
        }

        return s;
    }
}
