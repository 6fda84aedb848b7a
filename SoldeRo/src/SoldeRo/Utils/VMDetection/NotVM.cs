/*
 * Detector with a null name whose checks all return false.
 */
namespace SoldeRo.Utils.VMDetection
{
    internal class NotVM : BaseVirtualEnvironment
    {
        public override string Name => null;
        public override EVMType Type => EVMType.eVMT_NotVM;
    }
}
