/*
 * Flags Hyper-V when any disk caption contains "virtual", or when the manufacturer contains
 * "microsoft" and the model contains "virtual"; Contains is case-sensitive here.
 */
using System.Collections.Generic;
using System.Linq;

namespace SoldeRo.Utils.VMDetection
{
    internal class HyperVMachine : BaseVirtualEnvironment
    {
        public override string Name => "Microsoft Hyper-V";
        public override EVMType Type => EVMType.eVMT_HyperV;

        public override bool ContainsDisk(IEnumerable<DiskDrive> disks)
        {
            return disks.Any(d => d.Caption.Contains("virtual"));
        }

        public override bool IsVirtual(ComputerSystem computer)
        {
            return computer.Manufacturer.Contains("microsoft") &&
                computer.Model.Contains("virtual");
        }
    }
}
