/*
 * Serializable, COM-visible SoldeRoException subtype whose constructors pass a caller-supplied
 * message straight to the base.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("9A6A0B9B-C929-31B8-8E92-B804F13B2CE1")]
    public class LocalLicenseException : SoldeRoException
    {
        public LocalLicenseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the original exception as InnerException so its details and stack trace stay
        /// available.
        /// </summary>
        public LocalLicenseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
