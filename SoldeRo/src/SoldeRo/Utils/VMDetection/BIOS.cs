/*
 * Wraps a WMI BIOS object, exposing its characteristic codes as BiosCharacteristics values and its
 * serial number in lower case; ToString lists the base properties followed by one characteristic
 * name per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;

namespace SoldeRo.Utils.VMDetection
{
    internal class BIOS : BaseWin32Entity
    {
        public IEnumerable<BiosCharacteristics> Characteristics { get; private set; }
        public string SerialNumber { get; private set; }

        public BIOS(ManagementBaseObject obj) : base(obj)
        {
            // The property arrives as a ushort array, or as null when WMI supplies none.
            var charectericts = (ushort[])obj["BiosCharacteristics"];
            
            // Each code is mapped to BiosCharacteristics by its numeric value. Firmware that reports
            // none gives an empty list.
            Characteristics = (charectericts ?? new ushort[0]).Select(c => ((BiosCharacteristics)c)).ToArray();
            SerialNumber = ParseValue<string>(obj, "SerialNumber");

            if(!string.IsNullOrEmpty(SerialNumber))
            {
                SerialNumber = SerialNumber.ToLower();
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.AppendLine(PrintProperties());
            foreach (var characteristic in Characteristics)
            {
                // Enum.GetName returns null for a code with no named member, and AppendLine then
                // writes an empty line.
                var name = Enum.GetName(typeof(BiosCharacteristics), characteristic);
                sb.AppendLine(name);
            }

            return sb.ToString();
        }
    }
}
