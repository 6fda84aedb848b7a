/*
 * Serializable, COM-visible SoldeRoException subtype that takes either an explicit message or a
 * wrapped exception.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("C9A411C1-7A4C-4B57-8871-8798B938A309")]
    public class NetworkException : SoldeRoException
    {
        public NetworkException(string message) : base(message)
        {
        }

        /// <summary>
        /// Wrapping another exception gives a fixed message looked up from StringResolver, with the
        /// cause kept as InnerException.
        /// </summary>
        public NetworkException(Exception innerException) : base(StringResolver.GetString(5156), innerException)
        {
        }
    }
}
