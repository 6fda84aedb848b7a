using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    /// <summary>
    /// The fixed Guid identifies this class to COM clients, so changing it breaks registered
    /// callers.
    /// </summary>
    [ComVisible(true)]
    [Serializable]
    [Guid("7B67701A-4EEA-4DD0-BF01-60E515B1A3CA")]
    public class HardwareKeyOptions
    {
        /// <summary>
        /// Static and shared by all instances; it only serializes ListAvailableKeys.
        /// </summary>
        private static readonly object _lock = new object();

        public HardwareKeyOptions(string targetSerial, string pin)
        {
            // Empty strings are rejected as well as null. These checks run only here; the property
            // setters accept any value.
            if (string.IsNullOrEmpty(targetSerial))
            {
                throw new ArgumentException("Key serial cannot be null", "targetSerial");
            }
            if (string.IsNullOrEmpty(pin))
            {
                throw new ArgumentException("PIN cannot be null", "pin");
            }

            TargetSerial = targetSerial;
            Pin = pin;
        }

        /// <summary>
        /// Listing available hardware keys is not supported; this always throws <see cref="SoldeRoException"/>.
        /// </summary>
        /// <returns></returns>
        public static string[] ListAvailableKeys()
        {
            lock (_lock)
            {
                throw new SoldeRoException("SA is not supported in .Net core due to no WPF support.");
            }
        }

        /// <summary>
        /// HARDWARE HASH KEY REQUIREMENT. This is the serial number of the license key or empty string to request that the license be generated using the only available key on the system.
        /// IT IS NOT DEVICE SERIAL NUMBER AND IT HAS NOTHING TO DO WITH DEVICE MANAGEMENT SYSTEM.
        /// </summary>
        public string TargetSerial { get; set; }

        /// <summary>
        /// PIN code used to communicate with key
        /// </summary>
        public String Pin { get; set; }
    }
}
