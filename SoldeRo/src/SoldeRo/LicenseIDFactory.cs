using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    /// <summary>
    /// Provides methods for creating instances of the <see cref="LicenseID"/>.
    /// </summary>
    [Guid("3D89DA7E-D94D-4D34-800C-BC7CD3D2959A"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    [Serializable]
    public class LicenseIDFactory : ILicenseIDFactory
    {
        /// <summary>
        /// Create new instance of license id from license key.
        /// </summary>
        /// <param name="licenseKey">License key.</param>
        /// <returns>Instance of the license id.</returns>
        public ILicenseID CreateFromKey(string licenseKey)
        {
            // Delegates to LicenseID.FromKey; any validation of the key happens there.
            return LicenseID.FromKey(licenseKey);
        }

        /// <inheritdoc/>
        public ILicenseID CreateFromUser(string user, string password = "")
        {
            // Password defaults to an empty string rather than null and is passed on unchanged to
            // LicenseID.FromUser.
            return LicenseID.FromUser(user, password);
        }
    }
}
