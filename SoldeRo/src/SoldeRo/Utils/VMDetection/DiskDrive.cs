/*
 * Wraps a WMI disk drive object and adds nothing to its base class.
 */
using System.Management;

namespace SoldeRo.Utils.VMDetection
{
    internal class DiskDrive : BaseWin32Entity
    {
        public DiskDrive(ManagementBaseObject obj) : base(obj)
        {
        }
    }
}
