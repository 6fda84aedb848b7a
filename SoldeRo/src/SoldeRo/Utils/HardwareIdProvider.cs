/*
 * Derives a device identifier whose sources and hashing depend on the static Algorithm setting.
 * When cloud IDs are allowed, HardwareID first asks the Azure, GCP and AWS instance metadata
 * services, in that order. After that it tries a Unity-supplied device ID, then an OS source: WMI
 * baseboard, CPU and disk properties on Windows, the machine-id file on Linux, or the
 * IOPlatformUUID on macOS. Cloud and Unity IDs are returned as received, while OS sources go
 * through GetHash, and Algorithm also picks which WMI properties are used. Algorithm and Timeout
 * are shared static state that must be set before HardwareID runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace SoldeRo.Utils
{
    internal class HardwareIdProvider
    {
        /// \brief The algorithm for device ID calculation.
        public static DeviceIDAlgorithm Algorithm { get; set; }

        /// \brief The HTTP request timeout in seconds.
        public static int Timeout { get; set; }

        /// \brief The tool for device ID calculation.
        /// \return Hex or base64 encoded hash string.
        public static string HardwareID()
        {
            // Stays null until a source answers; when an exception stops the chain, the catch
            // below returns whatever it holds at that moment.
            string deviceId = null;

            try
            {
                Logger.LogMsg("Hardware ID calculating started");

                // Only these two modes query the metadata services; every other mode goes straight
                // to the local sources.
                if (Algorithm == DeviceIDAlgorithm.CloudPlatformsId || Algorithm == DeviceIDAlgorithm.AutoId)
                {
                    // Each later provider is asked only while the earlier ones gave null or empty,
                    // so the first non-empty answer in Azure, GCP, AWS order wins.
                    deviceId = GetAzureInstanceId();

                    if (string.IsNullOrEmpty(deviceId))
                        deviceId = GetGCPInstanceId();

                    if (string.IsNullOrEmpty(deviceId))
                        deviceId = GetAwsInstanceId();

                    // CloudPlatformsId returns the cloud result even when it is empty, while
                    // AutoId falls through to the local sources only when all three gave nothing.
                    if (Algorithm == DeviceIDAlgorithm.CloudPlatformsId || !string.IsNullOrEmpty(deviceId))
                        return deviceId;
                }

                // A Unity runtime's own device ID takes precedence over the OS sources and is
                // returned unhashed.
                deviceId = UnityInfoHelper.GetDeviceID();

                if (string.IsNullOrEmpty(deviceId))
                {
                    // On an OS other than these three, no branch runs and the null or empty Unity
                    // value is returned.
                    if (OsVersionProvider.IsWindows())
                        deviceId = GetWinId();
                    else if (OsVersionProvider.IsLinux())
                        deviceId = GetLinuxId();
                    else if (OsVersionProvider.IsMac())
                        deviceId = GetMacId();
                }

                Logger.LogMsg("Hardware ID", deviceId);
            }
            catch (Exception ex)
            {
                // Failures such as a missing machine-id file or a failed WMI connection end here
                // instead of reaching the caller.
                Logger.LogMsg("Could not get Device ID.");
                Logger.LogException(ex);
            }

            return deviceId;
        }

        /// <summary>
        /// Carries the query settings handed to CloudPlatformClient.Get; the DataMember names are
        /// the serialized names, and with EmitDefaultValue false a property left null is omitted.
        /// </summary>
        [DataContract]
        internal class InstanceIDConfigDto
        {
            [DataMember(Name = "api-version", EmitDefaultValue = false)]
            public string ApiVersion { get; set; }

            [DataMember(Name = "format", EmitDefaultValue = false)]
            public string Format { get; set; }
        }

        // https://docs.microsoft.com/ru-ru/azure/virtual-machines/windows/instance-metadata-service?tabs=linux#example-query-virtual-machine-instance-metadata-vmid
        private static string GetAzureInstanceId()
        {
            var cloudPlatformClient = new CloudPlatformClient(Timeout);
            // Asks for the VM ID as plain text rather than JSON.
            var configDTO = new InstanceIDConfigDto { ApiVersion = "2020-06-01", Format = "text" };
            // Passes the Metadata header string that the Azure metadata service requires on every
            // request.
            var deviceId = cloudPlatformClient.Get(@"metadata/instance/compute/vmId", configDTO, "Metadata: true");

            // When the metadata query gives nothing, the WEBSITE_INSTANCE_ID environment variable
            // is used instead; it is null when unset.
            if (string.IsNullOrEmpty(deviceId))
                deviceId = Environment.GetEnvironmentVariable("WEBSITE_INSTANCE_ID");

            return deviceId;
        }

        // https://docs.aws.amazon.com/AWSEC2/latest/UserGuide/instancedata-data-retrieval.html
        private static string GetAwsInstanceId()
        {
            var cloudPlatformClient = new CloudPlatformClient(Timeout);
            // The first attempt is a plain GET with no token and an empty header string.
            var deviceId = cloudPlatformClient.Get<InstanceIDConfigDto>(@"latest/meta-data/instance-id", null, "");

            if (string.IsNullOrEmpty(deviceId)) // IMDSv2 support
            {
                // The token returned by this PUT goes into the header of a second GET for the same
                // path.
                var token = cloudPlatformClient.Put(@"latest/api/token", "X-aws-ec2-metadata-token-ttl-seconds: 21600");
                deviceId = cloudPlatformClient.Get<InstanceIDConfigDto>(@"latest/meta-data/instance-id", null, $"X-aws-ec2-metadata-token: {token}");
            }

            return deviceId;
        }

        // https://cloud.google.com/compute/docs/storing-retrieving-metadata
        private static string GetGCPInstanceId()
        {
            var cloudPlatformClient = new CloudPlatformClient(Timeout);
            // Unlike the other two providers, this one passes a full URL and has no fallback when
            // the request gives nothing.
            return cloudPlatformClient.Get<InstanceIDConfigDto>(@"http://metadata/computeMetadata/v1/instance/id", null, "Metadata-Flavor: Google");
        }

        private static string GetLinuxId()
        {
            const string FILE1 = "/etc/machine-id";
            const string FILE2 = "/var/lib/dbus/machine-id";

            string path = null;

            // /etc/machine-id is preferred; the D-Bus copy is read only when the first file is
            // missing.
            if (File.Exists(FILE1))
                path = FILE1;
            else if (File.Exists(FILE2))
                path = FILE2;

            // Throws when neither file exists; HardwareID catches and logs the exception.
            if (string.IsNullOrEmpty(path))
                throw new ConfigurationException("Failed to open file with MACHINE-ID");

            // Trimming drops the trailing newline so the hash depends only on the ID text.
            return GetHash(File.ReadAllText(path).Trim());
        }

        private static string GetMacId()
        {
            // Runs a bash pipeline that lists the platform device registry as XML and pulls the
            // value after the IOPlatformUUID key out with xmllint.
            Process process = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,

                    // The pipe into xmllint needs a shell, since no shell runs the command itself.
                    FileName = "/bin/bash",
                    Arguments = "-c \"ioreg -ad2 -c IOPlatformExpertDevice | xmllint --xpath '//key[.=\\\"IOPlatformUUID\\\"]/following-sibling::*[1]/text()' -\"",
                    CreateNoWindow = true
                }
            };

            process.Start();

            // The output will be the IOPlatfomUUID, whereas the device id will be its hash
            string uuid = process.StandardOutput.ReadToEnd().Trim();
            // Output is read to the end before WaitForExit, so a full stdout pipe cannot leave the
            // child blocked while this thread waits.
            process.WaitForExit();
            process.Close();
            // Empty output makes GetHash return null.
            return GetHash(uuid);
        }

        private static string GetWinId()
        {
            // Connects once to root\cimv2 and reuses that scope for all three hardware queries.
            ConnectionOptions conn = new ConnectionOptions();
            conn.Locale = "MS_409";
            ManagementScope session = new ManagementScope(@"root\cimv2", conn);

            session.Connect();
            string base_id = GetBaseId(session);
            string cpu_id = GetCpuId(session);
            string disk_id = GetDiskId(session);
            // Null is returned only when all three parts are empty; any single non-empty part is
            // enough to produce a hash.
            if (string.IsNullOrEmpty(base_id) && string.IsNullOrEmpty(cpu_id) && string.IsNullOrEmpty(disk_id))
                return null;


            // Labels keep the parts apart: for example, base "B1", cpu "P1" and disk "D9" hash the
            // text "BASE >> B1\nCPU >> P1\nDISK >> D9".
            return GetHash("BASE >> " + base_id + "\nCPU >> " + cpu_id + "\nDISK >> " + disk_id);
        }

        /// <summary>
        /// Returns the first object the query yields, or null when it yields none or throws; the
        /// error is logged, not raised.
        /// </summary>
        private static ManagementObject GetSysObject(string queryStr, ManagementScope session)
        {
            try
            {
                ObjectQuery objectQuery = new ObjectQuery(queryStr);
                using (var searcher = new ManagementObjectSearcher(session, objectQuery))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        return obj;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg("Could not get WMI object.");
                Logger.LogException(ex);
            }

            return null;
        }

        private static string GetSysObjectData(ManagementObject obj, string wmiProperty)
        {
            // A missing object or a failed read gives null, while a property with no value gives
            // an empty string.
            if (obj == null)
                return null;

            try
            {
                var objValue = obj[wmiProperty];
                if (objValue == null)
                    return string.Empty;
                else
                    return objValue.ToString().Trim();
            }
            catch (Exception ex)
            {
                Logger.LogMsg("Could not get WMI property " + wmiProperty);
                Logger.LogException(ex);
            }
            return null;
        }

        private static string GetBaseId(ManagementScope session)
        {
            StringBuilder prop = new StringBuilder("SELECT ");

            // Default selects four baseboard properties, Gen1 three, and any other mode
            // SerialNumber only.
            if (Algorithm == DeviceIDAlgorithm.Default)
                prop.Append("Model, Manufacturer, Name, SerialNumber");
            else if (Algorithm == DeviceIDAlgorithm.Gen1)
                prop.Append("Model, Manufacturer, SerialNumber");
            else
                prop.Append("SerialNumber");

            prop.Append(" FROM Win32_BaseBoard");

            ManagementObject obj = GetSysObject(prop.ToString(), session);

            string result = "";

            // Appending a null from GetSysObjectData adds nothing, because C# string concatenation
            // treats null as empty. For example, Default with Model "M", Manufacturer "F", Name
            // "N" and SerialNumber "S" gives "MFNS", while Gen2 and Gen3 give "S".
            if (Algorithm != DeviceIDAlgorithm.Gen2 && Algorithm != DeviceIDAlgorithm.Gen3)
            {
                result += GetSysObjectData(obj, "Model");
                result += GetSysObjectData(obj, "Manufacturer");
            }

            if (Algorithm == DeviceIDAlgorithm.Default)
                result += GetSysObjectData(obj, "Name");

            result += GetSysObjectData(obj, "SerialNumber");

            if (string.IsNullOrEmpty(result))
                Logger.LogMsg("Could not get Baseboard id!");
            else
                Logger.LogMsg("Baseboard", result);

            return result;
        }

        private static string GetCpuId(ManagementScope session)
        {
            ManagementObject obj = GetSysObject("SELECT Name, ProcessorId FROM Win32_Processor", session);

            string result = string.Empty;

            // Gen2 and Gen3 use ProcessorId alone; the other modes put the processor Name in front
            // of it.
            if (Algorithm != DeviceIDAlgorithm.Gen2 && Algorithm != DeviceIDAlgorithm.Gen3)
                result += GetSysObjectData(obj, "Name");

            result += GetSysObjectData(obj, "ProcessorId");

            if (string.IsNullOrEmpty(result))
                Logger.LogMsg("Could not get CPU id!");
            else
                Logger.LogMsg("CPU", result);

            return result;
        }

        private static string GetDiskId(ManagementScope session)
        {
            // The drive holding the system directory is preferred; only when that lookup fails is
            // the first Win32_DiskDrive WMI returns used.
            string result = GetSystemDiskId(session);
            if (string.IsNullOrEmpty(result))
                result = CalculateDiskId(GetSysObject("SELECT Model, Manufacturer, Signature, SerialNumber FROM Win32_DiskDrive", session));

            if (string.IsNullOrEmpty(result))
                Logger.LogMsg("Could not get disk id!");
            else
                Logger.LogMsg("Disk", result);

            return result;
        }

        private static string GetSystemDiskId(ManagementScope session)
        {
            // Cuts the system root down to its drive letter, for example "C:\" to "C:", the form
            // Win32_LogicalDisk uses for DeviceID; a root shorter than two characters gives null.
            string path = Path.GetPathRoot(Environment.SystemDirectory);
            if (path.Length < 2)
                return null;

            path = path.Substring(0, 2);

            try
            {
                ObjectQuery logicalDiskQuery = new ObjectQuery($"SELECT * FROM Win32_LogicalDisk WHERE DeviceID='{path}'");

                using (var searcher = new ManagementObjectSearcher(session, logicalDiskQuery))
                {
                    // Follows logical disk to partition to physical drive through WMI associations
                    // and returns the ID of the first drive reached.
                    foreach (ManagementObject logicalDisk in searcher.Get())
                    {
                        foreach (ManagementObject partition in logicalDisk.GetRelated("Win32_DiskPartition"))
                        {
                            foreach (ManagementObject drive in partition.GetRelated("Win32_DiskDrive"))
                            {
                                return CalculateDiskId(drive);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and give null, so GetDiskId falls back to the first disk
                // drive.
                Logger.LogException(ex);
            }

            return null;
        }

        private static string CalculateDiskId(ManagementObject obj)
        {
            string result = string.Empty;

            // Default uses Model, Manufacturer, Signature and SerialNumber in that order; Gen1
            // drops Manufacturer; Gen2 and Gen3 keep only SerialNumber. A null obj makes every
            // part null, so the result is empty.
            if (Algorithm != DeviceIDAlgorithm.Gen2 && Algorithm != DeviceIDAlgorithm.Gen3)
                result += GetSysObjectData(obj, "Model"); // Physical disk drive model
            if (Algorithm == DeviceIDAlgorithm.Default)
                result += GetSysObjectData(obj, "Manufacturer"); // Physical disk manufacturer
            if (Algorithm != DeviceIDAlgorithm.Gen2 && Algorithm != DeviceIDAlgorithm.Gen3)
                result += GetSysObjectData(obj, "Signature"); // Physical disk signature
            result += GetSysObjectData(obj, "SerialNumber"); // Physical disk serial number

            return result;
        }

        // generate SHA-256 hex or SHA-1 base64 hash string
        private static string GetHash(string deviceId)
        {
            // Null or empty input gives null, so an ID source that found nothing stays missing
            // instead of hashing to a value.
            if (string.IsNullOrEmpty(deviceId))
                return null;

            // ASCII encoding turns each non-ASCII character into '?' before hashing.
            var bt = Encoding.ASCII.GetBytes(deviceId);

            // Gen3 yields the 20-byte SHA-1 digest as 28 base64 characters; every other mode
            // yields SHA-256 formatted by GetHexString.
            if (Algorithm == DeviceIDAlgorithm.Gen3)
            {
                using (var sha = new SHA1CryptoServiceProvider())
                {
                    return Convert.ToBase64String(sha.ComputeHash(bt));
                }
            }

            using (var sha = new SHA256CryptoServiceProvider())
            {
                return GetHexString(sha.ComputeHash(bt));
            }
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits, high nibble first, with a dash after every
        /// second byte except the last. For example, bytes 1F A0 05 give "1FA0-05", and a 32-byte
        /// SHA-256 digest gives 64 digits and 15 dashes.
        /// </summary>
        private static string GetHexString(byte[] bt)
        {
            string hexString = string.Empty;
            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];
                int n, n1, n2;
                n = (int)b;
                // n1 is the low nibble and n2 the high one; values 10 to 15 map to 'A' to 'F'.
                n1 = n & 15;
                n2 = (n >> 4) & 15;
                if (n2 > 9)
                    hexString += ((char)(n2 - 10 + (int)'A')).ToString();
                else
                    hexString += n2.ToString();
                if (n1 > 9)
                    hexString += ((char)(n1 - 10 + (int)'A')).ToString();
                else
                    hexString += n1.ToString();
                if ((i + 1) != bt.Length && (i + 1) % 2 == 0)
                    hexString += "-";
            }

            return hexString;
        }
    }
}
