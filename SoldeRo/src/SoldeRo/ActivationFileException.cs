/*
 * Serializable, COM-visible exception derived from SoldeRoException, built either from a caller's
 * message or by wrapping another exception.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("721672CA-B0D2-4732-974D-A733EBC8FCBD")]
    public class ActivationFileException : SoldeRoException
    {
        public ActivationFileException(string message) : base(message)
        {
        }

        /// <summary>
        /// When wrapping, the message is not supplied by the caller but is looked up from
        /// StringResolver by a fixed id.
        /// </summary>
        public ActivationFileException(Exception innerException) : base(StringResolver.GetString(5265), innerException)
        {
        }
    }
}
