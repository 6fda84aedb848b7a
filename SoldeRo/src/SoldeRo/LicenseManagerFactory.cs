using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    /// <summary>
    /// Provides methods for creating instances of the <see cref="LicenseManager"/>.
    /// </summary>
    [Guid("2A9145B0-D269-31F8-8198-A89789B43BD4"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    [Serializable]
    public class LicenseManagerFactory : ILicenseManagerFactory
    {
        /// <summary>
        /// Get shared license manager instance.
        /// </summary>
        /// <returns>The license manager.</returns>
        public ILicenseManager GetLicenseManager()
        {
            // Returns the shared instance, unlike CreateLicenseManager, which builds a separate
            // manager on every call.
            return LicenseManager.GetInstance();
        }

        /// <inheritdoc/>
        public ILicenseManager CreateLicenseManager()
        {
            // Each call yields an independent manager that does not share the GetInstance
            // instance.
            return new LicenseManager();
        }
    }
}
