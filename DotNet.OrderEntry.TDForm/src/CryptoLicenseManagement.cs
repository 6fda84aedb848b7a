using LogicNP.CryptoLicensing;

namespace DotNet.OrderEntry.TDForm
{
    /// <summary>
    /// Creates the license that the window and the activation dialog check, kept under the
    /// program's own name.
    /// </summary>
    public static class CryptoLicenseManagement
    {
        public static CryptoLicense CreateLicense()
        {
            return new CryptoLicense("BracketOrderTraderTD");
        }
    }
}
