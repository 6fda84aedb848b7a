/*
 * Serializable, COM-visible SoldeRoException subtype; both constructors take a caller-supplied
 * message and hand it to the base.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("CC2E3351-76B2-499C-935D-554B1F0AA3F3")]
    public class UnknownSoldeRoException : SoldeRoException
    {
        public UnknownSoldeRoException(string message) : base(message)
        {
        }

        /// <summary>
        /// Chains the underlying exception as InnerException while the caller's message stays the
        /// one that is reported.
        /// </summary>
        public UnknownSoldeRoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
