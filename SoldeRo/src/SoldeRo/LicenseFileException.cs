/*
 * Serializable, COM-visible exception for license file errors with a fixed GUID; both constructors
 * only forward to SoldeRoException.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    [Serializable]
    [Guid("9A6A0B9B-C929-31B8-8E92-B804F13B2CE1")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class LicenseFileException : SoldeRoException
    {
        public LicenseFileException(string message)
            : base(message)
        { }

        /// <summary>
        /// Keeps the wrapped cause available as InnerException.
        /// </summary>
        public LicenseFileException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
