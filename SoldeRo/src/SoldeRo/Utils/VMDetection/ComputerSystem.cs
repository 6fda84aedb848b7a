/*
 * Wraps a WMI computer-system object and flattens its OEM strings into one lowercase string.
 */
using System.Collections;
using System.Linq;
using System.Management;

namespace SoldeRo.Utils.VMDetection
{
    internal class ComputerSystem : BaseWin32Entity
    {
        public string OEMStringArray { get; set; }

        public ComputerSystem(ManagementBaseObject obj) : base(obj)
        {
            var oemStringArray = obj["OEMStringArray"];
            if (oemStringArray != null)
            {
                var strings = ((IEnumerable)oemStringArray).Cast<object>().Select(x => x.ToString()).ToArray();
                // Strings are joined with no separator, so "Ab" and "CD" give "abcd"; when WMI has
                // no OEMStringArray the property stays null.
                OEMStringArray = "";
                foreach (string str in strings)
                {
                    OEMStringArray += str.ToLower();
                }
            }
        }

        public override string ToString()
        {
            return PrintProperties();
        }
    }
}
