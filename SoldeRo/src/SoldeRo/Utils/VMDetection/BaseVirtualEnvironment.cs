/*
 * Base for virtual-environment detectors: each check returns false until a subclass overrides it,
 * and Assert reports true when any of the six checks does.
 */
using System.Collections.Generic;

namespace SoldeRo.Utils.VMDetection
{
    internal abstract class BaseVirtualEnvironment : IVirtualEnvironment
    {
        public abstract string Name { get; }
        public abstract EVMType Type { get; }

        public virtual bool ContainsDevice(IEnumerable<PnPEntity> devices)
        {
            return false;
        }

        public virtual bool ContainsDisk(IEnumerable<DiskDrive> disks)
        {
            return false;
        }

        public virtual bool ContainsProcess(IEnumerable<string> processes)
        {
            return false;
        }

        public virtual bool ContainsService(IEnumerable<WindowsService> services)
        {
            return false;
        }

        public virtual bool IsVirtual(BIOS bios)
        {
            return false;
        }

        public virtual bool IsVirtual(ComputerSystem computer)
        {
            return false;
        }

        public virtual bool Assert(
            ComputerSystem computer, 
            BIOS bios,
            IEnumerable<DiskDrive> disks,
            IEnumerable<PnPEntity> devices, 
            IEnumerable<string> processes,
            IEnumerable<WindowsService> services)
        {
            // The non-short-circuit | runs every check even after one has matched, so each
            // override is evaluated on every Assert call.
            bool result =
                IsVirtual(computer) |
                IsVirtual(bios) |
                ContainsDisk(disks) |
                ContainsDevice(devices) |
                ContainsProcess(processes) |
                ContainsService(services);
            
            return result;
        }
    }
}
