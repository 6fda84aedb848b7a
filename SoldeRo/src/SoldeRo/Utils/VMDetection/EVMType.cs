/*
 * Virtual machine detection results; eVMT_Unknown is set explicitly to 10, the value it would get
 * anyway after eVMT_HyperV (9).
 */
namespace SoldeRo.Utils.VMDetection
{
    enum EVMType
    {
        eVMT_Undefined,
        eVMT_NotVM,
        eVMT_Parallels,
        eVMT_Qemu,
        eVMT_VirtualBox,
        eVMT_VirtualPC,
        eVMT_VMWare,
        eVMT_Wine,
        eVMT_Xen,
        eVMT_HyperV,
        eVMT_Unknown = 10
    }
}
