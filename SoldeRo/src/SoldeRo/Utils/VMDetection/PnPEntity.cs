/*
 * Wraps a WMI plug-and-play device object and adds nothing to its base class.
 */
using System.Management;

namespace SoldeRo.Utils.VMDetection
{
    internal class PnPEntity : BaseWin32Entity
    {
        public PnPEntity(ManagementBaseObject obj) : base(obj)
        {
        }
    }
}
