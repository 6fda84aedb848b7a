/*
 * Holds the serial of a target hardware key and its PIN, and lists the serials of connected
 * YubiKey devices. The constructor rejects missing values before storing them. ListAvailableKeys
 * runs under one static lock, so concurrent calls from any instance enumerate devices one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Yubico.YubiKey;
using Yubico.YubiKey.Piv;
namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [Guid("7B67701A-4EEA-4DD0-BF01-60E515B1A3CA")]
    public class HardwareKeyOptions
    {
        /// <summary>
        /// Static, so one lock serializes device enumeration across every instance and thread.
        /// </summary>
        private static readonly object _lock = new object();

        public string TargetSerial { get; set; }

        public string Pin { get; set; }

        public HardwareKeyOptions(string targetSerial, string pin)
        {
            // Null and empty are both rejected, so a constructed instance starts with non-empty
            // serial and PIN.
            if (string.IsNullOrEmpty(targetSerial))
            {
                throw new ArgumentException(MessageCatalog.GetString(6816), MessageCatalog.GetString(6904));
            }

            if (string.IsNullOrEmpty(pin))
            {
                throw new ArgumentException(MessageCatalog.GetString(6864), MessageCatalog.GetString(6705));
            }

            TargetSerial = targetSerial;
            Pin = pin;
        }

        public static string[] ListAvailableKeys()
        {
            lock (_lock)
            {
                List<string> list = new List<string>();
                foreach (IYubiKeyDevice item in YubiKeyDevice.FindAll().ToList())
                {
                    // A PIV session is opened and disposed for each device before its serial is
                    // read.
                    using (new PivSession(item))
                    {
                        int? serialNumber = item.SerialNumber;
                        // Devices that report no serial number are skipped, so the array can be
                        // shorter than the device count or empty.
                        if (serialNumber.HasValue)
                        {
                            list.Add(serialNumber.Value.ToString(MessageCatalog.GetString(6717)));
                        }
                    }
                }

                return list.ToArray();
            }
        }
    }
}
