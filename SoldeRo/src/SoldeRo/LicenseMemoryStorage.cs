/*
 * Keeps license text in memory only, guarded by a per-instance lock so saves and loads from
 * different threads do not interleave.
 */
using System;
using System.Runtime.InteropServices;
namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("FF252A77-FA48-4544-A92E-E216C72F9B26")]
    public class LicenseMemoryStorage : ILicenseStorage
    {
        private readonly object _locker = new object();

        private string _licenseData;

        public LicenseMemoryStorage()
        {
        }

        public void SaveLicense(string licenseData)
        {
            lock (_locker)
            {
                _licenseData = licenseData;
            }
        }

        public string LoadLicense()
        {
            lock (_locker)
            {
                return _licenseData;
            }
        }

        public void Clear()
        {
            // Stores null, so a later LoadLicense returns null, as it does before any save.
            SaveLicense(null);
        }
    }
}
